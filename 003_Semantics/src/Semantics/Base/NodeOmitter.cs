using Pyramid;
namespace Semantics.Base
{
	/// <summary>
	/// A list of nodes with a run of them (count from start) standing as one node.
	/// </summary>
	public class NodeOmitter : INodeList
	{
		private INodeList NodeList;
		private int Start;
		private int Count;
		private Node Node;

		public NodeOmitter(INodeList nodelist, int start, int count, Node node)
		{
			NodeList = nodelist;
			Start = start;
			Count = count;
			Node = node;
		}

		int INodeList.Count
		{
			get { return NodeList.Count - Count + 1; }
		}

		Node INodeList.this[int index]
		{
			get
			{
				if (index < Start)
					return NodeList[index];
				if (index == Start)
					return Node;
				return NodeList[index + Count - 1];
			}
		}
	}
}
