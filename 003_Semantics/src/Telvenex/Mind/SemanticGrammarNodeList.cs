using Pyramid;

namespace Telvenex.Mind
{
	/// <summary>
	/// The grammar nodes of semantic nodes, as a node list.
	/// </summary>
	public class SemanticGrammarNodeList : INodeList
	{
		private SemanticNodeCollection SemanticNodes;

		public SemanticGrammarNodeList(SemanticNodeCollection semanticnodes)
		{
			SemanticNodes = semanticnodes;
		}

		public int Count
		{
			get { return SemanticNodes.Count; }
		}

		public Node this[int index]
		{
			get { return SemanticNodes[index].GrammarNode; }
		}
	}
}
