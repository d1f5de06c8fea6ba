/*
 * Parses a word block bottom-up into a CCTree chart, whose cell (i, j) collects the typed elements
 * derived for words i to j. Leaf cells hold each word plus its unary derivations, and two-word
 * cells come from pairing neighbours. Longer spans are then filled column by column from
 * segmentations whose parts are shorter, already filled cells. CalculateTree matches each
 * candidate child list by its space-joined types against rule right sides, giving one parent per
 * rule with probability equal to the children's product times the rule's. The CCTree field is the
 * shared chart, so FENSALIXParse must set it before any segment-based combination reads it.
 */
using System;
using System.Collections;
using Telvenex.Mind;
using Semantics.Rule;
using Semantics.Base;

namespace Pyramid.FENSALIX
{
	internal class FENSALIXProcessor
	{
		private const bool bEnableRuleRoleInversion = true; //是否允许右部规则调位

		/// <param name="elements">词序</param>
		public Position CombineAndCategorizeBlock(Element[] elements)
		{
			if(elements.Length >= 18) throw new Exception("句块词数太多");
			int len = elements.Length;

			ArrayList positions = new ArrayList();
			for ( int index = 0; index < len; index ++)
			{
				//初始化位置
				Position position = new Position();
				position.Add(elements[index]);

				//寻找字词变换
				System.Collections.ArrayList array = FindTransitTypes(0, elements[index]);
				// Each leaf cell starts with the word itself, followed by the types it can be
				// rewritten to through single-child rules.
				position.Elements.AddRange(array);

				positions.Add(position);
			}
			return FENSALIXParse((Position[])positions.ToArray(typeof(Position)));
		}

		/// <summary>
		/// Set by FENSALIXParse and read by the segment overload of CombineAndCategorize; only
		/// cells with row &lt;= column exist.
		/// </summary>
		public CCTree CCTree; //己方仅使用上三角矩阵

		public Position FENSALIXParse(Position[] positions)
		{
			CCTree = new CCTree(positions); //初始化CCTTree第二层词
			int dimension = positions.Length;
			//建立矩阵层次
			for ( int row = 0; row < dimension - 1; row ++)  //徐建左右节点集合，转换并选类
			{
				//建立二元树
				Position position = CCTree[row , row + 1];
				// Two-word cells are filled first because every longer span is later assembled
				// from chart cells of shorter spans.
				CombineAndCategorize(position,CCTree[row, row], CCTree[row + 1, row + 1]);
			}

			//树深度从2到层求并差分类转换
			for ( int treedepth = 2; treedepth < dimension; treedepth ++)
			{
				// Rows run downward from treedepth-2 to 0, so within a column shorter spans come
				// first; e.g. (1,3) is filled before (0,3), which may then use it as a part.
				for ( int index = treedepth - 2; index >= 0 ; index -- )
				{
					System.Collections.ArrayList[] SegPatterns = Segmentor.SegmentElement(index, treedepth, RuleManager.MaxRightNodes);
					CombineAndCategorize(CCTree[index, treedepth], SegPatterns);
				}
			}
			// The cell spanning the whole block holds the candidates that cover every word.
			return CCTree[0, dimension - 1];
		}

		/// <param name="position">新节点上的位置，此处为传地址</param>
		/// <param name="SegPatterns">新节点上所有的分割方式</param>
		private void CombineAndCategorize(Position position, System.Collections.ArrayList[] SegPatterns)
		{
			// Patterns that yield null are skipped, and the results of all patterns accumulate in
			// the same cell, so one type can appear once per segmentation that produces it.
			for ( int index = 0; index < SegPatterns.Length; index ++)
			{
				System.Collections.ArrayList pattern = SegPatterns[index];
				Element[] elements = CombineAndCategorize(pattern);
				if(elements != null)
					position.Elements.AddRange(elements);
			}
		}

		private void CombineAndCategorize(Position parentPosition, Position left, Position right)
		{
			//将左右位置链做笛卡尔积，依次合成并分类
			ArrayList resultelement = new System.Collections.ArrayList(); //存放最后一级的分类词

			// Forms every (left, right) pair, e.g. 2 left and 3 right candidates give 6 two-child
			// trees; pairs that match no rule add nothing.
			for ( int leftindex = 0; leftindex < left.Elements.Count; leftindex ++)
			{
				Element leftelement = (Element)left.Elements[leftindex];
				for ( int rightindex = 0; rightindex < right.Elements.Count; rightindex ++)
				{
					Element newelement = new Element();
					newelement.Children.Add(leftelement);
					newelement.Children.Add(right.Elements[rightindex]);

					//计算左右节点树可能概率
					Position position = CalculateTree(newelement);
					if(position != null)
						parentPosition.AddRange(position.Elements);
				}
			}
		}

