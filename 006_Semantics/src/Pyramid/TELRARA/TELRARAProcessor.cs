/*
 * Fills a triangular chart of SemanticPositions bottom-up, in the manner of chart parsing: the
 * diagonal cells [i,i] are the inputs, and cell [i,j] gathers the nodes built over elements i to
 * j. Adjacent pairs are combined node by node through Combinator.MakeSemanticNodes2, while longer
 * spans are built from the segmentations Segmentor gives and passed to
 * Combinator.CombineAndCategorize. New nodes are added to their cell with a Confidence count for
 * repeats, and competing nodes are marked through DefeatedBy, which DefeatNode spreads to every
 * ancestor. The TELRARATree field holds the chart of the current run and is read by the
 * segment-based combine steps, so TELRARAAnalyze must set it before them.
 */
using Telvenex.Mind;
using Telvenex.Mind.Pattern;
using Semantics.Rule;
using System;
using System.Collections;
using Semantics.Base;
using SemanticNode = Telvenex.Mind.SemanticNode;
using SemanticNodeCollection = Telvenex.Mind.SemanticNodeCollection;

namespace Pyramid.TELRARA
{
	internal class TELRARAProcessor : ProcessorBase
	{
		/// <summary>
		/// Carries the slot, conception and attribute involved when a slot turns out to be filled
		/// already; MakeSemanticNode2 catches it and moves on to the next rule.
		/// </summary>
		public class SlotFilledException : Exception
		{
			public SemanticRule.Slot Slot;
			public Conception Conception;
			public ConceptionAttribute Attribute;
			public SlotFilledException(SemanticRule.Slot slot,Conception conception,ConceptionAttribute attribute)
			{
				Slot =slot;
				Conception = conception;
				Attribute = attribute;
			}
		}
		public TELRARATree TELRARATree;
		private Combinator Combinator;
		public bool bEnableRuleRoleInversion;
		/// <summary>
		/// Largest chart dimension the tree overload of TELRARAAnalyze accepts; a larger tree is
		/// rejected before any cell is touched.
		/// </summary>
		private const int _MAX_HCCCTREE_DIMENSION = 20;
		public int Level;
		public SemanticPatternSet PatternSet ;
		/// <summary>
		/// Each constructor sets only one of PatternSet and Level, and the other keeps its default.
		/// </summary>
		public TELRARAProcessor(SemanticPatternSet patternset)
		{
			PatternSet = patternset;
			Combinator = new Combinator();
		}
		public TELRARAProcessor(int level)
		{
			Level =level;
			Combinator = new Combinator();
		}
		
		#region TELRARAAnalyze

		/// <summary>
		/// Returns the top cell [0,n-1] for n input positions. Cells are filled in an order that
		/// has every sub-span ready: first all pairs, then for each end l from 2 upward, the starts
		/// from l-2 down to 0. For n = 4 the order is [0,1], [1,2], [2,3], [0,2], [1,3], [0,3], so
		/// [0,3] is built after [0,2], [1,3] and every smaller cell. With one position the loops do
		/// nothing and [0,0] is returned.
		/// </summary>
		public SemanticPosition TELRARAAnalyze(SemanticPosition[] positions)
		{
			TELRARATree = new TELRARATree(positions);
			int dimension = positions.Length;
			for(int i=0;i<dimension-1;i++)
			{
				SemanticPosition position = TELRARATree[i,i+1];
				CombineAndCategorize(position,TELRARATree[i,i],TELRARATree[i+1,i+1]);
			}

			for(int l=2;l<dimension;l++)
			{
				ArrayList[] segpatterns;
				for(int i=l-2;i>=0;i--)
				{
					segpatterns = Segmentor.SegmentElement(i,l,4);
					CombineAndCategorize(TELRARATree[i,l],segpatterns);
				}
			}
			return TELRARATree[0,dimension-1];
		}

		/// <summary>
		/// Uses the same fill order on a tree built by the caller, but skips any cell that already
		/// has nodes, so results already present are kept rather than rebuilt.
		/// </summary>
		public void TELRARAAnalyze(TELRARATree tree)
		{
			if(tree.Dimension>_MAX_HCCCTREE_DIMENSION)throw new ArgumentOutOfRangeException("TELRARATree dimension too big!");
			TELRARATree = tree;
			int dimension = tree.Dimension;
			for(int i=0;i<dimension-1;i++)
			{
				SemanticPosition position = TELRARATree[i,i+1];
				if(position.SemanticNodes.Count>0)
				{
				}
				else
					CombineAndCategorize(position,TELRARATree[i,i],TELRARATree[i+1,i+1]);
			}

			for(int l=2;l<dimension;l++)
			{
				ArrayList[] segpatterns;
				for(int i=l-2;i>=0;i--)
				{
					SemanticPosition position = TELRARATree[i,l];
					if(position.SemanticNodes.Count>0)
					{
						continue;
					}
					segpatterns = Segmentor.SegmentElement(i,l,4);
					CombineAndCategorize(TELRARATree[i,l],segpatterns);
				}
			}
		}

