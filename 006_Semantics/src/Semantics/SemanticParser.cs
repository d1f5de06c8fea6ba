using System.Message;
using KnowledgeBase;
using Pyramid.Omni;
using Semantics.Base;
using Telvenex.Mind;
using SemanticNode = Telvenex.Mind.SemanticNode;
using SemanticNodeCollection = Telvenex.Mind.SemanticNodeCollection;

namespace Semantics
{
	/// <summary>
	/// The semantic parser that the NLP facade hands out (Bridge.CreateSemanticParser): parses a
	/// sentence by the patterns of a knowledge set (OmniController, TELRARA) and gives its readings.
	/// </summary>
	public class SemanticParser : IParser
	{
		private KnowledgeSet KnowledgeSet;

		/// <summary>
		/// The chart of the last parse; null before the first.
		/// </summary>
		public TELRARATree ParseTree;

		/// <summary>
		/// A parser over the program's knowledge set.
		/// </summary>
		public SemanticParser() : this(KnowledgeBase.Reference.KnowledgeSet)
		{
		}

		public SemanticParser(KnowledgeSet knowledgeset)
		{
			KnowledgeSet = knowledgeset;
		}

		/// <summary>
		/// The valid nodes that cover the whole sentence, most probable first.
		/// </summary>
		public SemanticNodeCollection Parse(string sentence)
		{
			ParseTree = new OmniController(KnowledgeSet, Pyramid.TELRARA.EnumGrammarType.PCSGPlus).Process(sentence);
			SemanticNodeCollection results = new SemanticNodeCollection();
			if (ParseTree.Dimension > 0)
				foreach (SemanticNode node in ParseTree[0, ParseTree.Dimension - 1].SemanticNodes)
					if (node.IsValidNode())
						results.Add(node);
			return results;
		}
	}
}
