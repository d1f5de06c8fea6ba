using System;
using Telvenex.Mind;

namespace Pyramid.IR
{
	/// <summary>
	/// The network of a conception: a node for it (standing for its ontology node), and for each
	/// attribute an edge, whose relation is the ontology node named by the attribute, to the
	/// network of the attribute's value.
	/// </summary>
	public class Retriever
	{
		public Graph Graph = new Graph();

		/// <summary>
		/// depth is the level of the conception below the one first asked for (0); more than ten
		/// levels are taken for a cycle.
		/// </summary>
		public Node Retrieve(Conception conception, int depth)
		{
			if (depth > 10)
				throw new Exception("Too deep!");
			Node node = new Node(conception.Value);
			node.Text = conception.Text;
			node.Ego = conception.Node;
			Graph.EnrollNode(node);
			foreach (ConceptionAttribute attribute in conception.Attributes)
			{
				Node relation = KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode(attribute.Name);
				if (relation == null)
					throw new Exception("找不到关系'" + attribute.Name + "'");
				Graph.ConnectNode(node, relation, Retrieve(attribute.Value, depth + 1));
			}
			return node;
		}
	}
}
