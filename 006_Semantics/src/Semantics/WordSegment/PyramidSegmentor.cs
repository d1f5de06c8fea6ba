/*
 * Turns a symbol string into an array of TELRARATree structures. ProcessSymbols first cuts the
 * string into nodes at bracketed tokens and at changes of character type. PatternMapping then runs
 * the 基本数量 and 复合数量 pattern sets over those nodes. Segment splits the list right to left at '，'
 * and '；' nodes, building one tree per clause and a one-cell tree per separator. BuildTELRARATree
 * lays kept nodes on the diagonal, copies WordSegmentor subtrees in through FillTree, and points
 * each placed node's Position at its cell.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;

using Semantics.Base;
using Semantics.Pattern;
using Telvenex.Mind.Pattern;

namespace Semantics.WordSegment {
	/// <summary>
	/// PyramidSegmentor 分词分子器
	/// </summary>
	class PyramidSegmentor {

		/// <summary>
		/// 创建符号化分词器的新实例
		/// </summary>
		public PyramidSegmentor() {

		}

		/// <summary>
		/// 预处理一个中文分词。
		/// </summary>
		/// <param name="text">用于预处理的字符串</param>
		/// <returns>词组，其中代表量的词在头暨|括号与，不作为知识词，仅提供给数量词映射算法用。</returns>
		SemanticNodeCollection PreprocessChineseNodes(string text) {
			//(标记）一次只能处理一个字符。
			string[] strHead = new string[] {"个年份","个年度","个月份","个季度","个星期","个小时","个钟头",
			                                  "年份","月份","小时","分钟","年度","季度","星期"};
			string[] strTail = new string[] {"星期", "周", "第"};
			string strSingle = "年月日时分秒点";

			SemanticNodeCollection r = new SemanticNodeCollection();

			int i;
			// Heads are tried in array order and only the first prefix match is removed; the
			// three-character 个 forms come first in the array.
			for (i = 0; i < strHead.Length; i++) {
				if (text.Length < strHead[i].Length) continue;

				if (text.Substring(0, strHead[i].Length) == strHead[i]) {
					SemanticNode node = new SemanticNode();
					node.Value = strHead[i];
					node.Conception = new Conception(strHead[i]);
					text = text.Substring(strHead[i].Length);
					r.Add(node);

					break;
				}
			}

			// i reaches strHead.Length only when no head matched, so a single unit character from
			// strSingle is tried only in that case; at most one head or one unit character is
			// removed from the front.
			if (i == strHead.Length) {
				i = 0;
				for (; i < strSingle.Length; i++) {
					if (text[0] == strSingle[i]) {
						SemanticNode node = new SemanticNode();
						node.Value = strSingle.Substring(i, 1);
						node.Conception = new Conception(node.Value);
						text = text.Substring(1);
						r.Add(node);

						break;
					}
				}
			}

			// A tail is cut off the end here but added after the middle node, so the result keeps
			// head, middle, tail order; for 第三周 nothing matches at the front, 周 is the tail, and
			// the nodes are 第三 then 周.
			string strTailSemantic = null;
			if (text.Length > 0) {
				for (i = 0; i < strTail.Length; i++) {
					if (text.Length < strTail[i].Length) continue;
					if (text.Substring(text.Length - strTail[i].Length) == strTail[i]) {
						strTailSemantic = strTail[i];
						text = text.Substring(0, text.Length - strTail[i].Length);

						break;
					}
				}
			}

			// The middle node is added only if text remains; for 星期 alone the head consumes
			// everything and that single node is returned.
			if (text.Length > 0) {
				SemanticNode node = new SemanticNode();
				node.Value = text;
				node.Conception = new Conception(text);
				r.Add(node);
			}

			if (strTailSemantic != null) {
				SemanticNode node = new SemanticNode();
				node.Value = strTailSemantic;
				node.Conception = new Conception(strTailSemantic);
				r.Add(node);
			}

			return r;
		}

		/// <summary>
		/// 对一段符号进行分词。
		/// </summary>
		/// <param name="symbols">一段字符串符号。</param>
		public TELRARATree[] Segment(string symbols) {
			SemanticNodeCollection nodes = ProcessSymbols(symbols);

			PatternMapping(nodes);

			ArrayList alTree = new ArrayList();

			// nTail is the last index of the clause still to be built; it moves to just before
			// each separator as the scan goes right to left.
			int nTail = nodes.Count - 1;
			for (int i = nodes.Count - 1; i >= 0; i--) {
				string strText = nodes[i].Conception.Value;
				if (strText == "，" || strText == "；") {
					// Adjacent separators, or a separator at the very end, produce no empty clause
					// tree.
					if (i < nTail) {
						//(标记），；作用于其前面的词组（暨当前存储的）
						SemanticNodeCollection destNodes = new SemanticNodeCollection();
						// Nodes are taken from the end toward the separator and inserted at the
						// front, so destNodes keeps source order, and removing from the end leaves
						// the lower indices valid for the outer loop.
						for (int j = nTail; j > i; j--) {
							destNodes.InsertAt(0, nodes[j]);
							nodes.RemoveAt(j);
						}
						TELRARATree tree = this.BuildTELRARATree(destNodes);
						alTree.Insert(0, tree);
					}

					TELRARATree treePunctuation = new TELRARATree(1);
					treePunctuation[0, 0].SemanticNodes.Add(nodes[i]);
					alTree.Insert(0, treePunctuation);

					nodes.RemoveAt(i);
					nTail = i - 1;
				}

			}

			// Whatever precedes the first separator, possibly nothing, becomes the leading tree;
			// nodes A，B C give trees for A, for ，, and for B C in that order.
			alTree.Insert(0, this.BuildTELRARATree(nodes));

			return (TELRARATree[])alTree.ToArray(typeof(TELRARATree));

		}

		/// <summary>
		/// 组装树。
		/// </summary>
		TELRARATree BuildTELRARATree(SemanticNodeCollection nodes) {
			// Step 0: 有哪些节点需要用加词器分解？

			Semantics.Base.WordSegment.WordSegmentor seg = new Semantics.Base.WordSegment.WordSegmentor();
			SliceCollection sliceReadySet = new SliceCollection();
			for (int i = 0; i < nodes.Count; i++) {
				Slice slice = new Slice(nodes[i].Value, SliceType.None); // 这里的类型不完全准确
				// A childless node whose text does not start with '[' is re-segmented by
				// WordSegmentor into a subtree; bracketed or composed nodes are kept whole.
				if (nodes[i].Children.Count == 0 && nodes[i].Value[0]!='[') {
					slice.Tree = seg.SegmentContinuousWords(nodes[i].Value);
				} else
					slice.Node = nodes[i];
				sliceReadySet.Add(slice);
			}

			// Step 1：生成树结构并填入部分块
			int nDim = 0;
			// The dimension is the total row count: each subtree adds its own dimension and each
			// kept node one row, so a kept node followed by a dimension-2 subtree gives 3.
			for (int i = 0; i < sliceReadySet.Count; i++) {
				if (sliceReadySet[i].Tree != null)
					nDim += sliceReadySet[i].Tree.Dimension;
				else
					nDim++;
			}

			TELRARATree telraraTree = new TELRARATree(nDim);
			int nRow = 0;
			for (int i = 0; i < sliceReadySet.Count; i++) {
				if (sliceReadySet[i].Node != null) {
					// A kept node occupies the single diagonal cell [nRow, nRow] and gets a
					// back-reference to that cell.
					SemanticPosition position = telraraTree[nRow, nRow];
					position.Value = sliceReadySet[i].Value;
					position.SemanticNodes.Add(sliceReadySet[i].Node);
					sliceReadySet[i].Node.Position = position;

					if (sliceReadySet[i].Node.Conception.Is("[单词]")) {
						Hashtable hashtab = KnowledgeBase.Reference.KnowledgeSet.MakeConceptionHierarchy(sliceReadySet[i].Node.Conception);

						// A [单词] conception for which MakeConceptionHierarchy returns an empty
						// table is given 事物 as parent.
						if (hashtab.Count == 0) {
							sliceReadySet[i].Node.Conception.Parent = new Conception("事物");
						}
					}

					if (sliceReadySet[i].Node.Conception.Is("[数量]")) {
						// For a [数量] node, dictionary words with the same text whose conceptions
						// are not [数量] are added as further nodes in the same cell.
						Word[] words = KnowledgeBase.Reference.Dictionary.GetWords(sliceReadySet[i].Value);
						for (int j = 0; j < words.Length; j++) {
							SemanticNode node = Dictionary.MakeSemanticNode(KnowledgeBase.Reference.KnowledgeSet, words[j], words.Length == 1);
							if (!node.Conception.Is("[数量]")) {
								node.Position = position;
								position.SemanticNodes.Add(node);
							}
						}

					}

					nRow++;
				}
				else {
					//(标记）see: FillTree
					FillTree(telraraTree, nRow, sliceReadySet[i].Tree);
					// Advancing by the subtree's dimension makes nRow end equal to nDim.
					nRow += sliceReadySet[i].Tree.Dimension;
				}
			}

			return telraraTree;
		}

		/// <summary>
		/// Copies the cells with j at least i from srcTree into destTree, shifted by row on both
		/// axes, appending nodes, overwriting each cell's Value and repointing the destination
		/// cell's nodes to it; with row 2 and a dimension-2 source, [0,0], [0,1], [1,1] land at
		/// [2,2], [2,3], [3,3].
		/// </summary>
		void FillTree(TELRARATree destTree, int row, TELRARATree srcTree) {
			Debug.Assert(row + srcTree.Dimension <= destTree.Dimension);

			for (int i = 0; i < srcTree.Dimension; i++) {
				for (int j = i; j < srcTree.Dimension; j++) {
					SemanticPosition srcPos = srcTree[i, j];
					SemanticPosition destPos = destTree[i + row, j + row];
					destPos.SemanticNodes.AddRange(srcPos.SemanticNodes);
					destPos.Value = srcPos.Value;

					for (int k = 0; k < destPos.SemanticNodes.Count; k++) {
						destPos.SemanticNodes[k].Position = destPos;
					}
				}
			}
		}

		/// <summary>
		/// 模式映射。
		/// </summary>
		/// <param name="nodes">节点集</param>
		void PatternMapping(SemanticNodeCollection nodes) {
			// The 基本数量 set runs three passes in order, digital, quantity, then
			// FireNoneCombinedChineseDigit; a second mapper runs only the digital pass with 复合数量,
			// after all three.
			PatternMapper mapper = new PatternMapper();
			SemanticPatternSet set = KnowledgeBase.Reference.PatternManager.GetPatternSet("基本数量");
			mapper.PatternSet = set;

			mapper.DigitalPatternMapping(nodes);
			mapper.QuantityMapping(nodes);
			mapper.FireNoneCombinedChineseDigit(nodes);

			PatternMapper mapperSub = new PatternMapper();
			SemanticPatternSet setSub = KnowledgeBase.Reference.PatternManager.GetPatternSet("复合数量");
			mapperSub.PatternSet = setSub;

			mapperSub.DigitalPatternMapping(nodes);
		}

		/// <summary>
		/// 有选择地对<code>symbols</code>分词。
		/// </summary>
		/// <param name="symbols">输入字符串。</param>
		/// <returns>尚未经过知识词分组的分词表。</returns>
		SemanticNodeCollection ProcessSymbols(string symbols) {
			SemanticNodeCollection nodes = new SemanticNodeCollection();

			// currentType is None at the start and after each bracket, so the next character opens
			// a run of its own type.
			SliceType currentType = SliceType.None;
			int nPosStart = 0;

			for (int i = 0; i < symbols.Length; i++) {
				if (symbols[i] == '[') {
					if (i > nPosStart) {
						SemanticNode runNode = new SemanticNode();
						runNode.Value = symbols.Substring(nPosStart, i - nPosStart);
						runNode.Conception = MakeNodeConception(currentType, runNode);
						runNode.Conception.Text = runNode.Value;
						nodes.Add(runNode);
					}
					// The search for ']' begins two past '[', so the bracketed text has at least
					// one character; input x[y]z yields nodes x, [y] and z, with y naming the
					// bracket node's conception.
					int nEnd = i + 2;
					for (; nEnd < symbols.Length; nEnd++) {
						if (symbols[nEnd] == ']') {
							SemanticNode node = new SemanticNode();
							node.Value = symbols.Substring(i, nEnd - i + 1);
							string strText = node.Value.Substring(1, node.Value.Length - 2);
							node.Conception = new Conception(strText);
							node.Conception.Text = strText;
							KnowledgeBase.Reference.KnowledgeSet.MakeConceptionHierarchy(node.Conception);
							nodes.Add(node);
							nPosStart = nEnd + 1;
							currentType = SliceType.None;

							break;
						}
					}
					// Reaching the end without ']' throws; a ']' as the last character ends the
					// scan with nPosStart past the end, so no trailing node is added.
					if (nEnd >= symbols.Length) {
						throw new Exception("'['没有对应的']'");
					}
					else if(nEnd == symbols.Length-1) {
						break;
					}
					// Scanning continues at the character after ']', which starts a new run; the
					// type of that character is read on the next pass.
					i = nEnd;
					continue;

				}
				SliceType typeNew = Semantics.Base.Utility.GetCharType(symbols[i]);
				if (currentType == SliceType.None)
					currentType = typeNew;
				else if (typeNew != currentType) {
					// A change of character type closes the current run at i.
					SemanticNode node = new SemanticNode();
					node.Value = symbols.Substring(nPosStart, i - nPosStart);
					node.Conception = MakeNodeConception(currentType, node);
					node.Conception.Text = node.Value;
					nodes.Add(node);
					nPosStart = i;
					currentType = typeNew;
				}
			}

			// Flushes the final run; an empty input yields an empty collection.
			if (nPosStart < symbols.Length) {
				SemanticNode lastNode = new SemanticNode();
				lastNode.Value = symbols.Substring(nPosStart, symbols.Length - nPosStart);
				lastNode.Conception = MakeNodeConception(currentType, lastNode);
				lastNode.Conception.Text = lastNode.Value;
				nodes.Add(lastNode);
			}

			return nodes;
		}

		/// <summary>
		/// 根据文本创建概念。
		/// </summary>
		/// <param name="currentType">宿主节点的类型。</param>
		/// <param name="node">宿主节点，创建的概念将直接赋给此节点。</param>
		Conception MakeNodeConception(SliceType currentType, SemanticNode node) {
			// All digit runs share [数字] and all Chinese runs share [中文数字], so their actual text
			// survives only in Value and in the Text the caller sets afterwards; Latin and
			// alphanumeric runs get a lower-cased conception under [单词].
			switch (currentType) {
				case SliceType.Digit: // 数字
					return new Conception("[数字]");
				case SliceType.Latin: // 拉丁文
				case SliceType.Alphanumeric:
					Conception conc = new Conception(node.Value.ToLower());
					conc.Text = node.Value;
					conc.Parent = new Conception("[单词]");
					return conc;
				case SliceType.Chinese: // 中文
					return new Conception("[中文数字]");
				case SliceType.Unknown: // 不能识别的字符
					return new Conception(node.Value);
				case SliceType.Other: 
					// An Other run is named only by its first character after MappingFullAangle,
					// so a longer run still gets a one-character conception.
					string strFullAngel = new string(Utility.MappingFullAangle(node.Value[0]), 1);
					return new Conception(strFullAngel);
				default:
					throw new Exception("Unexpected slice type" + currentType);
			}
		}
	}
}
