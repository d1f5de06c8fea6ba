/*
 * Builds every typed grouping of a block of fewer than 18 elements in a chart and returns the
 * candidates covering the whole block. Chart cell CCTree[begin,end] holds the candidate elements
 * for that span: single cells start with an element plus the types it reaches through one-part
 * rules, two-wide cells pair every left candidate with every right one, and wider cells combine up
 * to four parts chosen by Segmentor. CalculateTree scores each grouping by looking up rules by
 * their space-joined right side and multiplying possibilities, then adds further one-part
 * transitions through FindTransitTypes. The helpers read the CCTree field, which each parse
 * replaces.
 */
using System;
using Semantics.Base;
using Semantics.Data;
using Semantics.Rule;
using System.Collections;
using System.Diagnostics;
using Debug = System.Diagnostics.Debug;
namespace Semantics.FENSALIX
{
	internal class FENSALIXProcessor
	{
		/// <summary>
		/// 此CCCProcessor是否使用右侧角色的规则进行逆变换
		/// </summary>
		private const bool bEnableRuleRoleInversion = true;
		public CCTree CCTree=null;

		public FENSALIXProcessor()
		{
		}

		/// <summary>
		/// 为给定的元素序列分组
		/// </summary>
		/// <param name="elements">元素序列，要求长度小于18</param>
		/// <returns></returns>
		public Position CombineAndCategorizeBlock(Element[] elements)
		{
			if(elements.Length>=18) throw new Exception("句块词数太多");
			int elementscount=elements.Length;
			ArrayList innerpositions=new ArrayList();
			for(int pos=0;pos<elementscount;pos++)
			{
				Position curposition=new Position();//离散元素扩展而来
				curposition.Add(elements[pos]);
				// The expansions go into the same cell as the element, so a single element can
				// already stand for several types.
				ArrayList transitiontypes=FindTransitTypes(0,elements[pos]);//标志离散元素的扩展的可能性
				curposition.Elements.AddRange(transitiontypes);
				innerpositions.Add(curposition);
			}
			return FENSALIXParse((Position[])innerpositions.ToArray(typeof(Position)));
		}

		/// <summary>
		/// 句块分组
		/// </summary>
		/// <param name="positions">组成句块的连续范</param>
		/// <returns></returns>
		public Position FENSALIXParse(Position[] positions)
		{
			CCTree=new CCTree(positions);
			int elementscount=positions.Length;
			for(int i=0;i<elementscount-1;i++)
			{
				Position position=CCTree[i,i+1];
				CombineAndCategorize(position,CCTree[i,i],CCTree[i+1,i+1]);
			}
			// Wider spans are filled with end rising and begin falling, so every shorter span
			// inside [begin,end], whether it ends earlier or starts later at the same end, is
			// complete before this span is split into parts.
			for(int end=2;end<elementscount;end++)
			{
				for(int begin=end-2;begin>=0;begin--)
				{
					ArrayList[] segpatterns=Segmentor.SegmentElement(begin,end,4);
					CombineAndCategorize(CCTree[begin,end],segpatterns);
				}
			}
			// With one element the result is simply its single cell.
			return CCTree[0,elementscount-1];
		}

		/// <summary>
		/// 把包含左右子元素的位置分组
		/// </summary>
		/// <param name="SegPatterns">元素分割形态</param>
		/// <param name="position">使用位置的边界</param>
		private void CombineAndCategorize(Position position,ArrayList[] SegPatterns)
		{
			for(int segpatternpos=0;segpatternpos<SegPatterns.Length;segpatternpos++)
			{
				ArrayList curSegPattern=(ArrayList)SegPatterns[segpatternpos];
				// A pattern yielding null, such as a single part longer than four elements, adds
				// nothing.
				Element[] roots=CombineAndCategorize(curSegPattern);
				if(roots!=null) position.Elements.AddRange(roots);
			}
		}

		/// <summary>
		/// 把包含左右子元素的位置分组
		/// </summary>
		/// <param name="parentPosition">使用位置的边界</param>
		/// <param name="left">左子节点所占范围</param>
		/// <param name="right">右子节点所占范围</param>
		private void CombineAndCategorize(Position parentPosition,Position left, Position right)
		{
			ArrayList conbinedelements=new ArrayList();
			for(int index=0;index<left.Elements.Count;index++)
			{
				Element element=(Element)left.Elements[index];
				for(int roleindex=0;roleindex<right.Elements.Count;roleindex++)
				{
					Element curelement=new Element();
					curelement.Children.Add(element);
					curelement.Children.Add(right.Elements[roleindex]);
					// Each left/right pair becomes a two-child element that is kept in the parent
					// only if a rule's right side matches both types; e.g. two left and three
					// right candidates give six trials.
					Position innerPosition=CalculateTree(curelement);
					if(innerPosition!=null) parentPosition.AddRange(innerPosition.Elements);
				}
			}
		}

