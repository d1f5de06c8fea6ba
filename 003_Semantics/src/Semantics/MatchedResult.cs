using System.Collections;
using Pyramid;

namespace Semantics
{
	/// <summary>
	/// 匹配结果。
	/// 这个类保存了一次匹配的结果。
	/// </summary>
	public class MatchedResult
	{
        //匹配结果的子图。
        public Graph Subgraph = new Graph();
        //NodeId->NodeObject的映射。
        public Hashtable MatchedNodes = new Hashtable();
        //EdgeId->EdgeObject的映射。
        public Hashtable MatchedEdges = new Hashtable();

    }
}
