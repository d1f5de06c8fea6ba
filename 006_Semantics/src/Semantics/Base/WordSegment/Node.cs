/*
 * A segment node holding its word entries, the node that defeats it if any, and parent and child
 * lists of Connection objects linking it to other nodes.
 */
using System.Collections;
using Semantics.Base;

namespace Semantics.Base.WordSegment
{
	/// <summary>
	/// 每个Node代表一个切分字段
	/// </summary>
	public class Node:Telvenex.Mind.NodeBase
	{
		/// <summary>
		/// 保存代表字段语义
		/// </summary>
		public Pyramid.Word[] WordEntries;

		/// <summary>
		/// 推翻此节点的节点
		/// </summary>
		public Node DefeatBy;

		public string Word
		{
			get{return base.Value;}
			set{base.Value=value;}
		}

		public override string ToString()
		{
			return "["+Row+","+Column+"]"+Value;
		}

		public ArrayList Children=new ArrayList();
		public ArrayList Parents=new ArrayList();
	}
}