		/// <summary>
		/// 把指定的相邻元素(segpattern描述的序列)分组
		/// </summary>
		/// <param name="segpattern"></param>
		/// <returns></returns>
		private Element[] CombineAndCategorize(ArrayList segpattern)
		{
			ArrayList elements=new ArrayList();
			//为每一个切割区段找出所有可能的元素组合
			if(segpattern.Count==1)
			{
				Seg s=(Seg)segpattern[0];
				// A single part covering the whole span is split into its single-element cells
				// instead, which is allowed only for spans of at most four elements.
				if(s.End-s.Begin+1>4) return null;
				for(int i=s.Begin;i<=s.End;i++)
				{
					elements.Add(CCTree[i,i]);
				}
			}
			else
			{
				for(int i=0;i<segpattern.Count;i++)
				{
					Seg s=(Seg)segpattern[i];
					// With two or more parts, each part contributes its already filled span cell.
					elements.Add(CCTree[s.Begin,s.End]);
				}
			}
			return CombineAndCategorize((Position[])elements.ToArray(typeof(Position)));
		}
	
		/// <summary>
		/// 把指定的相邻元素(数组)分组
		/// </summary>
		/// <param name="positions">相邻元素</param>
		private Element[] CombineAndCategorize(Position[] positions)
		{
			#region 检查合法性
			if(positions.Length>4)
			{
				throw new Exception("节点数目"+positions.Length+"超过最多右侧节点数MaxRightNodes"+4);
			}
			#endregion

			ArrayList resultElements=new ArrayList();
			//based on the first element in 'positions'
			Position firstposition=positions[0];
			for(int elementindex=0;elementindex<firstposition.Elements.Count; elementindex++)
			{
				Element element=(Element)firstposition.Elements[elementindex];
				bool bDefeated=false;
				NodeType thenodetype=Reference.RuleManager.GetNodeType(element.Type);
				// Elements whose type plays no role at position 0 of any rule are dropped before
				// combining.
				if(thenodetype.RulesNumberOfRole[0]==0)
				{
					continue;
				}
				Element newelement=new Element();
				newelement.Children.Add(element);
				resultElements.Add(newelement);
			}

			// Each later position multiplies the candidate list by those of its elements that can
			// fill that role index, so the list can grow as the product of the position sizes.
			for(int position=1;position<positions.Length;position++)
			{
				Position curposition=positions[position];
				resultElements=Combine(position,resultElements,curposition);
			}

			Position result=new Position();
			// Candidates are scored from last to first, and any that match no rule drop out here.
			for(int i=resultElements.Count-1;i>=0;i--)
			{
				Position position=CalculateTree((Element)resultElements[i]);
				if(position!=null) result.AddRange(position.Elements);
			}
			return (Element[])result.Elements.ToArray(typeof(Element));
		}

