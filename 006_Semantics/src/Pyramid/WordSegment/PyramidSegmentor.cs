/*
 * Turns a raw string into a sequence of TELRARATree lattices. Segment splits the string into typed
 * nodes by character class, keeping bracketed [..] concepts whole, then runs number and quantity
 * patterns over them. It then cuts the node list at each "，" or "；": each mark gets its own
 * one-cell tree and each stretch between marks is built into a lattice. BuildTELRARATree places
 * concept nodes or nodes with children on the diagonal and expands plain text through a word
 * segmenter, copying its sub-lattice in at the right offset with FillTree. PreprocessChineseNodes
 * separately splits fixed leading and trailing strings off a text.
 */
using System;
using KnowledgeBase;
using Telvenex.Mind;
using Telvenex.Mind.Pattern;
using Dictionary = Telvenex.Mind.Dictionary;
using System.Diagnostics;
using Semantics.Base;
using SemanticNode = Telvenex.Mind.SemanticNode;
using SemanticNodeCollection = Telvenex.Mind.SemanticNodeCollection;

namespace Pyramid.WordSegment
{
	internal class PyramidSegmentor
	{
		public PyramidSegmentor()
		{
		}
		/// <summary>
		/// Splits text into at most three nodes: a leading prefixs match (first in array order, so
		/// longer forms listed first win), the remaining text, then a trailing suffixs match added
		/// last. Example: "个月份第" gives "个月份" and "第", with no middle node since nothing is left
		/// between them.
		/// </summary>
		private SemanticNodeCollection PreprocessChineseNodes(string text)
		{
			string[] prefixs = {"个年份", "个年度", "个月份", "个季度", "个星期", "个小时", "个钟头", 
								   "年份", "月份", "小时", "分钟", "年度", "季度", "星期"};
			string[] suffixs = {"星期", "周", "第"};
			string suffix = "年月日时分秒点";
			SemanticNodeCollection nodes = new SemanticNodeCollection();

			int i = 0;
			for(; i < prefixs.Length; i++)
			{
				if(text.Length < prefixs[i].Length)
					continue;
				if(text.Substring(0, prefixs[i].Length) == prefixs[i])
				{
					SemanticNode node = new SemanticNode();
					node.Value = prefixs[i];
					node.Conception = new Conception(prefixs[i]);
					text = text.Substring(prefixs[i].Length);
					nodes.Add(node);
					break;
				}
			}
			// i reaches prefixs.Length only when no prefix matched, so the single leading
			// character from suffix is checked only then.
			if(i == prefixs.Length)
			{
				for(i = 0; i < suffix.Length; i++)
				{
					if(text[0] == suffix[i])
					{
						SemanticNode node = new SemanticNode();
						node.Value = suffix.Substring(i,1);
						node.Conception = new Conception(node.Value);
						text = text.Substring(1);
						nodes.Add(node);
						break;
					}
				}
			}

			string postfix = null;
			if(text.Length > 0)
			{
				for(i = 0; i < suffixs.Length; i++)
				{
					if(text.Length < suffixs[i].Length)
						continue;
					if(text.Substring(text.Length - suffixs[i].Length)==suffixs[i])
					{
						postfix = suffixs[i];
						text = text.Substring(0, text.Length - suffixs[i].Length);
						break;
					}
				}
			}
			if(text.Length > 0)
			{
				SemanticNode node = new SemanticNode();
				node.Value = text;
				node.Conception = new Conception(text);
				nodes.Add(node);
			}
			if(postfix != null)
			{
				SemanticNode node = new SemanticNode();
				node.Value = postfix;
				node.Conception = new Conception(postfix);
				nodes.Add(node);
			}
			return nodes;
		}
		public TELRARATree[] Segment(string symbols)
		{
			SemanticNodeCollection nodes = ProcessSymbols(symbols);
			PatternMapping(nodes);
			
			System.Collections.ArrayList trees = new System.Collections.ArrayList();
			// Index of the last node of the stretch still waiting to be built, moving left as
			// separators are found.
			int treeStartIndex = nodes.Count - 1;

			// Walking right to left and inserting at index 0 keeps trees in text order. Example:
			// A，B gives tree [B] at i=1, then the "，" tree is inserted before it, and A is built
			// after the loop and inserted first: A, ，, B.
			for(int i = nodes.Count-1; i >= 0; i--)
			{
				string str = nodes[i].Conception.Value;
				if(str != "，" && str != "；")
					continue;
				// Adjacent separators, or a separator at the end, leave no stretch, so only the
				// one-cell separator tree is added.
				if(i < treeStartIndex)
				{
					SemanticNodeCollection newNodes = new SemanticNodeCollection();
					for(int j = treeStartIndex; j > i; j--)
					{
						newNodes.InsertAt(0, nodes[j]);
						nodes.RemoveAt(j);
					}
					TELRARATree newTree = BuildTELRARATree(newNodes);
					trees.Insert(0, newTree);
				}
				TELRARATree tree = new TELRARATree(1);
				tree[0,0].SemanticNodes.Add(nodes[i]);
				trees.Insert(0, tree);

				nodes.RemoveAt(i);
				treeStartIndex = i - 1;
			}
			// The stretch before the first separator, or the whole list when there is none,
			// becomes the first tree.
			trees.Insert(0, BuildTELRARATree(nodes));
			return (TELRARATree[])trees.ToArray(typeof(TELRARATree)); 
		}

