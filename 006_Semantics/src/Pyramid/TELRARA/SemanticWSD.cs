using KnowledgeBase;
using Telvenex.Mind;
using Telvenex.Mind.Pattern;
using Semantics.Base;
using SemanticNode = Telvenex.Mind.SemanticNode;
using SemanticNodeCollection = Telvenex.Mind.SemanticNodeCollection;

namespace Pyramid.TELRARA
{
	/// <summary>
	/// 语义消歧 (word-sense disambiguation): the base of the chart builders (Charter,
	/// Deserializer). It holds the knowledge set and the patterns a chart is built with, counts
	/// the nodes made, says which nodes may still take part, makes nodes from patterns and
	/// defeats the losers of a competition.
	/// </summary>
	internal abstract class SemanticWSD
	{
		public KnowledgeSet KnowledgeSet;
		public SemanticPatternSet PatternSet;
		public int SemanticNodeNumber = 0;
		public int ValidSemanticNodeNumber = 0;
		public int LanguageNodeNumber = 0;

		protected SemanticWSD(KnowledgeSet knowledgeset)
		{
			KnowledgeSet = knowledgeset;
		}

		/// <summary>
		/// A node takes part while it is neither defeated, nor standing for another, nor in
		/// conflict.
		/// </summary>
		protected bool IsValidSemanticNode(SemanticNode semanticnode)
		{
			return semanticnode.IsValidNode();
		}

		/// <summary>
		/// The loser is defeated by the winner for the reason given, and no longer counts among
		/// the valid nodes.
		/// </summary>
		protected void DefeatNode(SemanticNode loser, SemanticNode winner, SemanticNode.DefeatedReasonType reason)
		{
			if (loser.IsValidNode())
				ValidSemanticNodeNumber--;
			loser.DefeatedBy = winner;
			loser.DefeatedReason = reason;
		}

		/// <summary>
		/// Whether the sense of the connection's child is settled for its role: the child is
		/// valid and, where the role names a conception the ontology knows, a kind of it.
		/// </summary>
		protected bool WSD(SemanticConnection connection)
		{
			SemanticNode child = connection.Child;
			if (!child.IsValidNode())
				return false;
			if (connection.Parent == null || connection.SemanticRole == null || connection.SemanticRole.Conception == null)
				return true;
			Node rolenode = KnowledgeSet.Ontology.ResolveNode(connection.SemanticRole.Conception);
			return rolenode == null || child.ConceptionHierarchy == null || child.ConceptionHierarchy.ContainsKey(rolenode.Value);
		}

		/// <summary>
		/// The node the pattern makes of the nodes, as the combinator makes it.
		/// </summary>
		protected SemanticNode MakeSemanticNode(SemanticPattern pattern, SemanticNodeCollection semanticnodes, Conception[] conceptions)
		{
			return new Combinator(KnowledgeSet).MakeSemanticNode(pattern, semanticnodes, conceptions);
		}
	}
}
