/*
 * Describes a relation as a small graph: three nodes (an outer one, a relation node and an inner
 * one) joined by two labelled edges that both touch the relation node. GraphMap carries a left
 * graph, a right graph and a LeftToRight Hashtable. The string-array constructor fills only
 * LeftGraph and the node and edge fields.
 */
using System;
using Telvenex.Mind;
using KnowledgeBase;
namespace Pyramid.Graphs
{
	#region Graph map
	/// <summary>
	/// Hashtables are used here.
	/// </summary>
	public class  GraphMap
	{
		public Graph LeftGraph=null;
		public Graph RightGraph= null;
		public System.Collections.Hashtable LeftToRight = new System.Collections.Hashtable();
	}

	public class SubgraphToTriple:GraphMap
	{
		/// <summary>
		/// 只有当Node[0].Value == Edege[0].Value时有效：Relation.Result == Edge[0] && Relation.Goal == Edge [2] 
		/// </summary>
		public Node Outgoing;
		public Node Relation;
		/// <summary>
		/// 只有当Node[2].Value == Edege[2].Value时有效：Relation.Result == Edge[2] && Relation.Goal == Edge [0]。
		/// </summary>
		public Node InComing;

		public Edge OutSideEdge;
		public Edge InSideEdge;

		public SubgraphToTriple()
		{

		}
		/// <summary>
		/// nodes holds the three node values in order, and outedge and inedge each hold start,
		/// label and end. Each edge must join its own outer node with the relation node, in either
		/// direction, matched against the nodes' Value, or an ArgumentException is thrown. Example:
		/// nodes {"a","r","b"} with outedge {"r","x","a"} takes the second branch, so OutSideEdge
		/// runs from Relation to Outgoing.
		/// </summary>
		public SubgraphToTriple(string[] nodes,string[] outedge,string[] inedge)
		{
			LeftGraph = new Graph();
			Outgoing = new Node(0,nodes[0]);
			Relation =new Node(0,nodes[1]);
			InComing = new Node(0,nodes[2]);
		
			LeftGraph.EnrollNode(Outgoing);
			LeftGraph.EnrollNode(Relation);
			LeftGraph.EnrollNode(InComing);
			
			OutSideEdge= new Edge();
			if(outedge[0]==Outgoing.Value && outedge[2]==Relation.Value)
			{
				OutSideEdge.Outgoing = Outgoing;
				OutSideEdge.Incoming = Relation;
			}
			else if(outedge[0]==Relation.Value && outedge[2]==Outgoing.Value)
			{
				OutSideEdge.Outgoing = Relation;
				OutSideEdge.Incoming = Outgoing;
			}
			else throw new ArgumentException("Invlid");
			// The edge label is resolved as a node of the shared ontology rather than kept as
			// text.
			OutSideEdge.Ego= KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode(outedge[1]);
			
			
			InSideEdge = new Edge();


			if(inedge[0]==InComing.Value && inedge[2]==Relation.Value)
			{
				InSideEdge.Outgoing = InComing;
				InSideEdge.Incoming = Relation;
			}
			else if(inedge[0]==Relation.Value && inedge[2]==InComing.Value)
			{
				InSideEdge.Outgoing = Relation;
				InSideEdge.Incoming = InComing;
			}
			else throw new ArgumentException("Invlid");
			InSideEdge.Ego = KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode(inedge[1]);
			// Edges are enrolled only after both have been built, so an invalid inedge leaves
			// LeftGraph holding the three nodes and no edges.
			LeftGraph.EnrollEdge(OutSideEdge);
			LeftGraph.EnrollEdge(InSideEdge);
		}

	} 
	#endregion
}