		#endregion

		#region CombineAndCategorize
		/// <summary>
		/// Rebuilds one cell from the segmentations of its own row-to-column span; TELRARATree must
		/// already be set, because the segments are read from its cells.
		/// </summary>
		public void CombineAndCategorize(SemanticPosition position)
		{

			ArrayList[] segpatterns = Segmentor.SegmentElement(position.Row,position.Column,4);
			CombineAndCategorize(position,segpatterns);
		}
		/// <summary>
		/// A valid node equal to a valid node already in the cell adds one to that node's
		/// Confidence and points EquivalentTo at it; otherwise its own Confidence starts at 1. The
		/// node is added either way, so equal nodes all stay in the cell. Nodes added earlier in
		/// the same batch also count: two equal new nodes leave the first at Confidence 2.
		/// </summary>
		private void CombineAndCategorize(SemanticPosition position,ArrayList[] SegPatterns)
		{
			for(int i=0;i<SegPatterns.Length;i++)
			{
				ArrayList segpattern = SegPatterns[i];
				SemanticNode[] nodes = CombineAndCategorize(position,segpattern);
				if(nodes!=null)
				{
					for(int j=0;j<nodes.Length;j++)
					{
						SemanticNode node =nodes[j];
						//替换原有的相同的节点，并且将节点的确定度加1.
						if(node.IsValidNode())
						{
							bool found = false;
							foreach(SemanticNode oldnode in position.SemanticNodes)
							{
								if(oldnode.IsValidNode() && 
									node.IsValidNode()&&
									oldnode.IsEqual(node))
								{
									oldnode.Confidence++;
									node.EquivalentTo = oldnode;
									found = true;
									break;
								}
							}
							if(!found)
							{
								node.Confidence = 1;
							}					
						}
						node.Position = position;					
						position.SemanticNodes.Add(node);
					}
				}
			}
		}
		/// <summary>
		/// A single segment is split into its diagonal cells, so the combinator sees each element
		/// separately, and it yields null when longer than 4 elements (Begin 2 to End 6 gives 5).
		/// With several segments, each segment's cell [Begin,End] is one operand, which is why
		/// those cells must be filled first.
		/// </summary>
		private SemanticNode[] CombineAndCategorize(SemanticPosition parentPosition,ArrayList segpattern)
		{
			ArrayList combinebox = new ArrayList();
			Seg seg;
			if(segpattern.Count==1)
			{
				seg = ((Seg)segpattern[0]);
				if(seg.End-seg.Begin+1>4)return null;
				for(int i=seg.Begin;i<=seg.End;i++)
				{
					combinebox.Add(TELRARATree[i,i]);
				} 
			}
			else
			{
				for(int i=0;i<segpattern.Count;i++)
				{
					seg =  (Seg)segpattern[i];
					combinebox.Add(TELRARATree[seg.Begin,seg.End]);
				}
			}
			return Combinator.CombineAndCategorize(parentPosition,(SemanticPosition[])combinebox.ToArray(typeof(SemanticPosition)));
		}

		#endregion

		#region CombinationPatternMatch
		/// <summary>
		/// Only valid nodes of type Category or Chunk take part, and every left node is paired with
		/// every right node, so 2 and 3 such nodes give 6 calls to MakeSemanticNodes2. Each valid
		/// result is weighed against the nodes already in the parent cell before its batch is
		/// added, so results of one call are not weighed against each other.
		/// </summary>
		private void CombineAndCategorize(SemanticPosition parentPosition, SemanticPosition left,SemanticPosition right)
		{
			ArrayList DefinitelyNodes = new ArrayList();
			for(int l=0;l<left.SemanticNodes.Count;l++)
			{
				SemanticNode LeftNode = left.SemanticNodes[l];
				if(LeftNode.Type != SliceType.Category && LeftNode.Type != SliceType.Chunk) continue;
				if(!LeftNode.IsValidNode())continue;
				for(int r=0;r<right.SemanticNodes.Count;r++)
				{
					
					SemanticNode RightNode = right.SemanticNodes[r];
					if(RightNode.Type != SliceType.Category && RightNode.Type != SliceType.Chunk) continue;
					if(!RightNode.IsValidNode())continue;
					SemanticNodeCollection nodepair = new SemanticNodeCollection();
					nodepair.Add(LeftNode);
					nodepair.Add(RightNode);
						
						
					SemanticNodeCollection resultcollection = Combinator.MakeSemanticNodes2(nodepair);

					if(resultcollection!=null)
					{
						foreach(SemanticNode result in resultcollection)
						{
							result.Position = parentPosition;
							if(result.IsValidNode())
								PK(result,parentPosition.SemanticNodes);
						}
						parentPosition.SemanticNodes.AddRange(resultcollection);

					}
					
				}
			}

		}

