using System;
using System.Collections.Generic;
using KnowledgeBase;
using Telvenex.Mind;
using Pyramid.TELRARA;
using Semantics.Base;
using Semantics.Omni;
using SemanticNode = Telvenex.Mind.SemanticNode;

namespace Pyramid.Omni
{
	/// <summary>
	/// The parse of a sentence: the segmentor (OmniSegmentor) cuts it into words, numbers, dates
	/// and marks; their semantic nodes make the bottom of a TELRARATree, one cell per word (a span
	/// the segmentor left ambiguous keeps its competing words in the cells they cover); the chart
	/// builder (Deserializer) then combines them by the patterns of the knowledge set, up to the
	/// cell that covers the whole sentence.
	/// </summary>
	public class OmniController
	{
		/// <summary>
		/// Two readings of the sentence are equally probable.
		/// </summary>
		public class ParseAmbiguityException : Exception
		{
			public SemanticNode First;
			public SemanticNode Second;

			public ParseAmbiguityException(SemanticNode first, SemanticNode second)
				: base("句子有歧义: " + first + " / " + second)
			{
				First = first;
				Second = second;
			}
		}

		private KnowledgeSet KnowledgeSet;
		private EnumGrammarType GrammarType;

		public OmniController()
			: this(KnowledgeBase.Reference.KnowledgeSet, EnumGrammarType.PCSGPlus)
		{
		}

		public OmniController(KnowledgeSet knowledgeset, EnumGrammarType grammartype)
		{
			KnowledgeSet = knowledgeset;
			GrammarType = grammartype;
		}

		public TELRARATree Process(string words)
		{
			TELRARATree tree = MakeTELRARATree(words);
			new Deserializer(KnowledgeSet, KnowledgeSet.PatternSet, GrammarType).Deserialize(tree);
			return tree;
		}

		/// <summary>
		/// The parse of the node's words.
		/// </summary>
		public TELRARATree MakeTELRARATree(SemanticNode semanticnode, bool enablephrase)
		{
			return Process(semanticnode.Value);
		}

		/// <summary>
		/// The bottom of the chart: a cell (ridge position) per word of the segmentation, with the
		/// offset of its first character, and the longer words of an ambiguous span in the cells
		/// above the words they cover.
		/// </summary>
		private TELRARATree MakeTELRARATree(string words)
		{
			List<SemanticPosition> ridge = new List<SemanticPosition>();
			List<int[]> spans = new List<int[]>();
			List<SemanticPosition> spanwords = new List<SemanticPosition>();
			int offset = 0;
			foreach (Slice slice in words.Length == 0 ? new SliceCollection() : new OmniSegmentor().Segment(words))
			{
				if (slice.Tree == null)
				{
					SemanticPosition position = NewRidgePosition(slice.Value, offset);
					SemanticNode node = MakeSemanticNode(slice);
					if (node != null)
						position.AddSemanticNode(node);
					ridge.Add(position);
					offset += slice.Value.Length;
					continue;
				}
				int first = ridge.Count;
				for (int i = 0; i < slice.Tree.Dimension; i++)
				{
					SemanticPosition position = NewRidgePosition(slice.Tree[i, i].Value, offset);
					foreach (SemanticNode node in slice.Tree[i, i].SemanticNodes)
						position.AddSemanticNode(node);
					ridge.Add(position);
					offset += position.Value.Length;
					for (int j = i + 1; j < slice.Tree.Dimension; j++)
					{
						if (slice.Tree[i, j].SemanticNodes.Count == 0)
							continue;
						spans.Add(new int[] { first + i, first + j });
						spanwords.Add(slice.Tree[i, j]);
					}
				}
			}
			TELRARATree tree = new TELRARATree(ridge.ToArray());
			tree.Text = words;
			for (int k = 0; k < spans.Count; k++)
			{
				foreach (SemanticNode node in spanwords[k].SemanticNodes)
					tree[spans[k][0], spans[k][1]].AddSemanticNode(node);
			}
			return tree;
		}

		private static SemanticPosition NewRidgePosition(string value, int offset)
		{
			SemanticPosition position = new SemanticPosition();
			position.Value = value;
			position.AbsolutePos = offset;
			return position;
		}

		/// <summary>
		/// A number, date, letters or mark stands for the ontology node of its text (a number
		/// without one for "[数字]"); with no such node it takes no part in the parse.
		/// </summary>
		private SemanticNode MakeSemanticNode(Slice slice)
		{
			Node ego = KnowledgeSet.Ontology.ResolveNode(slice.Value);
			if (ego == null && slice.Type == SliceType.NUMBER)
				ego = KnowledgeSet.Ontology.ResolveNode("[数字]");
			if (ego == null)
				return null;
			SemanticNode node = new SemanticNode();
			node.Value = slice.Value;
			node.Type = slice.Type;
			node.Ego = ego;
			node.Conception = new Conception(ego);
			node.Conception.Text = slice.Value;
			node.ConceptionHierarchy = KnowledgeSet.MakeConceptionHierarchy(ego);
			return node;
		}

		/// <summary>
		/// The most probable valid node that covers the whole sentence; null when none does. Two
		/// equally probable ones are an ambiguity.
		/// </summary>
		public SemanticNode GetParsingResult(TELRARATree tree)
		{
			if (tree.Dimension == 0)
				return null;
			SemanticNode first = null;
			foreach (SemanticNode node in tree[0, tree.Dimension - 1].SemanticNodes)
			{
				if (!node.IsValidNode())
					continue;
				if (first == null)
					first = node;
				else if (node.Possibility == first.Possibility)
					throw new ParseAmbiguityException(first, node);
				else
					break;
			}
			return first;
		}
	}
}
