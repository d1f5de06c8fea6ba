using System.Collections.Generic;

namespace Pyramid
{
	/// <summary>
	/// A list of nodes that can be intersected: the node that every member is a kind of.
	/// </summary>
	public class NodeList : List<Node>, INodeList
	{
		/// <summary>
		/// The nearest node that all members are a kind of, or null when they share none.
		/// </summary>
		public Node Intersect()
		{
			if (Count == 0)
				return null;
			Node common = this[0];
			for (int i = 1; i < Count && common != null; i++)
				common = common ^ this[i];
			return common;
		}

		/// <summary>
		/// The nearest node that all the nodes of the list are a kind of.
		/// </summary>
		public static Node Intersect(INodeList nodes)
		{
			NodeList list = new NodeList();
			for (int i = 0; i < nodes.Count; i++)
				list.Add(nodes[i]);
			return list.Intersect();
		}
	}
}
