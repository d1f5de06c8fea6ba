/*
 * Rewrites graphs in place. The first way collapses a relation node together with its two edges
 * into a single edge classed by that node. The second way uses a GraphTransformRule: GraphExplorer
 * finds where the rule's base graph matches, new edges are built from the matched nodes, and the
 * parts matched by the rule's remove graph are deleted.
 */
namespace Semantics.Graphs
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	using Pyramid;
	using Pyramid.Graphs;

	/// <summary>
	/// 将图转换为另一个图，
	/// </summary>
	public class GraphTransformer
	{
		/// <summary>
		/// 用于测试的GraphMap
		/// </summary>
		/// <returns></returns>
		public GraphMap TestPatternMap()
		{
			// Builds a fixed sample map: a three-node chain in the left graph, and a LeftToRight
			// table that pairs the chain's first and last nodes with nodes made for the right
			// side.
			GraphMap map = new GraphMap();
			
			Node n0 = map.LeftGraph.EnrollNode(new Node(0, "事物"));
			Node n1 = map.LeftGraph.EnrollNode(new Node(0, "身份"));
			Node n2 = map.LeftGraph.EnrollNode(new Node(0, "组织"));
			map.LeftGraph.EnrollEdge(new Edge("是", n0, n1));
			map.LeftGraph.EnrollEdge(new Edge("组织", n1, n2));

			Node n0_ = map.RightGraph.EnrollNode(new Node(0, "事物"));
			Node n1_ = map.LeftGraph.EnrollNode(new Node(0, "组织"));
			map.RightGraph.EnrollEdge(new Edge(n1.Value, n0_, n1_));

			map.LeftToRight.Add(n0.Id, n0_);
			map.LeftToRight.Add(n2.Id, n1_);

			return map;
		}

		public GraphMap TranformSubgraphToTriple(SubgraphToTriple pattern, Graph target)
		{
			GraphMap map = new GraphMap();
			// Runs backwards because each successful rewrite removes the relation node from
			// target.Nodes. A node qualifies if it, or its Class, Is the pattern's relation value.
			for (int i = target.Nodes.Count - 1; i >= 0; i--)
			{
				Node relation = target.Nodes[i];
				if (!relation.Is(pattern.Relation.Value) 
					&& (relation.Class == null
					|| !relation.Class.Is(pattern.Relation.Value)))
					continue;
				this.TranformSubgraphToTriple(pattern, target, relation);
			}

			return map;
		}

		/// <summary>
		/// 将子图变形, 注意，在此不考虑Class的问题
		/// </summary>
		/// <param name="relation">与pattern中的r对应的关系节点</param>
		public GraphMap TranformSubgraphToTriple(SubgraphToTriple pattern, Graph target, Node relation)
		{
			GraphMap map = new GraphMap();

			Edge outgoing = null;
			Edge incoming = null;
			bool deg = pattern.OutSideEdge.IsIncoming(pattern.Relation);
			bool feg = pattern.InSideEdge.IsIncoming(pattern.Relation);

			// Exactly one edge must link the relation node to a node of the pattern's kind, on the
			// same side as in the pattern. If there are zero or several such edges, the method
			// returns null and target is left unchanged.
			List<Edge> outedges = target.FindEdges(relation, pattern.OutSideEdge.Value,
					pattern.OutSideEdge.IsIncoming(pattern.Relation),
					pattern.Outgoing, true);
			if (outedges.Count != 1)
				return null;
			outgoing = outedges[0];

			List<Edge> inedges = target.FindEdges(relation, pattern.InSideEdge.Value,
				pattern.InSideEdge.IsIncoming(pattern.Relation),
				pattern.InComing, true);
			if (inedges.Count != 1)
				return null;
			incoming = inedges[0];

			if(outgoing == null || incoming == null)
				throw null;
			
			// For example, if X and Y are joined only through relation node R, the two edges and R
			// are replaced by one edge from X to Y whose Class is R.Class.
			Edge newEdge = new Edge();
			newEdge.Class = relation.Class;
			newEdge.Outgoing = outgoing.GetOtherEnd(relation);
			newEdge.Incoming = incoming.GetOtherEnd(relation);

			target.RemoveEdge(outgoing);
			target.RemoveEdge(incoming);
			target.RemoveNode(relation);

			target.EnrollEdge(newEdge);

			return map;
		}
		public bool MatchTriplePattern(SubgraphToTriple pattern, Graph target, Node relation)
		{
			return false;
		}

		/// <summary>
		/// 把图left中符合rule的部分按照rule进行转换
		/// </summary>
		/// <param name="rule"></param>
		/// <param name="left"></param>
		/// <returns></returns>
		public GraphMap Transform(GraphTransformRule rule, Graph left)
		{
			GraphExplorer explorer = new GraphExplorer();
			List<Node> resolvePath = new List<Node>();
			// Only the first match, list[0], is used, even when the base graph matches several
			// places.
			System.Collections.Generic.List<MatchedResult> list = explorer.MatchGraph(left, rule.BaseGraph, rule.StartNode, resolvePath);
			if (list.Count == 0)
				return null;

			// 建立新的边
			GraphMap map = new GraphMap();
			// New edges are built while every matched node is still in left, before any removal.
			for (int i = 0; i < rule.EdgeConstructionSet.Count; i++)
			{
				// 从原来的结点中找出相应的构造元素中直接对应的
				Edge constructedEdge = this.ConstructEdge(list[0], rule.EdgeConstructionSet[i]);
				left.EnrollEdge(constructedEdge);
			}

			// 将多余的边，和结点删除
			System.Collections.IEnumerator ie = rule.RemoveGraph.edgesHash.GetEnumerator();
			while(ie.MoveNext())
			{
				// Rule edges are translated to the matched edges in left through their Id in
				// MatchedEdges.
				Edge e = (Edge)((System.Collections.DictionaryEntry)ie.Current).Value;
				Edge r = (Edge)list[0].MatchedEdges[e.Id];
				left.RemoveEdge(r);
			}
			for (int i = 0; i < rule.RemoveGraph.Nodes.Count; i++)
			{
				Node r = (Node)list[0].MatchedNodes[rule.RemoveGraph.Nodes[i].Id];
				left.RemoveNode(r);
			}

			return map;
		}
		/// <summary>
		/// 根据构造方式，和元素得到结果
		/// </summary>
		/// <param name="result"></param>
		/// <param name="edgeconstruct"></param>
		/// <returns></returns>
		private Edge ConstructEdge(MatchedResult result, GraphTransformRule.EdgeConstruction edgeconstruct)
		{
			Edge e = new Edge();
			e.Incoming = this.ConstructNode(result, edgeconstruct.Incoming);
			e.Outgoing = this.ConstructNode(result, edgeconstruct.Outgoing);
			// The relation node supplies only its Value, which the ontology must know as a
			// relation; otherwise an exception is thrown.
			Node node = this.ConstructNode(result, edgeconstruct.Relation);
			// 完成自指
			e.Class = KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode(node.Value);
			if (e.Class == null)
				throw new Exception("未知的关系" + node.ToString());
			return e;
		}
		private Node ConstructNode(MatchedResult result, GraphTransformRule.NodeConstruction nodeconstruct)
		{
			// Mapped returns the left-graph node matched to the rule node MappedFrom. Created
			// makes a fresh node with Id 0 that carries the given value.
			switch (nodeconstruct.Type)
			{
				case GraphTransformRule.NodeConstruction.ConstructionType.Mapped:
					return (Node)result.MatchedNodes[nodeconstruct.MappedFrom.Id];
				case GraphTransformRule.NodeConstruction.ConstructionType.Created:
					return new Node(0, nodeconstruct.NewNode.Value);
				default:
					throw new Exception("Unexpected construction type" + nodeconstruct.Type);
			}
		}
	}
}