		/// <summary>
		/// Joins the conception values with single spaces, so {"A","B"} gives "A B", and looks up
		/// the rules with that right side; no match gives null. Each rule's node is added to the
		/// result before PK(resultnode, rule) runs, so nodes that lose come back marked through
		/// DefeatedBy rather than left out.
		/// </summary>
		private SemanticNodeCollection MakeSemanticNode2(SemanticNodeCollection semanticNodes,Conception[] conceptions)
		{
			string concenstr = conceptions[0].Value;
			for(int i =1;i<conceptions.Length;i++)
			{
				concenstr= concenstr+" "+conceptions[i].Value;
			}
			RightToLeft rules =(RightToLeft)Reference.RuleManager.FindRuleByRight(concenstr);
			if(rules == null)return null;
			SemanticNodeCollection ResultNodes =new SemanticNodeCollection();
			foreach(SemanticRule rule in rules.Rules)
			{
				try
				{
					SemanticNode resultnode = MakeSemanticNode(rule,semanticNodes,conceptions);
					ResultNodes.Add(resultnode);
					{
						foreach(SemanticNode semanticnode in semanticNodes)
						{
							if(semanticnode.Priority == -1)continue;
							PK(semanticnode);
						}
					}
					if(!PK(resultnode,rule))
					{
						continue;
					}
				}
				catch(SlotFilledException ex)
				{
					//槽已经被填充过。
					String msg = ex.Message;
					continue;
				}

			}
			return ResultNodes;
		}

