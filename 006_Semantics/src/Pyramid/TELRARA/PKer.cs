using Telvenex.Mind;
using Telvenex.Mind.Pattern;

namespace Pyramid.TELRARA
{
	/// <summary>
	/// PK (Priority of Knowledge): lets new semantic nodes compete with their rivals by the
	/// priority of their patterns (the pattern set's PK pairs, SemanticPatternSet.PK); the loser
	/// is defeated by the winner. Base of the Combinator.
	/// </summary>
	internal class PKer
	{
		/// <summary>
		/// The most semantic nodes a chart may make before it counts as exploded; -1 for no limit.
		/// </summary>
		public static int MaxSemanticNodeNumber = -1;

		public SemanticPatternSet PatternSet;

		public PKer(SemanticPatternSet patternset)
		{
			PatternSet = patternset;
		}

		/// <summary>
		/// The new node against every valid rival with a pattern: the rival the new node's pattern
		/// ranks above is defeated; a rival ranked above the new node defeats it, and the
		/// competition ends there.
		/// </summary>
		public void PK(SemanticNode newnode, SemanticNodeCollection rivals)
		{
			if (PatternSet == null || newnode.Pattern == null)
				return;
			foreach (SemanticNode rival in rivals)
			{
				if (rival == newnode || rival.Pattern == null || !rival.IsValidNode())
					continue;
				switch (PatternSet.PK(newnode.Pattern, rival.Pattern.PatternId))
				{
					case SemanticPattern.PKResult.Smaller:	// the new node's pattern is above
						rival.DefeatedBy = newnode;
						rival.DefeatedReason = SemanticNode.DefeatedReasonType.WordSensePriority;
						break;
					case SemanticPattern.PKResult.Bigger:
						newnode.DefeatedBy = rival;
						newnode.DefeatedReason = SemanticNode.DefeatedReasonType.WordSensePriority;
						return;
				}
			}
		}

		/// <summary>
		/// A node made by a pattern is the same node as a valid one of that pattern over the same
		/// children, which it then stands for (EquivalentTo).
		/// </summary>
		public void PatternPK(SemanticNode newnode, SemanticPattern pattern)
		{
			if (newnode.Children.Count == 0)
				return;
			foreach (SemanticConnection connection in newnode.Children[0].Child.Parents)
			{
				SemanticNode other = connection.Parent;
				if (other == newnode || other.Pattern != pattern || !other.IsValidNode()
					|| other.Children.Count != newnode.Children.Count)
					continue;
				int i = 0;
				while (i < other.Children.Count && other.Children[i].Child == newnode.Children[i].Child)
					i++;
				if (i == other.Children.Count)
				{
					newnode.EquivalentTo = other;
					return;
				}
			}
		}

		/// <summary>
		/// The new node competes with the nodes accepted so far and joins them.
		/// </summary>
		public void AcceptNewSemanticNodes(SemanticNodeCollection acceptednodes, SemanticNode newnode)
		{
			if (newnode.IsValidNode())
				PK(newnode, acceptednodes);
			acceptednodes.Add(newnode);
		}

		/// <summary>
		/// The winner among the best node so far and the new nodes (null while none is valid).
		/// </summary>
		public SemanticNode AcceptNewSemanticNodes(SemanticNode best, SemanticNodeCollection newnodes)
		{
			foreach (SemanticNode newnode in newnodes)
			{
				if (!newnode.IsValidNode())
					continue;
				if (best != null && best.IsValidNode())
				{
					SemanticNodeCollection rivals = new SemanticNodeCollection();
					rivals.Add(best);
					PK(newnode, rivals);
				}
				if (newnode.IsValidNode())
					best = newnode;
			}
			return best;
		}
	}
}
