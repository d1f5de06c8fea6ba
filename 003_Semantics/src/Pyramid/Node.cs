using System;
using System.Collections;
using System.Collections.Generic;

namespace Pyramid
{
	/// <summary>
	/// A node of a Graph. The edges connected to it are kept on the node itself: all of them in
	/// OutEdges/InEdges, by relation (Ego) id in the typed lists, and the is-kind-of edges also in
	/// Parents (this node is the edge's Outgoing end) and Children (this node is its Incoming end).
	/// The edge lists are not serialized: a snapshot dumps the edges on their own and connects
	/// them again.
	/// </summary>
	[Serializable]
	public class Node
	{
		public const string IsKindOfRelation = "是一种";
		public int Id;
		public int Index;
		public int SourceId;
		public string Text;
		public bool IsAccepted = true;
		public bool IsWord;
		[NonSerialized]
		public object Tag;
		private string _value;
		public virtual string Value
		{
			get { return _value; }
			set { _value = value; }
		}
		/// <summary>
		/// The relation (class) node; the new generation reads it as Class.
		/// </summary>
		public Node Ego;
		public Node Class
		{
			get { return Ego; }
			set { Ego = value; }
		}

		[NonSerialized]
		private List<Edge> _outEdges, _inEdges, _parents, _children;
		[NonSerialized]
		private SortedList<int, List<Edge>> _typedOutEdgeLists, _typedInEdgeLists;
		public List<Edge> OutEdges { get { return _outEdges ?? (_outEdges = new List<Edge>()); } }
		public List<Edge> InEdges { get { return _inEdges ?? (_inEdges = new List<Edge>()); } }
		public List<Edge> Parents { get { return _parents ?? (_parents = new List<Edge>()); } }
		public List<Edge> Children { get { return _children ?? (_children = new List<Edge>()); } }
		/// <summary>
		/// The outgoing edges by relation id; null until the node has one.
		/// </summary>
		public SortedList<int, List<Edge>> TypedOutEdgeLists { get { return _typedOutEdgeLists; } }
		public SortedList<int, List<Edge>> TypedInEdgeLists { get { return _typedInEdgeLists; } }

		public Node()
		{
		}
		public Node(string value)
		{
			Value = value;
		}
		public Node(int id, string value)
		{
			Id = id;
			Value = value;
		}

		/// <summary>
		/// What the hierarchy window shows beside the value: the first sub node's value (for a
		/// thesaurus code such as "Aa01A01", one of its words), else the node's Text.
		/// </summary>
		public string Example
		{
			get { return Children.Count > 0 ? Children[0].Outgoing.Value : Text; }
		}

		/// <summary>
		/// The first super node, or null for a root.
		/// </summary>
		public Node Parent
		{
			get { return Parents.Count > 0 ? Parents[0].Incoming : null; }
		}

