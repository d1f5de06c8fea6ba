using Semantics;

namespace KnowledgeBase.Pattern
{
	/// <summary>
	/// The frames of a pattern set by their conception, each under the frames whose conception
	/// its own is a kind of.
	/// </summary>
	public class FrameLattice : Lattice
	{
		public void InsertFrame(Frame frame)
		{
			LatticeNode node = InsertNode(frame.Conception, frame);
			if (frame.Node == null)
				return;
			foreach (LatticeNode other in Nodes)
			{
				Frame f = (Frame)other.Value;
				if (other == node || f.Node == null)
					continue;
				if (frame.Node.Is(f.Node))
					InsertConnection(other, node);
				else if (f.Node.Is(frame.Node))
					InsertConnection(node, other);
			}
		}
	}
}
