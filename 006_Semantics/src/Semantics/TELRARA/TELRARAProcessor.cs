/*
 * This is a chart parser over a TELRARATree, where diagonal cells [i,i] hold the input positions
 * and cell [j,i] holds the span from j to i. Adjacent pairs are built first, by pairing slot nodes
 * from the two diagonal cells through Combinator.MakeSemanticNodes2. Longer spans are then filled
 * bottom-up, from Segmentor segmentations passed to Combinator.CombineAndCategorize. A new node
 * equal to one already in a cell raises that node's Confidence. Competing nodes are settled by the
 * PK overloads, which set DefeatedBy and, through DefeatNode, pass a defeat up to every ancestor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Telvenex.Mind.Pattern;
using Semantics.Base;
using Semantics.Data;
using Semantics.Rule;
using Semantics.KnowledgeBase;

namespace Semantics.TELRARA
{
    internal class TELRARAProcessor : ProcessorBase
    {

        /// <summary>
        /// Carries the slot, concept and attribute involved. MakeSemanticNode2 catches it per rule,
        /// so the remaining rules are still tried.
        /// </summary>
        public class SlotFilledException : Exception
        {
            public SemanticRule.Slot Slot;
            public Conception Conception;
            public ConceptionAttribute Attribute;

            public SlotFilledException(SemanticRule.Slot slot, Conception conception, ConceptionAttribute attribute)
            {
                this.Slot = slot;
                this.Conception = conception;
                this.Attribute = attribute;
            }
        }

        /// <summary>
        /// Trees larger than this are refused by TELRARAAnalyze(TELRARATree) before any combining starts.
        /// </summary>
        private const int _MAX_HCCCTREE_DIMENSION = 20;

        /// <summary>
        /// Chart indexed [row, column]. Every overload of CombineAndCategorize reads and fills it,
        /// so it must be set before they run.
        /// </summary>
        public TELRARATree TELRARATree;

        private Combinator Combinator;
        public bool bEnableRuleRoleInversion = false;
        public int Level = 0;
        public SemanticPatternSet PatternSet;

        public TELRARAProcessor(SemanticPatternSet patternset)
        {
            this.PatternSet = patternset;
            this.Combinator = new Combinator();
        }
        /// <summary>
        /// This constructor leaves PatternSet null and sets only Level.
        /// </summary>
        public TELRARAProcessor(int level)
        {
            this.Level = level;
            this.Combinator = new Combinator();
        }

        //分析词组序列
        public SemanticPosition TELRARAAnalyze(SemanticPosition[] positions)
        {
            //分析第一行，绝对位置
            this.TELRARATree = new TELRARATree(positions);
            int posnumber = positions.Length;
            // First pass, spans of length two built straight from the two diagonal cells. With
            // three positions it fills [0,1] and [1,2].
            for (int i = 0; i < posnumber - 1; i++)
            {
                SemanticPosition sp = this.TELRARATree[i, i + 1];
                this.CombineAndCategorize(sp,this.TELRARATree[i, i], this.TELRARATree[i + 1, i + 1]);
            }

            // Second pass, for spans of length three and more. j counts down, so every shorter
            // span ending at column i is filled before a longer one. With four positions the order
            // is [0,2], [1,3], [0,3]. Each span is tried under every segmentation Segmentor
            // returns.
            for (int i = 2; i < posnumber; i++)
                for (int j = i - 2; j >= 0; j--)
                {
                    ArrayList[] SegPatterns = Segmentor.SegmentElement(j, i, 4);
                    this.CombineAndCategorize(this.TELRARATree[j, i], SegPatterns);
                }
            
            // With a single position both loops are skipped, and the result is the input cell
            // [0,0] itself.
            return this.TELRARATree[0, posnumber - 1];
        }
        /// <summary>
        /// Runs the same two passes over a prebuilt tree. Any cell that already holds nodes is
        /// skipped, so earlier results are kept and only empty cells are computed.
        /// </summary>
        public void TELRARAAnalyze(TELRARATree tree)
        {
            // The dimension is checked first, so an oversized tree is rejected before TELRARATree is
            // replaced.
            if (tree.Dimension > _MAX_HCCCTREE_DIMENSION)
                throw new ArgumentOutOfRangeException("TELRARATree dimension too big!");
            this.TELRARATree = tree;
            int posnumber = tree.Dimension;
            for (int i = 0; i < posnumber - 1; i++)
            {
                SemanticPosition sp = this.TELRARATree[i, i + 1];
                if (sp.SemanticNodes.Count > 0)
                    continue;
                this.CombineAndCategorize(sp, this.TELRARATree[i, i], this.TELRARATree[i + 1, i + 1]);

            }

            for (int i = 2; i < posnumber; i++)
                for (int j = i - 2; j >= 0; j--)
                {
                    SemanticPosition sp = this.TELRARATree[j, i];
                    if (sp.SemanticNodes.Count > 0)
                        continue;
                    ArrayList[] SegPatterns = Segmentor.SegmentElement(j, i, 4);
                    this.CombineAndCategorize(this.TELRARATree[j, i], SegPatterns);
                }

        }

        /// <summary>
        /// Analyses one cell on its own, taking its Row and Column as the bounds of the span to
        /// segment.
        /// </summary>
        public void CombineAndCategorize(SemanticPosition position)
        {
            ArrayList[] SegPatterns = Segmentor.SegmentElement(position.Row, position.Column, 4);
            this.CombineAndCategorize(position, SegPatterns);
        }

        /// <summary>
        /// For each segmentation, every valid result node is compared with the valid nodes already
        /// in the cell. The first equal one gets Confidence + 1, and the new node points to it
        /// through EquivalentTo; with no match, the new node starts at Confidence 1. Every result,
        /// including duplicates and invalid nodes, is then added to the cell, so it can match
        /// results from later segmentations.
        /// </summary>
        private void CombineAndCategorize(SemanticPosition position, ArrayList[] SegPatterns)
        {
            for (int n = 0; n < SegPatterns.Length; n++)
            {
                ArrayList segpattern = SegPatterns[n];
                SemanticNode[] resultnodes = this.CombineAndCategorize(position, segpattern);
                if (resultnodes != null)
                {
                    for (int n1 = 0; n1 < resultnodes.Length; n1++)
                    {
                        SemanticNode newnode = resultnodes[n1];
                        if (newnode.IsValidNode())
                        {
                            bool flag = false;
                            foreach (SemanticNode oldnode in position.SemanticNodes)
                            {
                                if (oldnode.IsValidNode() && newnode.IsValidNode() && oldnode.IsEqual(newnode))
                                {
                                    oldnode.Confidence += 1;
                                    newnode.EquivalentTo = oldnode;
                                    flag = true;
                                    break;
                                }
                            }

                            if (!flag)
                            {
                                newnode.Confidence = 1;
                            }

                        }
                        newnode.Position = position;
                        position.SemanticNodes.Add(newnode);
                    }
                }
            }
        }
        
        /// <summary>
        /// Maps a segmentation to the cells that get combined; the Combinator result may be null.
        /// </summary>
        private Semantics.Base.SemanticNode[] CombineAndCategorize(SemanticPosition parentPosition, System.Collections.ArrayList segpattern)
        {
            ArrayList positions = new ArrayList();

            if (segpattern.Count == 1)
            {
                Seg seg = (Seg)segpattern[0];
                // The width is inclusive. A Seg from 2 to 4 is three wide and becomes [2,2],
                // [3,3], [4,4], while a width of five returns null.
                if (seg.End - seg.Begin + 1 > 4)
                    return null;
                for (int n2 = seg.Begin; n2 <= seg.End; n2++)
                {
                    //for "吃饭了"
                    positions.Add(TELRARATree[n2, n2]);
                }
            }
            else
            {
                // With several Segs, each becomes one span cell, so the Segs 0..0 and 1..2 give
                // [0,0] and [1,2].
                for (int n2 = 0; n2 < segpattern.Count; n2++)
                {
                    //for "吃{饭门}"
                    Seg seg = (Seg)segpattern[n2];
                    positions.Add(TELRARATree[seg.Begin, seg.End]);
                }
            }
            return Combinator.CombineAndCategorize(parentPosition,(SemanticPosition[])positions.ToArray(typeof(SemanticPosition)));

        }
        

        /// <summary>
        /// Only valid NounSlot or RuleSlot nodes are paired, and each left-right pair goes to
        /// MakeSemanticNodes2. Each valid result first competes through PK against the nodes
        /// already in the parent cell, and only then is the batch appended. As a result, nodes from
        /// the same batch never compete with each other here, and no Confidence merging is done on
        /// this path.
        /// </summary>
        private void CombineAndCategorize(SemanticPosition parentPosition, SemanticPosition left, SemanticPosition right)
        {
            SemanticNodeCollection leftnodes = left.SemanticNodes;
            SemanticNodeCollection rightnodes = right.SemanticNodes;

            ArrayList CachedSemanticNodes = new ArrayList();

            for (int n1 = 0; n1 < leftnodes.Count; n1++)
            {
                SemanticNode leftnode = leftnodes[n1];
                if ((leftnode.Type != SliceType.NounSlot &&  leftnode.Type != SliceType.RuleSlot) || ! leftnode.IsValidNode())
                {
                    continue;
                }
                for (int n2 = 0; n2 < rightnodes.Count; n2++)
                {
                    SemanticNode rightnode = rightnodes[n2];
                    if ((rightnode.Type != SliceType.NounSlot && rightnode.Type != SliceType.RuleSlot) || !rightnode.IsValidNode())
                    {
                        continue;
                    }
                    SemanticNodeCollection temps = new SemanticNodeCollection();
                    temps.Add(leftnode);
                    temps.Add(rightnode);
                    SemanticNodeCollection resultCollection = this.Combinator.MakeSemanticNodes2(temps);
                    if (resultCollection != null)
                    {
                        foreach (SemanticNode node in resultCollection)
                        {
                            node.Position = parentPosition;
                            if (node.IsValidNode())
                                this.PK(node, parentPosition.SemanticNodes);
                        }

                        parentPosition.SemanticNodes.AddRange(resultCollection);
                    }
                }
            }
        }

       /// <summary>
       /// Joins the concept values with spaces into a right-hand side, so the values "A" and "B"
       /// give "A B", and looks up the rules with that right side. Returns null if there is no
       /// match. conceptions must not be empty, because element 0 is read first.
       /// </summary>
       private SemanticNodeCollection MakeSemanticNode2(SemanticNodeCollection semanticNodes, Conception[] conceptions)
        {
            string conceptionspattern = conceptions[0].Value;
            for (int n = 1; n < conceptions.Length; n++)
                conceptionspattern += " " + conceptions[n].Value;
            RightToLeft rl = Reference.RuleManager.FindRuleByRight(conceptionspattern);
            if (rl == null)
                return null;
            SemanticNodeCollection collection = new SemanticNodeCollection();
            for (int n = 0; n < rl.Rules.Count; n++)
            {
                SemanticRule rule = (SemanticRule)rl.Rules[n];
                try
                {
                    // Each node is added to the collection before any competition. Losing the rule
                    // PK only shows up as DefeatedBy on the node.
                    SemanticNode node = this.MakeSemanticNode(rule, semanticNodes, conceptions);
                    collection.Add(node);
                    foreach (SemanticNode n1 in semanticNodes)
                    {
                        if (n1.Priority == -1)
                            continue;
                        // Re-runs the priority check for every input node whose Priority is not
                        // -1.
                        this.PK(n1);
                    }

                    if (!this.PK(node, rule))
                        continue;
                }
                catch (SlotFilledException ex)
                {
                    // A filled slot drops only this rule, and the loop moves on to the next one.
                    string str = ex.Message;
                }
            }

            return collection;
        }

        /// <summary>
        /// 检查语义节点竞争表,其中只存在自己一个节点
        /// </summary>
        /// <param name="leaf">一个语义节点</param>
        private void PK(SemanticNode leaf)
        {
            foreach (SemanticNode oldnode in leaf.Position.SemanticNodes)
            {
                if (oldnode == leaf)
                    continue;
                //单节点的父节点个数为0
                if (oldnode.Parents.Count == 0)
                    continue;
                
                if (leaf.Priority > oldnode.Priority)
                    this.DefeatNode(oldnode, leaf);
                else if (leaf.Priority < oldnode.Priority)
                {
                    this.DefeatNode(leaf, oldnode);
                    break;
                }
            }
        }
        /// <summary>
        /// Compares the new node with each valid old node, child by child. A child scores +1 if the
        /// new child's concept IsParent of the old child's value, and -1 if the old child's concept
        /// IsParent of the new child's value; when both hold, -1 wins. Once a nonzero verdict is
        /// set, any child giving a different score ends the whole method. So +1, +1 defeats the old
        /// node, while +1, -1 returns and leaves the later old nodes unchecked.
        /// </summary>
        private void PK(SemanticNode newnode, SemanticNodeCollection resultcollection)
        {
            for (int n = 0; n < resultcollection.Count; n++)
            {
                SemanticNode oldnode = resultcollection[n];
                if (!oldnode.IsValidNode())
                    continue;
                int PK_Result = 0;
                for (int i = 0; i < newnode.Children.Count; i++)
                {
                    int TempPK = 0;
                    if (newnode.Children[i].Conception.IsParent(oldnode.Children[i].Conception.Value))
                        TempPK = 1;
                    if (oldnode.Children[i].Conception.IsParent(newnode.Children[i].Conception.Value))
                        TempPK = -1;
                    if (PK_Result == 0)
                        PK_Result = TempPK;
                    else if (PK_Result != TempPK)
                        return;
                }
                if (PK_Result == 1)
                    oldnode.DefeatedBy = newnode;
                if (PK_Result == -1)
                    newnode.DefeatedBy = oldnode;
             }
        }
        /// <summary>
        /// Runs the rule competition between the new node and every other valid parent of its
        /// children. Each win is recorded as provisional, together with the loser's earlier
        /// DefeatedBy. On any loss, RestoreLosers undoes the provisional wins, the new node is
        /// marked defeated, and the method returns false. Only when nothing is lost are the losers
        /// defeated for good, along with their ancestors.
        /// </summary>
        private bool PK(SemanticNode newnode, SemanticRule rule)
        {
            SemanticConnectionCollection loserConnectionCollection = new SemanticConnectionCollection();
            ArrayList loserPrevious = new ArrayList();
            //遍历新节点的所有直接子节点的父节点集合，找到其他兄弟节点
            foreach (SemanticConnection connection in newnode.Children)
            {
                SemanticNode child = connection.Child;
                foreach (SemanticConnection conn in child.Parents)
                {
                    try
                    {
                        // Every parent connection must have a Parent. A missing one raises an
                        // exception.
                        if (conn.Parent == null)
                            throw new Exception("Unexpected!");
                        if (conn.Parent == newnode)
                        {
                            //自己的父节点
                            continue;
                        }
                        if (!conn.Parent.IsValidNode())
                        {
                            continue;
                        }
                        //跟新节点父节点模式相同的父节点，启用最长匹配获胜规则
                        if (conn.Parent.Pattern.PatternId == newnode.Pattern.PatternId)
                        {
                            // A DBNull ShortWin means this rule sets no length preference. When
                            // set to true, the shorter Value wins: a sibling of length 5 loses to
                            // a new node of length 3. Equal lengths fall through to the rule check
                            // below.
                            if (!(rule.ShortWin is DBNull))
                            {
                                bool bShortWin = (bool)rule.ShortWin;
                                if ((conn.Parent.Value.Length > newnode.Value.Length  && bShortWin) ||
                                    (conn.Parent.Value.Length < newnode.Value.Length && !bShortWin))
                                {
                                    loserPrevious.Add(conn.Parent.DefeatedBy);
                                    loserConnectionCollection.Add(conn);
                                    conn.Parent.DefeatedBy = newnode;
                                }
                                else if ((conn.Parent.Value.Length < newnode.Value.Length  && bShortWin) ||
                                        (conn.Parent.Value.Length > newnode.Value.Length && !bShortWin))
                                {
                                    this.RestoreLosers(loserConnectionCollection, loserPrevious);
                                    newnode.DefeatedBy = conn.Parent;
                                    return false;
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    
                    // Runs for every sibling that reaches this point, including ones already
                    // judged by length. The continue statements above skip it for the node itself
                    // and for invalid parents.
                    switch (rule.PK(conn.Parent.Pattern.PatternId))
                    {
                        case SemanticRule.RulePKResult.Undetermined:
                            break;
                        case SemanticRule.RulePKResult.Win:
                            loserPrevious.Add(conn.Parent.DefeatedBy);
                            loserConnectionCollection.Add(conn);
                            conn.Parent.DefeatedBy = newnode;
                            break;
                        case SemanticRule.RulePKResult.Lost:
                            this.RestoreLosers(loserConnectionCollection, loserPrevious);
                            newnode.DefeatedBy = conn.Parent;
                            return false;
                        default:
                            throw new Exception("Impossible");
                    }
                    
                }


                //if the newnode is a single node, and newnode don't have brothers
                //then search brother and brother's brother,
                //because the semantic positon category search is bottom to up.
                if (child.Children.Count == 0 && child.Position != null)
                {
                    try
                    {
                        // For a leaf child, the parents of the other nodes in the same cell are
                        // judged by rule.PK too. No ShortWin length test is made here.
                        foreach (SemanticNode nonPKnode in child.Position.SemanticNodes)
                        {
                            if (nonPKnode == child)
                                continue;
                            foreach (SemanticConnection conn in nonPKnode.Parents)
                            {
                                if (!conn.Parent.IsValidNode())
                                    continue;
                                switch (rule.PK(conn.Parent.Pattern.PatternId))
                                {
                                    case SemanticRule.RulePKResult.Undetermined:
                                        break;
                                    case SemanticRule.RulePKResult.Win:
                                        loserPrevious.Add(conn.Parent.DefeatedBy);
                                        loserConnectionCollection.Add(conn);
                                        conn.Parent.DefeatedBy = newnode;
                                        break;
                                    case SemanticRule.RulePKResult.Lost:
                                        this.RestoreLosers(loserConnectionCollection, loserPrevious);
                                        newnode.DefeatedBy = conn.Parent;
                                        return false;
                                    default:
                                        throw new Exception("Impossible");
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                }
            }

            // Commits the provisional wins, which spreads each defeat up through the loser's
            // ancestors.
            foreach (SemanticConnection connection in loserConnectionCollection)
            {
                this.DefeatNode(connection.Parent, newnode);
            }

            return true;
        }

        /// <summary>
        /// Undoes the provisional wins in reverse order, and indices line up because both lists
        /// were appended together. If the same parent was recorded twice, with previous entries [X,
        /// new node], the reverse walk ends by restoring X.
        /// </summary>
        private void RestoreLosers(SemanticConnectionCollection losers, ArrayList previous)
        {
            for (int n = previous.Count - 1; n >= 0; n--)
                losers[n].Parent.DefeatedBy = (SemanticNode)previous[n];
        }
       
        /// <summary>
        /// Returns Win when peer is a proper ancestor of the concept, Lost in the opposite case,
        /// and Undetermined when both are the same object; unrelated concepts throw. If A's parent
        /// is B and B's parent is C, then PK(A, C) is Win.
        /// </summary>
        private SemanticRule.RulePKResult PK(Conception conception, Conception peer)
        {
            if (conception == peer)
                return SemanticRule.RulePKResult.Undetermined;
            for (Conception con = conception; con != null; con = con.Parent)
            {
                if (con.Parent == peer)
                    return SemanticRule.RulePKResult.Win;
            }

            for (Conception con = peer; con != null; con = con.Parent)
            {
                if (con.Parent == conception)
                    return SemanticRule.RulePKResult.Lost;
            }

            
            throw new Exception("Impossible, two conception not belong to same semanticnode");
        }

        /// <summary>
        /// Marks the loser and then, recursively, every ancestor reached through Parents as
        /// defeated by the same winner.
        /// </summary>
        private void DefeatNode(SemanticNode lostNode, SemanticNode winNode)
        {
            lostNode.DefeatedBy = winNode;
            foreach (SemanticConnection connection in lostNode.Parents)
            {
                this.DefeatNode(connection.Parent, winNode);
            }
        }
        /// <summary>
        /// Builds a node for one rule. When CoreRole is -1, a fresh Conception is made from
        /// rule.Left. Otherwise the core input node is copied, and its concept chain is searched
        /// for the ancestor whose Value equals rule.CenterConception; the method throws if that
        /// ancestor is missing. It also throws unless there is exactly one input node per slot.
        /// </summary>
        private SemanticNode MakeSemanticNode(SemanticRule rule, SemanticNodeCollection semanticNodes, Conception[] conceptions)
        {
            SemanticNode semanticNode = null;
            Conception centerConception = null;
            if (rule.CoreRole == -1)
            {
                semanticNode = new SemanticNode();
                semanticNode.Conception = new Conception(rule.Left);
            }
            else
            {
                semanticNode = semanticNodes[rule.CoreRole].Copy();
                centerConception = semanticNode.Conception;        
                for (; centerConception != null; centerConception = centerConception.Parent)
                {
                    if (centerConception.Value == rule.CenterConception)
                    {
                        break;
                    }
                }
                
                if (centerConception == null)
                    throw new Exception("Impossible");
            }


            if( semanticNodes.Count != rule.Slots.Length)
                throw new Exception("Impossible");

            semanticNode.NodeConception = rule.Left;
            // Clearing the copied children and Value lets the node be rebuilt from scratch. Every
            // input, the core one included, then becomes a child that carries its slot's role,
            // attribute and concept.
            semanticNode.Children.Clear();
            semanticNode.Value = null;
            for (int n = 0; n < rule.Slots.Length; n++ )
            {
                SemanticNode childnode = semanticNodes[n];
                SemanticConnection conn = semanticNode.AddChildNode(childnode);
                SemanticRule.Slot slot = rule.Slots[n];
                conn.Role = slot.Role;
                conn.Attribute = slot.Attribute;
                conn.Conception = conceptions[n];
                // Only the non-core children become attributes: on the new concept when there is
                // no center concept, otherwise on the center concept.
                if (n != rule.CoreRole)
                {
                    ConceptionAttribute att = new ConceptionAttribute();
                    att.Name = slot.Attribute;
                    att.Value = childnode.Conception;
                    if (centerConception == null)
                        semanticNode.Conception.Attributes.Add(att);
                    else
                    {
                        // When the center concept already has an attribute with this name, the
                        // existing one is kept and the child is recorded in AttributeConflict
                        // instead. Only the last such child is kept there.
                        ConceptionAttribute oldatt = centerConception.Attributes[slot.Attribute];
                        if (oldatt != null)
                        {
                            semanticNode.AttributeConflict = childnode;
                        }
                        else
                            centerConception.Attributes.Add(att);
                    }

                    // A child whose concept Is "疑问代词" adds a "问点" attribute pointing to that
                    // concept on the new node's concept.
                    if (childnode.Conception.Is("疑问代词"))
                    {
                        semanticNode.Conception.Attributes.Add(new ConceptionAttribute("问点", childnode.Conception));
                    }
                    // Any "问点" attribute already on the child's concept is moved up to the new
                    // node's concept, so it travels toward the root as nodes are combined.
                    ConceptionAttribute atttemp = childnode.Conception.Attributes["问点"];
                    if (atttemp != null)
                    {
                        childnode.Conception.Attributes.Remove(atttemp);
                        semanticNode.Conception.Attributes.Add(atttemp);
                    }
                }

            }
            return semanticNode;
        }

       
    }
}