		/// <summary>
		/// The edges of this node with the relation in the direction; with the create flag an empty
		/// list is made and kept, so callers can add to it, else a missing list gives null.
		/// </summary>
		public List<Edge> GetEdges(Node relation, Edge.EdgeDirection direction, bool ifNotExistThenCreateOne)
		{
			SortedList<int, List<Edge>> lists = direction == Edge.EdgeDirection.Incoming ? _typedInEdgeLists : _typedOutEdgeLists;
			if (lists == null)
			{
				if (!ifNotExistThenCreateOne) return null;
				lists = new SortedList<int, List<Edge>>();
				if (direction == Edge.EdgeDirection.Incoming) _typedInEdgeLists = lists;
				else _typedOutEdgeLists = lists;
			}
			List<Edge> list;
			if (!lists.TryGetValue(relation.Id, out list) && ifNotExistThenCreateOne)
			{
				list = new List<Edge>();
				lists.Add(relation.Id, list);
			}
			return list;
		}
		/// <summary>
		/// The edge with the relation in the direction whose other end is peer, or null.
		/// </summary>
		public Edge GetEdge(Node relation, Edge.EdgeDirection direction, Node peer)
		{
			List<Edge> edges = GetEdges(relation, direction, false);
			for (int i = 0; edges != null && i < edges.Count; i++)
			{
				if (edges[i].GetOtherEnd(this) == peer)
					return edges[i];
			}
			return null;
		}
		/// <summary>
		/// The node that the first outgoing edge of the relation leads to (null when there is
		/// none); setting it replaces that edge.
		/// </summary>
		public Node this[Node relation]
		{
			get
			{
				List<Edge> edges = GetEdges(relation, Edge.EdgeDirection.Outgoing, false);
				return edges == null || edges.Count == 0 ? null : edges[0].Incoming;
			}
			set
			{
				List<Edge> edges = GetEdges(relation, Edge.EdgeDirection.Outgoing, false);
				if (edges != null && edges.Count > 0)
					edges[0].Disconnect();
				if (value != null)
					Edge.ConnectNode(this, relation, value);
			}
		}
		/// <summary>
		/// Files the edge under this node: Outgoing when this is its tail, Incoming when its head.
		/// </summary>
		public void ConnectEdge(Edge edge, Edge.EdgeDirection direction)
		{
			bool incoming = direction == Edge.EdgeDirection.Incoming;
			(incoming ? InEdges : OutEdges).Add(edge);
			if (edge.Ego != null)
				GetEdges(edge.Ego, direction, true).Add(edge);
			if (edge.IsHierarchy)
				(incoming ? Children : Parents).Add(edge);
		}
		public void DisconnectEdge(Edge edge, Edge.EdgeDirection direction)
		{
			bool incoming = direction == Edge.EdgeDirection.Incoming;
			(incoming ? InEdges : OutEdges).Remove(edge);
			if (edge.Ego != null)
			{
				List<Edge> edges = GetEdges(edge.Ego, direction, false);
				if (edges != null)
				{
					edges.Remove(edge);
					if (edges.Count == 0)
						(incoming ? _typedInEdgeLists : _typedOutEdgeLists).Remove(edge.Ego.Id);
				}
			}
			(incoming ? Children : Parents).Remove(edge);
		}
		/// <summary>
		/// Takes the edge off this node at whichever end the node stands.
		/// </summary>
		public void DisconnectEdge(Edge edge)
		{
			if (edge.Incoming == this)
				DisconnectEdge(edge, Edge.EdgeDirection.Incoming);
			if (edge.Outgoing == this)
				DisconnectEdge(edge, Edge.EdgeDirection.Outgoing);
		}

		/// <summary>
		/// True when this node is category or a kind of it, up the is-kind-of edges.
		/// </summary>
		public bool Is(Node category)
		{
			if (this == category)
				return true;
			for (int i = 0; i < Parents.Count; i++)
			{
				if (Parents[i].Incoming.Is(category))
					return true;
			}
			return false;
		}
		public virtual bool Is(string category)
		{
			if (Value == category)
				return true;
			for (int i = 0; i < Parents.Count; i++)
			{
				if (Parents[i].Incoming.Is(category))
					return true;
			}
			return false;
		}
		/// <summary>
		/// All super nodes up the hierarchy, keyed by their value.
		/// </summary>
		public Hashtable GetParents()
		{
			Hashtable parents = new Hashtable();
			for (int i = 0; i < Parents.Count; i++)
			{
				Node parent = Parents[i].Incoming;
				if (!parents.ContainsKey(parent.Value))
					parents.Add(parent.Value, parent);
				foreach (DictionaryEntry de in parent.GetParents())
				{
					if (!parents.ContainsKey(de.Key))
						parents.Add(de.Key, de.Value);
				}
			}
			return parents;
		}
		/// <summary>
		/// The nearest super node of a that b is a kind of, up a's first-parent chain.
		/// </summary>
		public static Node operator ^(Node a, Node b)
		{
			for (Node n = a; n != null; n = n.Parent)
			{
				if (b.Is(n))
					return n;
			}
			return null;
		}
		public override string ToString()
		{
			return Value;
		}
		/// <summary>
		/// "H" gives the node with its chain of super nodes, e.g. "狗<动物<[概念]".
		/// </summary>
		public string ToString(string format)
		{
			if (format == "H" && Parent != null)
				return ToString() + "<" + Parent.ToString("H");
			return ToString();
		}
	}
}