		/// <summary>
		/// 当设置元素为结果树的最右侧元素时，尝试使用previousresutlElements中的子树与当前结果树组合
		/// </summary>
		/// <param name="role">当前元素在规则右侧的角色位置</param>
		/// <param name="previousresutlElements"></param>
		/// <param name="position"></param>
		/// <returns></returns>
		private ArrayList Combine(int role, ArrayList previousresutlElements, Position position)
		{
			//合并
			try
			{
				ArrayList result=new ArrayList();
				for(int i=0;i<previousresutlElements.Count;i++)
				{
					for(int elementsindex=0;elementsindex<position.Elements.Count; elementsindex++)
					{
						Element curelement=(Element)position.Elements[elementsindex];
						bool bDefeated=false;

						NodeType thenodetype=Reference.RuleManager.GetNodeType(curelement.Type);
						// A role count of zero means no rule accepts this type at this right-side
						// position, so it cannot extend any prefix.
						if(thenodetype.RulesNumberOfRole[role]==0)
						{
							continue;
						}

						Element newelement=((Element)previousresutlElements[i]).Copy();
						newelement.Children.Add(curelement);
						result.Add(newelement);
					}
				}
				return result;
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		private Position CalculateTree(Element root)
		{
			Position result=new Position();
			// A zero possibility in any child rules out the whole grouping before any rule lookup.
			if(((Element)root.Children[0]).Possibility==0)
			{
				return null;
			}
			string rule=((Element)root.Children[0]).Type;
			for(int i=1;i<root.Children.Count;i++)
			{
				if(((Element)root.Children[i]).Possibility==0)
				{
					return null;
				}
				// The lookup key is the child types joined by single spaces, e.g. "A B" for two
				// children.
				rule=rule+" "+((Element)root.Children[i]).Type;
			}
			RightToLeft transitin=Reference.RuleManager.FindRuleByRight(rule);
			if(transitin==null)
			{
				return null;
			}
			double currentpossibility=((Element)root.Children[0]).Possibility;
			for(int i=1;i<root.Children.Count;i++)
			{
				// The score is the product of all child possibilities, later multiplied by the
				// rule's own possibility; e.g. children 0.5 and 0.8 under a 0.9 rule give 0.36.
				currentpossibility=currentpossibility*((Element)root.Children[i]).Possibility;
			}
		
			for(int i=0;i<transitin.Rules.Count ;i++)
			{
				SemanticRule semanticrule=(SemanticRule)transitin.Rules[i];
				Element newelement=root.Copy();
				newelement.Type=semanticrule.Left;
				newelement.Possibility=currentpossibility*semanticrule.Possibility;
				newelement.Rule=semanticrule;
				// One-part transitions are added only when Position.Add returns 1 for the new
				// element.
				if(result.Add(newelement)==1)
				{
					ArrayList transittypes=FindTransitTypes(0,newelement);
					result.AddRange(transittypes);
				}
			}
			return result;
		}


		/// <summary>
		/// 求出由指定节点可以转移出的节点
		/// 
		/// 当前元素--[规则内转化] 适用的规则--[规则间转移]相同类型的代数元素
		/// </summary>
		/// <param name="deepth"></param>
		/// <param name="baseelement"></param>
		/// <returns></returns>
		private static ArrayList FindTransitTypes(int deepth,Element baseelement)
		{
			ArrayList result=new ArrayList();
			// Depth is capped at 10 nested transitions as a guard against runaway recursion.
			if(deepth>10)
			{
				throw new Exception("Too deep when iterate call FindTransitTypes!");
			}
			// Only rules whose whole right side is this one type count as transitions.
			RightToLeft transitin=Reference.RuleManager.FindRuleByRight(baseelement.Type);
			if(transitin==null)
			{
				return result;
			}
			for(int i=0;i<transitin.Rules.Count;i++)
			{
				SemanticRule semanticrule=(SemanticRule)transitin.Rules[i];
				double currentpossibility=baseelement.Possibility*semanticrule.Possibility;
				//检查是否己有相同类型，同时可能性要大的的数据
				int j;
				for(j=0;j<result.Count;j++)
				{
					Element existnode=(Element)result[j];
					// A rule is skipped when the result already holds an element of its left type
					// with a strictly higher possibility.
					if(existnode.Type==semanticrule.Left && existnode.Possibility>currentpossibility)
					{
						break;
					}
				}
				if(j<result.Count)
				{
					continue;
				}
				VerifyCycleTransiation(baseelement,semanticrule);//检查是否产生死循环(注：虽不是很严格，但可以满足当前算法所需的条件)
				Element element=new Element();
				element.Type=semanticrule.Left;
				element.Possibility=currentpossibility;
				element.Rule=semanticrule;
				element.Children.Add(baseelement);
			
				result.Add(element);
				// 重新用新的节点再检测下位阶节点
				ArrayList childtransittypes=FindTransitTypes(deepth+1,element);
				for(int k=0;k<childtransittypes.Count;k++)
				{
					Element childelement=(Element)childtransittypes[k];
					//检查是否已有同类型，且可能性大于当前可能性的类型，若有则用可能性大的类型替换
					int l;
					for(l=0;l<result.Count ;l++)
					{
						Element newelement=(Element)result[l];
						if(newelement.Type==childelement.Type)
						{
							// On a type clash the higher possibility wins; a replaced element
							// moves to the end of the list, and a tie keeps the existing one.
							if(newelement.Possibility<childelement.Possibility)
							{
								result.RemoveAt(l);
								result.Add(childelement);
								break;
							}
							break;
						}
					}
					// Only reached when the loop ran to the end without a break, that is when no
					// element of that type is there yet.
					if(l==result.Count)
					{
						result.Add(childelement);
					}
				}
			}
			return result;
		}

		public static void FindTransitionTypes(Position position)
		{
			ArrayList resultelements=new ArrayList();
			//离散节点
			for(int i=0;i<position.Elements.Count;i++)
			{
				Element element=(Element)position.Elements[i];
				ArrayList transitiontypes=FindTransitTypes(0,element);
				for(int elementindex=0;elementindex<transitiontypes.Count;elementindex++)
				{
					Element newelement=(Element)transitiontypes[elementindex];
					// Only types not yet in the position's table are added; a repeated type
					// throws.
					if(position.HashTable[newelement.Type]==null)
						resultelements.Add(newelement);
					else
						throw new Exception("To handle furtherly");
				}
			}
			position.Elements.AddRange(resultelements);
		}

		private static void VerifyCycleTransiation(Element baseelement,SemanticRule rule)
		{
			// Follows the chain of one-child elements from the base itself downwards and stops at
			// the first element with zero or several children, so only pure transition chains are
			// checked.
			for(Element child=baseelement;child.Children.Count==1;child=(Element)child.Children[0])
			{
				if(child.Type==rule.Left)
				{
					throw new CyclicTransitionException("Cyclic Transition: Rule'"+rule+"'/Type:"+baseelement.Type);
				}
			}
		}

		public class CyclicTransitionException: Exception
		{
			public CyclicTransitionException(string message):base(message)
			{
			}
		}
	}
}