		private Element[] CombineAndCategorize(ArrayList segpattern)
		{
			ArrayList positions = new ArrayList();
			// A single segment makes its words direct children, so it needs one leaf cell per word
			// and is dropped when the word count exceeds MaxRightNodes.
			if(segpattern.Count == 1)
			{
				Seg seg = (Seg)segpattern[0];
				//是否超过词数
				if(seg.End - seg.Begin + 1 > RuleManager.MaxRightNodes) //大于最大右侧节点数
					return null;

				for ( int index = seg.Begin; index <= seg.End; index ++)
				{
					positions.Add(this.CCTree[index, index]);
				}
			}
			else
			{
				// Otherwise each segment becomes one child, taken from the chart cell for its
				// span, which the fill order has already computed.
				for ( int index = 0; index < segpattern.Count; index ++)
				{
					Seg seg = (Seg)segpattern[index];
					positions.Add(this.CCTree[seg.Begin, seg.End]);
				}
			}
			return CombineAndCategorize((Position[]) positions.ToArray(typeof(Position)));
		}
        
		private Element[] CombineAndCategorize(Position[] positions)
		{
			if(positions.Length > RuleManager.MaxRightNodes)
				throw new Exception("节点数目" + positions.Length + "超过最多右侧节点数MaxRightNodes" + RuleManager.MaxRightNodes);
			ArrayList result = new System.Collections.ArrayList();

			Position tempPosition;
			//左侧结构
			tempPosition = positions[0];
			// Seeds the partial trees from the first part, keeping only the types that some rule
			// uses in role 0, that is, first on the right side.
			for (int index = 0; index < tempPosition.Elements.Count; index ++)
			{
				Element tempElement = (Element)tempPosition.Elements[index];
				NodeType nodeType = Reference.RuleManager.GetNodeType(tempElement.Type);
				if(nodeType.RulesNumberOfRole[0] == 0) continue; //no rule for left role. 

				Element element = new Element();
				element.Children.Add(tempElement);
				result.Add(element);
			}

			//右侧结构
			for ( int i = 1; i < positions.Length; i ++)
			{
				Position nextPosition = positions[i];
				// Part i is appended in role i, so after the loop every partial tree has one child
				// per part.
				result = Combine(i, result, nextPosition);
			}

			Position resultposition = new Position();
			// Each complete child list that matches a rule adds its parents and their unary
			// derivations.
			for ( int index = result.Count - 1; index >= 0; index --)
			{
				Position position = CalculateTree((Element)result[index]);
				if(position != null)
					resultposition.AddRange(position.Elements);
			}
			return (Element[])resultposition.Elements.ToArray(typeof(Element));
		}

		private ArrayList Combine(int role, ArrayList previousresutlElements, Position position)
		{
			ArrayList rslt = new ArrayList();
			// Extends every partial tree with every element of this part whose type has rules for
			// this role; e.g. 3 partials and 2 accepted elements give 6, while 0 accepted empties
			// the list for all later parts.
			for ( int index = 0; index < previousresutlElements.Count; index ++)
			{
				for ( int index2 = 0; index2 < position.Elements.Count; index2 ++)
				{
					Element element = (Element)position.Elements[index2];
					NodeType nodeType = Reference.RuleManager.GetNodeType(element.Type);
					if(nodeType.RulesNumberOfRole[role] == 0) continue; //no rule for this role.

					// The child goes onto a Copy of the partial because the same partial is
					// extended once per accepted element.
					Element newelement = ((Element)previousresutlElements[index]).Copy();
					newelement.Children.Add(element);
					rslt.Add(newelement);
				}
			}
			return rslt;
		}
		
		/// <summary>
		/// 将词素组合，并进行转换。
		/// </summary>
		/// <param name="root"></param>
		private Position CalculateTree(Element root)
		{
			Position position = new Position();
			//检查左部是否可能
			if(((Element)root.Children[0]).Possibility == 0) return null;
			//根据词素类型组合类型字符串（规则右部）
			string rightTypeString = ((Element)root.Children[0]).Type;
			for ( int index = 1; index < root.Children.Count; index ++)
			{
				//检查右部是否可能
				if(((Element)root.Children[index]).Possibility == 0) return null;
				rightTypeString += " " + ((Element)root.Children[index]).Type;
			}

			RightToLeft rl = Reference.RuleManager.FindRuleByRight(rightTypeString);
			if(rl == null)
				return null; //没有规则
			// Children 0.5 and 0.4 give 0.2, and a rule with probability 0.5 then gives the parent
			// 0.1.
			double dpossibility = ((Element)root.Children[0]).Possibility;
			for ( int index = 1; index < root.Children.Count; index ++)
			{
				dpossibility = dpossibility *((Element)root.Children[index]).Possibility;
			}

			for ( int index = 0; index < rl.Rules.Count; index ++)
			{
				SemanticRule rule = (SemanticRule)rl.Rules[index];

				Element e = root.Copy();

				e.Type = rule.Left;
				e.Possibility = dpossibility * rule.Possibility;
				e.Rule = rule;

				// Unary derivations of the parent are appended only when Position.Add returns 1.
				if(position.Add(e) == 1)
				{
					//查询所有的转换构架
					System.Collections.ArrayList transitArray = FindTransitTypes(0, e);

					position.AddRange(transitArray);
				}
			}
			return position;
		}