		//PK :(Priority of Knowledge) 知识取舍：相同的节点只保留一个概念层次比较低的节点。
		private void PK(SemanticNode leaf)
		{
			// Compares leaf with the other nodes in its cell that have parents. A higher Priority
			// marks the other node and its ancestors as defeated by leaf. A lower one marks leaf
			// defeated and stops the scan. Equal priorities leave both as they are.
			foreach(SemanticNode node in leaf.Position.SemanticNodes)
			{

				if(node == leaf) continue;
				if(node.Parents.Count==0)continue;//如果是“空节点”不需要进行比较。

				if(leaf.Priority>node.Priority) DefeatNode(node,leaf);
				else if(leaf.Priority<node.Priority)
				{
					DefeatNode(leaf,node);
					break;
				}
			}
		}	
		/// <summary>
		/// Weighs a new node against each valid node already in the cell, child by child at the
		/// same index. cmp is 1 when the new child's conception reports IsParent of the old one's
		/// value, and -1 when the reverse holds; the reverse is checked second, so it wins when
		/// both hold. DefeatFlag takes the first non-zero cmp, and a later cmp that differs returns
		/// from the method, so later nodes in the collection are not compared. Example: cmps 0, 1,
		/// 1 set only the old node's DefeatedBy, with no spread to its ancestors; 1, 0 returns.
		/// </summary>
		private void PK(SemanticNode newNode,SemanticNodeCollection resultcollection)
		{
			for(int r=0;r<resultcollection.Count;r++)
			{
				SemanticNode oldNode = resultcollection[r];
				if(!oldNode.IsValidNode())continue;
				int DefeatFlag =0;
				for(int i=0;i<newNode.Children.Count;i++)
				{
				
				
					int cmp = 0;
					if(newNode.Children[i].Conception.IsParent(oldNode.Children[i].Conception.Value))
						cmp = 1;
					if(oldNode.Children[i].Conception.IsParent(newNode.Children[i].Conception.Value))
						cmp = -1;

					//新的节点比旧的抽象程度高
					//判断是否存在矛盾的情况。
					if(DefeatFlag==0)
					{
						DefeatFlag = cmp;
						continue;
					}
					else if(DefeatFlag!=cmp)
					{
						return;
					}
				}
				//新的节点抽象程度比旧的高，令旧的被击败。
				//旧的节点抽象程度比新的高，令新的被击败。
				if(DefeatFlag == 1) oldNode.DefeatedBy = newNode;
				if(DefeatFlag ==-1) newNode.DefeatedBy = oldNode;

			}
		}
		/// <summary>
		/// Remove the node from table when it is apear to be defeated by another node.
		/// </summary>
		private bool PK(SemanticNode newnode,SemanticRule rule)
		{
			// Weighs a new node against the other valid nodes built over any of its children.
			// Losers are marked for now and collected. The first loss for newnode clears those
			// marks through RestoreLosers and returns false. Only when newnode survives are the
			// losers passed to DefeatNode, which also marks their ancestors.
			SemanticConnectionCollection defeatedNodes = new SemanticConnectionCollection();
			foreach(SemanticConnection role in newnode.Children)
			{
				SemanticNode node = role.Child;
				foreach(SemanticConnection leafrole in node.Parents)
				{
					//查找在同一个节点下的其他节点。
					if(leafrole.Parent == null) throw new Exception("Unexpected!");
					if(leafrole.Parent == newnode) continue;
					if(!leafrole.Parent.IsValidNode()) continue;
					if(leafrole.Parent.Pattern.PatternId == newnode.Pattern.PatternId)
					{
						//相同模式的节点按长短决定取舍。
						if(!(rule.ShortWin is DBNull))
						{
							// Rivals of the same pattern are ranked by Value length. With shortwin
							// true, an old node of length 5 loses to a new one of length 3, and a
							// new one of length 5 loses to an old one of length 3. Equal lengths
							// decide nothing, and the rule's PK result below is applied as well.
							bool shortwin = (bool)rule.ShortWin;
							int oldlength = leafrole.Parent.Value.Length;
							int newlength = newnode.Value.Length;
							if((shortwin && oldlength > newlength) || (!shortwin && oldlength < newlength))
							{
								defeatedNodes.Add(leafrole);
								leafrole.Parent.DefeatedBy = newnode;
							}
							else if((shortwin && oldlength < newlength) || (!shortwin && oldlength > newlength))
							{
								RestoreLosers(defeatedNodes);
								newnode.DefeatedBy = leafrole.Parent;
								return false;
							}
						}
					}
					// The rule's result for the rival's pattern: Win marks the rival as a loser,
					// Lost makes newnode lose, and Undetermined leaves both.
					switch(rule.PK(leafrole.Parent.Pattern.PatternId))
					{
						case (SemanticRule.RulePKResult.Undetermined):
							//逐个组成！ 没有PK结果！
							continue;
						case (SemanticRule.RulePKResult.Win):
							//rule的结果更合理，将老的节点删除。
							defeatedNodes.Add(leafrole);
							leafrole.Parent.DefeatedBy = newnode;
							continue;
						case (SemanticRule.RulePKResult.Lost):
							//rule的结果不合理，丢弃。
							RestoreLosers(defeatedNodes);
							newnode.DefeatedBy = leafrole.Parent;
							return false;
						default:
							throw new Exception("Impossible");					
					}
				}
				//一堆孤立的节点在同一个位置与相同的节点竞争淘汰。
				if(node.Children.Count == 0 && node.Position!=null) 
				{
					// A child with no children of its own has no rivals above it, so rivals are
					// sought among the parents of the other nodes that share its cell, with the
					// same Win, Lost and Undetermined outcomes.
					foreach(SemanticNode NodeInPosition in node.Position.SemanticNodes)
					{
						if(NodeInPosition == node)continue;

						foreach(SemanticConnection LeafConnection in NodeInPosition.Parents)
						{
							if(LeafConnection.Parent.IsValidNode())
							{
								switch(rule.PK(LeafConnection.Parent.Pattern.PatternId))
								{
									case (SemanticRule.RulePKResult.Undetermined):
										//逐个组成！ 没有PK结果！
										continue;
									case (SemanticRule.RulePKResult.Win):
										//rule的结果更合理，将老的节点删除。
										defeatedNodes.Add(LeafConnection);
										LeafConnection.Parent.DefeatedBy = newnode;
										continue;
									case (SemanticRule.RulePKResult.Lost):
										//rule的结果不合理，丢弃。
										RestoreLosers(defeatedNodes);
										newnode.DefeatedBy = LeafConnection.Parent;
										return false;
									default:
										throw new Exception("Impossible");					
								}
							}
						}					
					}
				}							
			}
			// Spreading the defeat to ancestors waits until here, so RestoreLosers only ever has
			// to clear the direct marks.
			foreach(SemanticConnection role in defeatedNodes)
			{
				DefeatNode((SemanticNode)role.Parent,newnode);
			}
			return true;
		}
		/// <summary>
		/// The losers marked so far were valid, so a new node that loses leaves them valid again.
		/// </summary>
		private void RestoreLosers(SemanticConnectionCollection losers)
		{
			foreach(SemanticConnection role in losers)
				role.Parent.DefeatedBy = null;
		}
		private SemanticRule.RulePKResult PK(Conception conception,Conception peer)
		{
			if(conception == peer) return SemanticRule.RulePKResult.Undetermined;
			Conception parent = conception;
			while(parent!=null)
			{
				if(parent.Parent == peer)return SemanticRule.RulePKResult.Win;
				parent = parent.Parent;
			}
			parent = peer;
			while(parent != null)
			{
				if(parent.Parent == conception)return SemanticRule.RulePKResult.Lost;
				parent = parent.Parent;
			}
			throw new Exception("Impossible, two conception not belong to same semanticnode");
		}
		/// <summary>
		/// Marks the loser and, recursively, every node above it; the recursion stops at nodes with
		/// no parents.
		/// </summary>
		private void DefeatNode(SemanticNode lostNode,SemanticNode winNode)
		{
			lostNode.DefeatedBy = winNode;
			foreach(SemanticConnection role in lostNode.Parents)
			{
				DefeatNode((SemanticNode)role.Parent,winNode);
			}
		}
		/// <summary>
		/// Builds the node a rule produces from its child nodes. With CoreRole -1, a new node gets
		/// a fresh conception named by rule.Left. Otherwise the core child is copied and its
		/// conception's Parent chain is walked up to the one whose Value is CenterConception, which
		/// then collects the other children's attributes. The child count must equal the slot
		/// count.
		/// </summary>
		private SemanticNode MakeSemanticNode(SemanticRule rule,SemanticNodeCollection semanticNodes, Conception[] conceptions)
		{
			SemanticNode result = null;
			Conception coreconception = null;
			if(rule.CoreRole==-1)
			{
				result=new SemanticNode();
				result.Conception = new Conception(rule.Left);
			}
			else
			{
				result = semanticNodes[rule.CoreRole].Copy();
				coreconception = result.Conception;
				while(coreconception !=null)
				{
					if(coreconception.Value == rule.CenterConception)
					{
						break;
					}
					coreconception = coreconception.Parent;
				}
				if(coreconception == null)
					throw new Exception("Impossible");
			}

			if(semanticNodes.Count != rule.Slots.Length)
				throw new Exception("Impossible");
			result.NodeConception = rule.Left;
			result.Children.Clear();
			//旧的value必须去掉不然会影响线性序列。
			result.Value = null;
			for(int i = 0;i<rule.Slots.Length;i++)
			{
				SemanticNode semanticNode = semanticNodes[i];
				SemanticConnection role = result.AddChildNode(semanticNode);
				SemanticRule.Slot slot = rule.Slots[i];
				role.Role = slot.Role;
				role.Attribute = slot.Attribute;
				role.Conception = conceptions[i];
				// Each child other than the core becomes an attribute named by its slot; if the
				// core conception already has that attribute, it is kept and the child is recorded
				// in AttributeConflict.
				if(i!=rule.CoreRole)
				{
					ConceptionAttribute Attribute = new ConceptionAttribute();
					Attribute.Name = slot.Attribute;
					Attribute.Value = semanticNode.Conception;
					if(coreconception == null)
						result.Conception.Attributes.Add(Attribute);
					else
					{
						ConceptionAttribute attribute = coreconception.Attributes[slot.Attribute];
						if(attribute!=null)
						{
							result.AttributeConflict = semanticNode;
						}
						else
							coreconception.Attributes.Add(Attribute);
					}
					if(semanticNode.Conception.Is("疑问代词"))
					{
						result.Conception.Attributes.Add(new ConceptionAttribute("问点",semanticNode.Conception));
					}
					// A 问点 attribute moves from the child to the result, so it rises one level
					// with each combination.
					ConceptionAttribute attr = semanticNode.Conception.Attributes["问点"];
					if(attr!=null)
					{
						semanticNode.Conception.Attributes.Remove(attr);
						result.Conception.Attributes.Add(attr);
					}
				}
			}
			return result;

		}
		#endregion

	}
}