		/// <summary>
		/// Nodes without children whose value does not start with '[' are plain text and get a
		/// segmented sub-lattice; others take one diagonal cell. The dimension sums both: a concept
		/// plus text segmenting into 3 gives 4, with the concept at [0,0] and the text on rows 1 to
		/// 3.
		/// </summary>
		private TELRARATree BuildTELRARATree(SemanticNodeCollection nodes)
		{
			Semantics.Base.WordSegment.WordSegmentor wordSeg = new Semantics.Base.WordSegment.WordSegmentor();
			SliceCollection slices = new SliceCollection();
			int i;
			for(i = 0; i < nodes.Count; i++)
			{
				Slice slice = new Slice(nodes[i].Value, SliceType.None);
				if(nodes[i].Children.Count == 0 && nodes[i].Value[0] != '[')
				{
					slice.Tree = wordSeg.SegmentContinuousWords(nodes[i].Value);
				}
				else
				{
					slice.Node = nodes[i];
				}
				slices.Add(slice);
			}
			int dimension = 0;
			for(i = 0; i < slices.Count; i++)
			{
				if(slices[i].Tree != null)
					dimension += slices[i].Tree.Dimension;
				else
					dimension++;
			}
			TELRARATree tree = new TELRARATree(dimension);
			int currentRow = 0;
			for(i = 0; i < slices.Count; i++)
			{
				if(slices[i].Node != null)
				{
					SemanticPosition position = tree[currentRow, currentRow];
					position.Value = slices[i].Value;
					position.SemanticNodes.Add(slices[i].Node);
					slices[i].Node.Position = position;

					if(slices[i].Node.Conception.Is("[单词]"))
					{
						System.Collections.Hashtable hierarchy = KnowledgeBase.Reference.KnowledgeSet.MakeConceptionHierarchy(slices[i].Node.Conception);
						if(hierarchy.Count == 0)
							//node is unknown word, use 事物 as its parent
							slices[i].Node.Conception.Parent = new Conception("事物");
					}
					// Dictionary readings of the value that are not themselves quantities are
					// added as extra candidates in the same cell.
					if(slices[i].Node.Conception.Is("[数量]"))
					{
						//may be 数量 reading like (1, 1/2, 一半...)
						Word[] words = KnowledgeBase.Reference.Dictionary.GetWords(slices[i].Value);
						for(int k = 0; k < words.Length; k++)
						{
							SemanticNode newNode = Dictionary.MakeSemanticNode(KnowledgeBase.Reference.KnowledgeSet, words[k],(words.Length == 1));
							if(!newNode.Conception.Is("[数量]"))
							{//不是数量时才做具体的change
								newNode.Position = position;
								position.SemanticNodes.Add(newNode);
							}
						}
					}
					currentRow++;
					continue;
				}
				FillTree(tree, currentRow, slices[i].Tree);
				currentRow += slices[i].Tree.Dimension;
			}
			return tree;
		}

