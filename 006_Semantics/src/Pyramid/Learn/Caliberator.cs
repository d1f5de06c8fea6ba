using KnowledgeBase;
using Telvenex.Mind;

namespace Pyramid.Learn
{
	/// <summary>
	/// 校准器: holds a parse against the corpus's annotated tree of its sentence (the caliber).
	/// A semantic node of the parse is calibrated when the annotated tree has a node over the
	/// same words with the same pattern (for a word, the same conception).
	/// </summary>
	public class Caliberator
	{
		private KnowledgeSet KnowledgeSet;
		public int SentenceId = -1;

		public Caliberator(KnowledgeSet knowledgeset)
		{
			KnowledgeSet = knowledgeset;
		}

		/// <summary>
		/// Sets the node's Caliber to the annotated node over the same words when it matches.
		/// </summary>
		public void Caliberate(SemanticNode semanticnode)
		{
			SemanticNode caliber;
			long instanceid = SemanticNode.MakeInstanceId(SentenceId, semanticnode.Start, semanticnode.Length);
			if (!KnowledgeSet.Corpus.SemanticNodesHashtable.TryGetValue(instanceid, out caliber))
				return;
			bool same = semanticnode.Pattern == null
				? caliber.Pattern == null && caliber.Conception != null && semanticnode.Conception != null && caliber.Conception.Value == semanticnode.Conception.Value
				: caliber.Pattern != null && caliber.Pattern.PatternId == semanticnode.Pattern.PatternId;
			if (same)
				semanticnode.Caliber = caliber;
		}

		/// <summary>
		/// The node is the right reading of its position: the other valid nodes there are
		/// defeated by it.
		/// </summary>
		public void CalibrateWinner(SemanticNode winner)
		{
			if (winner.Position == null)
				return;
			foreach (SemanticNode rival in winner.Position.SemanticNodes)
			{
				if (rival != winner && rival.IsValidNode())
					rival.DefeatedBy = winner;
			}
		}
	}
}
