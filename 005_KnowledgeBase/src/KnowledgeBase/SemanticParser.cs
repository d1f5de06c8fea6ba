using System.Collections.Generic;
using Pyramid.Omni;
using Pyramid.TELRARA;
using Semantics.Base;
using SemanticNode = Telvenex.Mind.SemanticNode;

namespace KnowledgeBase
{
	/// <summary>
	/// The semantic parser that the corpus window and the NLP bridge hand out: TELRARA's parse of
	/// a sentence (OmniController) by the words and patterns of a knowledge set.
	/// </summary>
	public class SemanticParser : ISemanticParser
	{
		private KnowledgeSet KnowledgeSet;
		/// <summary>
		/// The chart of the last sentence parsed; null until one parses.
		/// </summary>
		public TELRARATree ParseTree;

		public SemanticParser()
			: this(Reference.KnowledgeSet)
		{
		}

		public SemanticParser(KnowledgeSet knowledgeset)
		{
			KnowledgeSet = knowledgeset;
		}

		/// <summary>
		/// The valid nodes that cover the whole sentence, the most probable first.
		/// </summary>
		public List<SemanticNode> Parse(string sentence)
		{
			ParseTree = new OmniController(KnowledgeSet, EnumGrammarType.PCSGPlus).Process(sentence);
			List<SemanticNode> results = new List<SemanticNode>();
			if (ParseTree.Dimension > 0)
			{
				foreach (SemanticNode node in ParseTree[0, ParseTree.Dimension - 1].SemanticNodes)
				{
					if (node.IsValidNode())
						results.Add(node);
				}
			}
			return results;
		}

		List<SemanticNode> ISemanticParser.SemanticParse(string words)
		{
			return Parse(words);
		}
	}
}
