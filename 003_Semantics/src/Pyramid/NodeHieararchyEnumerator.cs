using System;
using System.Collections;
using System.Collections.Generic;

namespace Pyramid
{
	/// <summary>
	/// Walks a node and then its super nodes up the is-kind-of edges (Node.Parents), nearest
	/// first, each once.
	/// </summary>
	public class NodeHieararchyEnumerator : IEnumerator<Node>
	{
		private Node Start;
		private List<Node> Visited = new List<Node>();
		private int Index = -1;

		public NodeHieararchyEnumerator(Node node)
		{
			Start = node;
		}

		public Node Current
		{
			get { return Visited[Index]; }
		}

		object IEnumerator.Current
		{
			get { return Current; }
		}

		public bool MoveNext()
		{
			if (Index == -1)
			{
				if (Start == null)
					return false;
				Visited.Add(Start);
			}
			else
			{
				// The supers of the current node join the end of the walk.
				foreach (Edge edge in Visited[Index].Parents)
				{
					if (!Visited.Contains(edge.Incoming))
						Visited.Add(edge.Incoming);
				}
			}
			Index++;
			return Index < Visited.Count;
		}

		public void Reset()
		{
			Visited.Clear();
			Index = -1;
		}

		public void Dispose()
		{
		}
	}
}
