using System;
using System.Collections;
using System.Collections.Generic;

namespace Pyramid
{
	/// <summary>
	/// The edges filed under one node, incoming then outgoing, from a copy taken when it is made,
	/// so the caller may remove and disconnect them while it runs.
	/// </summary>
	public class NodeEdgeEnumerator : IEnumerator<Edge>
	{
		private IEnumerator<Edge> edges;

		public NodeEdgeEnumerator(Node node)
		{
			List<Edge> all = new List<Edge>(node.InEdges);
			all.AddRange(node.OutEdges);
			edges = all.GetEnumerator();
		}

		public Edge Current { get { return edges.Current; } }
		object IEnumerator.Current { get { return edges.Current; } }
		public bool MoveNext() { return edges.MoveNext(); }
		public void Reset() { edges.Reset(); }
		public void Dispose() { edges.Dispose(); }
	}
}
