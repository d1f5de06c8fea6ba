using System;

namespace Pyramid
{
	/// <summary>
	/// A directed edge Outgoing -> Ego -> Incoming; Ego, the relation, is a node of the ontology.
	/// An edge is itself a node, so an edge can be the end of another edge.
	/// </summary>
	[Serializable]
	public class Edge : Node
	{
		/// <summary>
		/// Which end of an edge a node stands at. The names in groups are one value: the edges that
		/// come into a node (its Incoming end) and those that go out of it (its Outgoing end). Seen
		/// from the node, Ego_Incoming is the half of an edge from the relation on to the other
		/// end (the node is the edge's Outgoing end), Outgoing_Ego the half that comes in.
		/// </summary>
		public enum EdgeDirection
		{
			Incoming,
			Outgoing,
			In = Incoming,
			Out = Outgoing,
			Ego_Incoming = Outgoing,
			Outgoing_Ego = Incoming,
			FromTail = Incoming,
			Backward = Incoming,
			From = Outgoing,
			Forward = Outgoing,
			OutToIn = Outgoing,
			ToNode = Outgoing
		}

		public Node Outgoing;
		public Node Incoming;

		public Edge()
		{
		}
		/// <summary>
		/// Makes the edge without filing it under its ends; Connect (and ConnectNode) does that.
		/// </summary>
		public Edge(Node relation, Node outgoing, Node incoming)
		{
			Ego = relation;
			Outgoing = outgoing;
			Incoming = incoming;
		}
		/// <summary>
		/// An edge labelled by a name alone, with no relation node.
		/// </summary>
		public Edge(string label, Node outgoing, Node incoming)
		{
			Value = label;
			Outgoing = outgoing;
			Incoming = incoming;
		}

		/// <summary>
		/// An edge without a label of its own is labelled by its relation.
		/// </summary>
		public override string Value
		{
			get { return base.Value ?? (Ego == null ? null : Ego.Value); }
			set { base.Value = value; }
		}
		/// <summary>
		/// An is-kind-of edge: Outgoing is a kind of Incoming.
		/// </summary>
		public bool IsHierarchy
		{
			get { return Ego != null && Ego.Value == IsKindOfRelation; }
		}
		public override bool Is(string relation)
		{
			return Ego != null ? Ego.Is(relation) : Value == relation;
		}

		public static Edge ConnectNode(Node outgoing, Node relation, Node incoming)
		{
			Edge edge = new Edge(relation, outgoing, incoming);
			edge.Connect();
			return edge;
		}
		/// <summary>
		/// Takes off every edge of the relation from outgoing to incoming.
		/// </summary>
		public static void DisconnectNode(Node outgoing, Node relation, Node incoming)
		{
			Edge edge;
			while ((edge = outgoing.GetEdge(relation, EdgeDirection.Outgoing, incoming)) != null)
				edge.Disconnect();
		}
		/// <summary>
		/// One key for a pair of relation ids, e.g. (2, 5) gives 0x200000005.
		/// </summary>
		public static long MakeEdgeKey(int relationid, int otherid)
		{
			return ((long)relationid << 32) + (uint)otherid;
		}
		/// <summary>
		/// Files the edge under both its ends.
		/// </summary>
		public void Connect()
		{
			Outgoing.ConnectEdge(this, EdgeDirection.Outgoing);
			Incoming.ConnectEdge(this, EdgeDirection.Incoming);
		}
		public void Disconnect()
		{
			Outgoing.DisconnectEdge(this, EdgeDirection.Outgoing);
			Incoming.DisconnectEdge(this, EdgeDirection.Incoming);
		}
		/// <summary>
		/// Moves the end that stands at oldnode to newnode.
		/// </summary>
		public void SwitchNode(Node oldnode, Node newnode)
		{
			EdgeDirection direction = GetEdgeDirection(oldnode);
			oldnode.DisconnectEdge(this, direction);
			if (direction == EdgeDirection.Incoming)
				Incoming = newnode;
			else
				Outgoing = newnode;
			newnode.ConnectEdge(this, direction);
		}
		public Node GetOtherEnd(Node oneend)
		{
			if (oneend == Incoming)
				return Outgoing;
			else if (oneend == Outgoing)
				return Incoming;
			else throw new ArgumentOutOfRangeException("Node '" + oneend + "' is not an end of edge '" + this + "'!");
		}
		public bool IsIncoming(Node node)
		{
			if (node == Incoming)
				return true;
			else if (node == Outgoing)
				return false;
			else throw new ArgumentOutOfRangeException("Node '" + node + "' is not an end of edge '" + this + "'!");
		}
		public EdgeDirection GetEdgeDirection(Node node)
		{
			return IsIncoming(node) ? EdgeDirection.Incoming : EdgeDirection.Outgoing;
		}
		public override string ToString()
		{
			return Outgoing + "->" + Value + "->" + Incoming;
		}
	}
}