		/// <summary>
		/// Copies every upper-triangle cell (i&lt;=j) of srcTree into destTree shifted diagonally
		/// by row, appending nodes and overwriting Value, then points each node's Position at its
		/// new cell. With row 1, source cell [0,2] lands at [1,3].
		/// </summary>
		private void FillTree(TELRARATree destTree, int row, TELRARATree srcTree)
		{
			Debug.Assert((row+srcTree.Dimension) <= destTree.Dimension);
			for(int i = 0; i < srcTree.Dimension; i++)
			{
				for(int j = i; j < srcTree.Dimension; j++)
				{
					SemanticPosition srcPosition = srcTree[i, j];
					SemanticPosition destPosition = destTree[i+row, j+row];
					destPosition.SemanticNodes.AddRange(srcPosition.SemanticNodes);
					destPosition.Value = srcPosition.Value;
					for(int l = 0; l < destPosition.SemanticNodes.Count; l++)
					{
						destPosition.SemanticNodes[l].Position = destPosition;
					}
				}
			}
		}
		/// <summary>
		/// Two passes with separate mappers: the "基本数量" set runs digit, quantity and Chinese-digit
		/// mapping, then the "复合数量" set runs digit mapping again over the same collection.
		/// </summary>
		private void PatternMapping(SemanticNodeCollection nodes)
		{
			Pattern.PatternMapper patternMapper = new Pattern.PatternMapper();
			SemanticPatternSet patternSet = KnowledgeBase.Reference.PatternManager.GetPatternSet("基本数量");
			patternMapper.PatternSet = patternSet;
			patternMapper.DigitalPatternMapping(nodes);
			patternMapper.QuantityMapping(nodes);
			patternMapper.FireNoneCombinedChineseDigit(nodes);

			Pattern.PatternMapper patternMapper2 = new Pattern.PatternMapper();
			SemanticPatternSet patternSet2 = KnowledgeBase.Reference.PatternManager.GetPatternSet("复合数量");
			patternMapper2.PatternSet = patternSet2;
			patternMapper2.DigitalPatternMapping(nodes);
		}
		/// <summary>
		/// Groups runs of characters with the same Utility.GetCharType into one node; a type change
		/// closes the run. A '[' flushes the pending run and looks for ']' from two characters on,
		/// so a concept has at least one character inside; the node keeps the brackets while its
		/// conception text drops them.
		/// </summary>
		private SemanticNodeCollection ProcessSymbols(string symbols)
		{
			SemanticNodeCollection nodes = new SemanticNodeCollection();
			SliceType currentType = SliceType.None;
			int beginIndex = 0;

			for(int i = 0; i < symbols.Length; i++)
			{
				if(symbols[i] == '[')
				{//可能是 specialConcept, 也可能是word
					if(currentType != SliceType.None)
					{
						SemanticNode pnode = new SemanticNode();
						pnode.Value = symbols.Substring(beginIndex, i-beginIndex);
						pnode.Conception = MakeNodeConception(currentType, pnode);
						pnode.Conception.Text = pnode.Value;
						nodes.Add(pnode);
					}
					int j;
					for(j = i+2; j < symbols.Length; j++)
					{
						if(symbols[j] == ']')
						{//确实是 specialConcept
							SemanticNode node = new SemanticNode();
							node.Value = symbols.Substring(i, j-i+1);		//[汉字]
							string text = node.Value.Substring(1, node.Value.Length-2); //汉字
							node.Conception = new Conception(text);
							node.Conception.Text = text;
							KnowledgeBase.Reference.KnowledgeSet.MakeConceptionHierarchy(node.Conception);
							nodes.Add(node);
							beginIndex = j+1;
							currentType = SliceType.None;
							break;
						}
					}
					// A '[' with no ']' after it throws; a concept at the very end ends the scan,
					// since no text follows it to be built after the loop.
					if(j>=symbols.Length)
						throw new Exception("'['没有对应的']'");
					else if(j == symbols.Length-1)
					{
						return nodes;
					}
					else
					{
						i=j;
						continue;
					}

				}
				SliceType st = Utility.GetCharType(symbols[i]);
				// The first character of a run only sets the type; beginIndex already points at
				// it.
				if(currentType == SliceType.None)
				{
					currentType = st;
					continue;
				}
				if(st != currentType)
				{
					SemanticNode node = new SemanticNode();
					node.Value = symbols.Substring(beginIndex, i-beginIndex);
					node.Conception = MakeNodeConception(currentType, node);
					node.Conception.Text = node.Value;
					nodes.Add(node);
					beginIndex = i;
					currentType = st;
				}
			}
			// The last run is emitted after the loop; for an empty string currentType is still
			// None and MakeNodeConception throws.
			SemanticNode enode = new SemanticNode();
			enode.Value = symbols.Substring(beginIndex, symbols.Length-beginIndex);
			enode.Conception = MakeNodeConception(currentType, enode);
			enode.Conception.Text = enode.Value;
			nodes.Add(enode);
			return nodes;
		}

		/// <summary>
		/// Digits and Chinese digits map to class concepts; words keep a lowercased key with the
		/// original Text and parent [单词]; punctuation uses its own value; full-width input converts
		/// only its first character. Any other type, None included, throws.
		/// </summary>
		private Conception MakeNodeConception(SliceType currentType, SemanticNode node)
		{
			switch(currentType)
			{
				case SliceType.Digit:
					return new Conception("[数字]");
				case SliceType.EngWord:
				case SliceType.Word:
					Conception conKey = new Conception(node.Value.ToLower());
					conKey.Text = node.Value;
					conKey.Parent = new Conception("[单词]");
					return conKey;
				case SliceType.ChineseDigit:
					return new Conception("[中文数字]");
				case SliceType.Punctuation:
					return new Conception(node.Value);
				case SliceType.FullAngle:
					string str = new string(Utility.MappingFullAangle(node.Value[0]), 1);
					return new Conception(str);
				default:
					throw new Exception("Unexpected slice type" + currentType);
			}
		}
	}
}