		private static System.Collections.ArrayList FindTransitTypes(int deepth, Element baseelement)
		{
			System.Collections.ArrayList rslt = new System.Collections.ArrayList();
			// Recursion through chains of single-child rules stops with an exception past depth
			// 10.
			if(deepth > 10)
				throw new Exception("Too deep when iterate call FindTransitTypes!");
			RightToLeft rl = Reference.RuleManager.FindRuleByRight(baseelement.Type);
			if(rl == null) return rslt;
			for ( int index = 0; index < rl.Rules.Count; index ++)
			{
				SemanticRule rule = (SemanticRule)rl.Rules[index];
				double dpossilibility = baseelement.Possibility * rule.Possibility;
				// A derivation is skipped only when the list already holds its type with strictly
				// higher probability; an equal or lower entry does not block it.
				int index2 = 0; //检验同类词是否已存在，以防多层转换规则冲突
				for ( ; index2 < rslt.Count; index2++)
				{
					Element newbaseelement = (Element)rslt[index2];
					if(newbaseelement.Type == rule.Left && newbaseelement.Possibility > dpossilibility)
					{
						break;
					}
				}
				
				if(index2 < rslt.Count)
				{
					//Same type finded. when less possibility transit,find next possibility
					continue;
				}
				{
					//check whether there are cycle transitions.
					VerifyCycleTransiation(baseelement, rule);

					Element newbaseelement = new Element();
					newbaseelement.Type = rule.Left;
					newbaseelement.Possibility = dpossilibility;
					newbaseelement.Rule = rule;
					newbaseelement.Children.Add(baseelement);
					rslt.Add(newbaseelement);

					// Deeper derivations are merged by type: a more probable one removes the old
					// entry and is appended at the end, a less or equally probable one is dropped,
					// and a new type is appended.
					System.Collections.ArrayList transitArray = FindTransitTypes(deepth + 1, newbaseelement);

					for ( int index3 = 0; index3 < transitArray.Count; index3 ++)
					{
						Element element = (Element)transitArray[index3];
						int indexrslt = 0;
						for ( ; indexrslt < rslt.Count; indexrslt++)
						{
							Element element2 = (Element)rslt[indexrslt];
							if(element2.Type == element.Type)
							{
								//Same type finded. if more possibility, use it and delete the old one
								if(element2.Possibility < element.Possibility)
								{
									rslt.RemoveAt(indexrslt);
									rslt.Add(element);
									break;
								}
								break;
							}
						}
						if(indexrslt == rslt.Count) // not finded
							rslt.Add(element);
					}
				}
			}
			return rslt;
		}

		/// <summary>
		/// Adds the unary derivations of the elements in position and throws when a derived type is
		/// already in its HashTable; new elements are appended after the scan, so they are not
		/// expanded again.
		/// </summary>
		public static void FindTransitionTypes(Position position)
		{
			System.Collections.ArrayList Rslt = new System.Collections.ArrayList(); //存放最后一级的分类词

			for ( int index = 0; index < position.Elements.Count; index ++)
			{
				Element element = (Element)position.Elements[index];
				System.Collections.ArrayList transitArray = FindTransitTypes(0, element);
				for ( int index2 = 0; index2 < transitArray.Count; index2 ++)
				{
					Element element2 = (Element)transitArray[index2];
					if(position.HashTable[element2.Type] == null)
						Rslt.Add(element2);
					else
						throw new Exception("To handle furtherly");
				}
			}
			position.Elements.AddRange(Rslt);
		}

		private static void VerifyCycleTransiation(Element baseelement, SemanticRule rule)
		{
			// Walks down from baseelement while each element has exactly one child; the first
			// element with zero or several children ends the walk without being checked.
			for ( Element e = baseelement; e.Children.Count == 1; e = (Element)e.Children[0])
			{
				if(e.Type == rule.Left)
				{
					throw new CyclicTransitionException("Cyclic Transition: Rule'" + rule + "'/Type:" + baseelement.Type);
				}
			}
		}

		public class  CyclicTransitionException : Exception
		{
			public CyclicTransitionException(string message):base(message)
			{
			}
		}
	}
}
