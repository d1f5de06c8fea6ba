/*
 * Builds parent semantic nodes from the candidate nodes found at a row of right-side positions.
 * CombineAndCategorize forms every combination of one eligible node per position, and
 * MakeSemanticNodes2 walks each combination down the knowledge set's pattern tree, branching on
 * each grammar node a tree child accepts. Every walk that ends on a tree node carrying a Pattern
 * becomes a new node through MakeSemanticNode, and CombineAndCategorize then passes each valid
 * result to the inherited PK step. MakeSemanticNodes is a second route that joins conception
 * values and their ancestors into pattern strings and looks them up by name. The remaining helpers
 * build conceptions, attach role attributes, build conception sets and hash conceptions; pattern
 * lookups go through the shared KnowledgeSet field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Telvenex.Mind;
using Semantics.Base;
using SemanticNode = Telvenex.Mind.SemanticNode;
using SemanticNodeCollection = Telvenex.Mind.SemanticNodeCollection;
using KnowledgeBase;
using Semantics.Base.Common;

namespace Pyramid.TELRARA 
{
	/// <summary>
	/// Combines right-side nodes into new semantic nodes using a knowledge set's patterns; PK,
	/// PatternPK and AcceptNewSemanticNodes are inherited from PKer, which is given the set's
	/// PatternSet.
	/// </summary>
	class Combinator : PKer
	{
        /// <summary>
        /// Source of the PatternSet, the pattern tree and MakeConceptionHierarchy;
        /// MakeSemanticNodes2 and MakeSemanticNode dereference it, so it must be set before they
        /// run.
        /// </summary>
        public KnowledgeBase.KnowledgeSet KnowledgeSet;

		#region Constructors
		/// <summary>
		/// Leaves KnowledgeSet null and hands the base a null pattern set, so KnowledgeSet has to
		/// be assigned before any combining is done.
		/// </summary>
		public Combinator() : base(null)
		{
		}
		/// <summary>
		/// Gives the base the set's PatternSet and keeps the whole set for tree lookups and
		/// hierarchy building.
		/// </summary>
		public Combinator(KnowledgeBase.KnowledgeSet knowledgeset) : base (knowledgeset.PatternSet)
		{
            if (knowledgeset == null)
                throw new ArgumentNullException();
            this.KnowledgeSet = knowledgeset;
		}
		#endregion
        #region PK and abandobed word in form
        /// <summary>
        /// Accepts a node only if it is valid, is one of the six listed slice types, and, when it
        /// has a nonzero Possibility, is not more than 2 below the first valid node at its own
        /// position.
        /// </summary>
        protected bool IsValidSemanticNode(SemanticNode semanticnode)
        {
            if (!semanticnode.IsValidNode())
                return false;

            if (semanticnode.Type != SliceType.连接节点 &&
                semanticnode.Type != SliceType.语义节点 &&
                semanticnode.Type != SliceType.概念节点 &&
                semanticnode.Type != SliceType.概念集节点 &&
                semanticnode.Type != SliceType.附加节点 &&
                semanticnode.Type != SliceType.属性节点)
                return false;

            // A Possibility of zero skips the rank comparison entirely.
            if (semanticnode.Possibility != 0)
            {
                for (int i = 0; i < semanticnode.Position.SemanticNodes.Count; i++)
                {
                    if (semanticnode.Position.SemanticNodes[i].IsValidNode())
                    {
                        // Only the first valid node at the position is compared; for example, if
                        // it has Possibility 5 and this node has 2, the gap is 3 and the node is
                        // rejected, while a gap of 2 is allowed.
                        if (semanticnode.Position.SemanticNodes[i].Possibility - semanticnode.Possibility > 2)
                            return false;
                        break;
                    }
                }
            }

            return true;
        }
        #endregion
		#region Combine 组合右侧节点得到上级节点
        /// <summary>
        /// Returns every node built from every combination of the positions' candidates; each valid
        /// one is also run through PK against earlier results and against the parent position's
        /// nodes.
        /// </summary>
        public SemanticNode[] CombineAndCategorize(SemanticPosition parentPosision, SemanticPosition[] positions)
        {
            // The number of combinations is the product of the candidate counts per position, so
            // the position count is capped at MaxRightNodes before any expansion.
            if (positions.Length > Semantics.Rule.RuleManager.MaxRightNodes)
                throw new Exception("节点数目" + positions.Length + "超过最多右侧节点数MaxRightNodes" + Semantics.Rule.RuleManager.MaxRightNodes);
            ArrayList sequences = MakeSemanticNodeSequences(positions);
            SemanticNodeCollection allResults = new SemanticNodeCollection();

            // Sequences are processed from last to first, so PK on a sequence's nodes compares
            // them only with results from sequences later in the list.
            for (int i = sequences.Count - 1; i >= 0; i--)
            {
                SemanticNodeCollection OneSentenceResult = MakeSemanticNodes2((SemanticNodeCollection)sequences[i]);
                for (int k = 0; k < OneSentenceResult.Count; k++)
                {
                    SemanticNode s = OneSentenceResult[k];
                    // Validity is tested again before each PK call instead of once, so the second
                    // call sees the node's state after the first call.
                    if (s.IsValidNode())
                        PK(s, allResults);
                    if (s.IsValidNode())
                        PK(s, parentPosision.SemanticNodes);
                }
                // 成功结果语句保存
                allResults.AddRange(OneSentenceResult);
            }
            return allResults.ToArray(typeof(SemanticNode));
        }
        #region makenodes2
        /// <summary>
        /// Builds the cartesian product of eligible nodes, one per position, in position order; for
        /// example 2 eligible nodes at the first position and 3 at the second give 6 two-node
        /// sequences.
        /// </summary>
        private ArrayList MakeSemanticNodeSequences(SemanticPosition[] positions)
        {
            ArrayList sequence = new ArrayList();

            #region Add initial to sequence
            
            // The first position accepts only concept, concept-set and semantic nodes; if none
            // qualify, the list stays empty and every later Combine also returns an empty list. An
            // empty positions array fails here on index 0.
            SemanticPosition pos = positions[0];
            for (int i = 0; i < pos.SemanticNodes.Count; i++)
            {
                SemanticNode node = pos.SemanticNodes[i];
                if (!node.IsValidNode() || 
                    ( node.Type != SliceType.概念节点 &&
                    node.Type != SliceType.概念集节点 &&
                    node.Type != SliceType.语义节点))
                    continue;

                SemanticNodeCollection nodesequence = new SemanticNodeCollection();
                nodesequence.Add(node);

                sequence.Add(nodesequence);
            }
            #endregion
            #region combing positions
            // Each further position multiplies the sequence count by its number of eligible nodes,
            // which here also include 附加节点.
            for (int i = 1; i < positions.Length; i++)
            {
                SemanticPosition position = positions[i];
                sequence = Combine(i, sequence, position);
            }
            #endregion

            return sequence;
        }
        /// <summary>
        /// Extends every existing sequence by each eligible node of the position, yielding one new
        /// sequence per pair; the role argument is not read.
        /// </summary>
        private ArrayList Combine(int role, ArrayList previousresutlElements, SemanticPosition position)
        {
            try
            {


                ArrayList allSequences = new ArrayList();

                for (int i = 0; i < previousresutlElements.Count; i++)
                {
                    for (int j = 0; j < position.SemanticNodes.Count; j++)
                    {
                        SemanticNode node = position.SemanticNodes[j];
                        if (!node.IsValidNode()
                            || (node.Type != SliceType.概念节点 &&
                            node.Type != SliceType.概念集节点 &&
                            node.Type != SliceType.语义节点 &&
                            node.Type != SliceType.附加节点))
                            continue;
                        SemanticNodeCollection sequence = new SemanticNodeCollection();

                        // Each result gets its own copied prefix, so sequences sharing a prefix
                        // never share one collection.
                        sequence.AddRange((SemanticNodeCollection)previousresutlElements[i]);
                        sequence.Add(node);

                        allSequences.Add(sequence);
                    }
                }

                return allSequences;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        
        /// <summary>
        /// Exception carrying only a message.
        /// </summary>
        public sealed class ConceptionSequenceException : Exception
        {
            public ConceptionSequenceException(string message) : base(message)
            {
            }
        }

        #region make 下
        /// <summary>
        /// One partial walk through the pattern tree: the conceptions and grammar nodes chosen so
        /// far, in order, and the tree node reached.
        /// </summary>
        private class GrammarParseState
        {
            public List<Telvenex.Mind.Conception> Conceptions = new List<Telvenex.Mind.Conception>();
            /// <summary>
            /// Created as a NodeList rather than a plain list, which is what lets
            /// MakeSemanticNodes2 cast it to INodeList when building a node.
            /// </summary>
            public List<Node> NodeSerials = new NodeList();
            public Telvenex.Mind.PatternTreeNode PatternTreeNode;
            public GrammarParseState()
            {
            }
            /// <summary>
            /// Copies both lists so branches do not share them, but leaves PatternTreeNode null;
            /// callers set it right after copying.
            /// </summary>
            public GrammarParseState(GrammarParseState previous)
            {
                Conceptions.AddRange(previous.Conceptions);
                NodeSerials.AddRange(previous.NodeSerials);
            }
            public override string ToString()
            {
                // Only usable once PatternTreeNode has been set.
                return PatternTreeNode.ToString();
            }
        }
        /// <summary>
        /// Advances every parse state by one right-side node, producing one new state per grammar
        /// node of that node that the current tree node has as a child.
        /// </summary>
        private List<GrammarParseState> Combine(SemanticNode node, List<GrammarParseState> parseStates)
        {
            if (node.ConceptionHierarchy == null)
                throw new ArgumentException("ConceptionHierarchy is NULL!");
            List<GrammarParseState> newParseStates = new List<GrammarParseState>();

            for (int i = 0; i < parseStates.Count; i++)
            {
                GrammarParseState parseState = parseStates[i];
                // A concept node offers only the grammar node of its own conception, while any
                // other node offers every entry in its ConceptionHierarchy.
                if (node.Type == SliceType.概念节点)
                {
                    Node grammarNode = node.Conception.Node;
                    // Children is looked up by grammar node Id; a null result means the pattern
                    // tree has no continuation and this branch is dropped.
                    PatternTreeNode patternTreeNode = parseState.PatternTreeNode.Children[grammarNode.Id];
                    if (patternTreeNode != null)
                    {
                        GrammarParseState newParseState = new GrammarParseState(parseState);

                        newParseState.Conceptions.Add(node.Conception);
                        newParseState.NodeSerials.Add(grammarNode);
                        newParseState.PatternTreeNode = patternTreeNode;
                        newParseStates.Add(newParseState);
                    }
                }
                else
                {
                    IEnumerator enu = node.ConceptionHierarchy.GetEnumerator();
                    while (enu.MoveNext())
                    {
                        // The hierarchy is enumerated as a dictionary and each entry's value is
                        // the grammar node; the recorded conception is still the node's own
                        // Conception, whichever entry matched.
                        Node grammarNode = (Node)((DictionaryEntry)enu.Current).Value;
                        PatternTreeNode patternTreeNode = parseState.PatternTreeNode.Children[grammarNode.Id];
                        if (patternTreeNode != null)
                        {
                            GrammarParseState newParseState = new GrammarParseState(parseState);

                            newParseState.Conceptions.Add(node.Conception);
                            newParseState.NodeSerials.Add(grammarNode);
                            newParseState.PatternTreeNode = patternTreeNode;

                            newParseStates.Add(newParseState);

                        }
                    }
                }
            }

            // States with no matching child vanish, so the list can shrink to empty, after which
            // every later step also returns empty.
            return newParseStates;
        }
        /// <summary>
        /// Walks one sequence of right-side nodes through the pattern tree and returns a new
        /// semantic node for each walk that ends on a tree node holding a Pattern.
        /// </summary>
        public SemanticNodeCollection MakeSemanticNodes2(SemanticNodeCollection nodeSerials)
        {
            // Sleep(0) gives up the rest of the current time slice to other ready threads before
            // the search starts.
            System.Threading.Thread.Sleep(0);

            #region 构造初始语法解析状态
            List<GrammarParseState> parseStates = new List<GrammarParseState>();
            // The first node always seeds from its ConceptionHierarchy, even when it is a concept
            // node, and only entries that are roots of PatternTree start a state. An empty
            // sequence fails on index 0.
            IEnumerator enu = nodeSerials[0].ConceptionHierarchy.GetEnumerator();
            while (enu.MoveNext())
            {
                Node grammarNode = (Node)((DictionaryEntry)enu.Current).Value;
                PatternTreeNode patternTreeNode=KnowledgeSet.PatternSet.PatternTree[grammarNode.Id];
                if (patternTreeNode != null)
                {
                    GrammarParseState parseState = new GrammarParseState();
                    parseState.Conceptions.Add(nodeSerials[0].Conception);
                    parseState.NodeSerials.Add(grammarNode);
                    parseState.PatternTreeNode = patternTreeNode;
                    parseStates.Add(parseState);
                }
            }
            #endregion
            // Each later node filters and branches the states; for example 2 seeds that each
            // accept 2 grammar nodes of the next node give 4 states.
            for (int k = 1; k < nodeSerials.Count; k++)
            {
                parseStates = Combine(nodeSerials[k], parseStates);
            }
            SemanticNodeCollection semanticNodes = new SemanticNodeCollection();
            SemanticNodeCollection newnodes = new SemanticNodeCollection();

            for (int i = 0; i < parseStates.Count; i++)
            {
                GrammarParseState parseState = parseStates[i];
                // States that stopped partway through a pattern have no Pattern and yield nothing.
                if (parseState.PatternTreeNode.Pattern != null)
                {
                    try
                    {
                        // The state's conceptions and grammar nodes are passed along so each child
                        // connection records which conception and grammar node it matched.
                        SemanticNode newnode = MakeSemanticNode(
                            parseState.PatternTreeNode.Pattern,
                            nodeSerials,
                            parseState.Conceptions.ToArray(),
                            (INodeList)parseState.NodeSerials);
                        // The caller gets semanticNodes; newnodes is only handed to
                        // AcceptNewSemanticNodes.
                        AcceptNewSemanticNodes(newnodes, newnode);
                        semanticNodes.Add(newnode);
                    }
                    catch (MembersNoCommonSuperExpcetion ex)
                    {
                        string junk = ex.Message;
                    }
                }
            }
            return semanticNodes;
        }
        #endregion

        #region
        /// <summary>
        /// Thrown by MakeConceptionSet when the grammar nodes of the members have no intersection.
        /// </summary>
        private class MembersNoCommonSuperExpcetion : Exception
        {
            public MembersNoCommonSuperExpcetion()
            {
            }
        }
        #endregion
        #region make
        /// <summary>
        /// Pairs each right-side node's conception or any of its ancestors, looks up a pattern
        /// named by the joined values, and builds a node for each name that is found.
        /// </summary>
        public SemanticNodeCollection MakeSemanticNodes(SemanticNodeCollection nodeSerials)
        {
            try
            {
                SemanticNodeCollection semanticNodes = new SemanticNodeCollection();

                ArrayList currentsequences = new ArrayList();

                // A first node without a conception produces no results.
                Conception c = nodeSerials[0].Conception;
                if (c == null)
                    return semanticNodes;
                // One single-element start sequence per level of the Parent chain; a conception A
                // whose parent is B and whose grandparent is absent gives [A] and [B].
                while (true)
                {
                    ArrayList step1 = new ArrayList();
                    step1.Add(c);
                    currentsequences.Add(step1);
                    if (c.Parent == null)
                        break;
                    c = c.Parent;
                }
                SemanticNode newnode = null;
                // Expansion starts at index 1 because index 0 already seeded the start sequences.
                ArrayList mapSequences = MakeConceptionSequence(1, nodeSerials, currentsequences);
                for (int k = 0; k < mapSequences.Count; k++)
                {
                    ArrayList sequence = (ArrayList)mapSequences[k];
                    SemanticNodeCollection newnodes = MakeSemanticNode(nodeSerials, (Conception[])sequence.ToArray(typeof(Conception)));
                    if (newnodes != null && newnodes.Count > 0)
                    {
                        // Each non-empty result is passed through AcceptNewSemanticNodes with the
                        // node accepted so far, and its nodes are added to the output.
                        newnode = AcceptNewSemanticNodes(newnode, newnodes);
                        semanticNodes.AddRange(newnodes);
                    }
                }

                return semanticNodes;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 将第sn个右侧节点的概念及其各级上位概念逐一接到已有的概念序列之后
        /// </summary>
        private ArrayList MakeConceptionSequence(int sn, SemanticNodeCollection semanticNodes, ArrayList currentsequences)
        {
            // Each sequence is extended by the conception of node sn and by each of its ancestors
            // in turn, so the count multiplies by that chain's length; [A] and [B] with C parented
            // by D give [A,C], [A,D], [B,C], [B,D].
            ArrayList sequences = new ArrayList();
            for (int i = 0; i < currentsequences.Count; i++)
            {
                ArrayList previous = (ArrayList)currentsequences[i];
                Conception c = semanticNodes[sn].Conception;
                // The conception is fetched fresh for every previous sequence because the walk up
                // the parent chain reuses the variable; if it is null, no sequence survives and
                // the result is empty.
                if (c == null)
                    continue;
                while (true)
                {
                    ArrayList sequence = new ArrayList(previous);
                    sequence.Add(c);
                    sequences.Add(sequence);
                    if (c.Parent == null)
                        break;
                    c = c.Parent;
                }
            }
            // Recursion stops after the last node, so each returned sequence holds exactly one
            // conception per right-side node.
            if (sn == semanticNodes.Count - 1)
                return sequences;
            return MakeConceptionSequence(sn + 1, semanticNodes, sequences);
        }
        
		/// <summary>
        /// 根据模式和右侧节点生成新的左侧节点，根据模式生成的新的左侧节点被模式本身约束
		/// </summary>
        /// <param name="semanticnodes">右侧节点</param>
        /// <param name="conceptions">自己独享的概念路径的单线树</param>
		/// <returns></returns>
        private SemanticNodeCollection MakeSemanticNode(SemanticNodeCollection semanticNodes, Conception[] conceptions)
		{
			// Joins the conception values with dashes; values A, C and E give the pattern name
			// A-C-E.
			string patternString = conceptions[0].Value;
            for (int i = 1; i < conceptions.Length; i++)
            {
                patternString += "-" + conceptions[i].Value;
			}

			SemanticNodeCollection results = new SemanticNodeCollection();

            if (KnowledgeSet.PatternSet == null)
                throw new Exception("PatterSet didn't set!");

			// Zero or one node comes back, depending on whether PatternSet knows a pattern with
			// that exact name.
			SemanticPattern pattern = (SemanticPattern) KnowledgeSet.PatternSet.FindSemanticPattern(patternString);
			if (pattern != null)
			{
				SemanticNode semanticNode = MakeSemanticNode(pattern, semanticNodes, conceptions);
				results.Add(semanticNode);

				PatternPK(semanticNode,pattern);
			}
			return results;
		}
        /// <summary>
        /// Builds without grammar nodes; connections get no Node.
        /// </summary>
        public SemanticNode MakeSemanticNode(SemanticPattern pattern, SemanticNodeCollection semanticNodes, Conception[] conceptions)
        {
            return MakeSemanticNode(pattern, semanticNodes, conceptions, null);
        }
        /// <summary>
        /// Builds a semantic node whose children are the right-side nodes in role order; the node
        /// count must equal the pattern's role count.
        /// </summary>
        public SemanticNode MakeSemanticNode(SemanticPattern pattern, SemanticNodeCollection semanticNodes, Conception[] conceptions, INodeList nodes)
        {
            if (semanticNodes.Count != pattern.Roles.Length)
                throw new ArgumentOutOfRangeException("nodes collection and pattern mismatch");

            SemanticNode newnode=null;

            newnode = new SemanticNode();
            newnode.Type = SliceType.语义节点;
            newnode.Pattern = pattern;

			//设置模式节点的组合节点列表
			//新生成的模式阶段的模式节点已无子节点,此子节点集合专作 模式左右侧节点 CompareROLE情形 使用
			newnode.Children.Clear();

			//设置新生成模式阶段节点的数据信息本身, 只有生成概念节点时才有效
			newnode.Value = null;

            int attributeConflictChildRoleNumber = -1;	
            // Child i is bound to role i, and its connection takes that role's index and attribute
            // plus, when given, the matched conception and grammar node.
            for (int i = 0; i < pattern.Roles.Length; i++)
			{
                SemanticNode semanticnode = semanticNodes[i];

                //设置组合节点与右侧节点的关系参数
                SemanticConnection connection = newnode.AddChildNode(semanticnode);

                SemanticRole role = pattern.Roles[i];
                connection.Role = i;
                connection.Attribute = role.Attribute;
                if (conceptions != null)
                    connection.Conception = conceptions[i];
                if (nodes != null)
                    connection.Node = nodes[i];

                // Every child except the core role registers the connection on its SenseLeafNode
                // as a terminating super node.
                if (i != pattern.CoreRole)
                {
                    SemanticNode leafnode = semanticnode.SenseLeafNode;
                    leafnode.AddSenseTerminateSuperNode(connection);
                }
			}
            if (attributeConflictChildRoleNumber != -1)
                newnode.AttributeConflict = semanticNodes[attributeConflictChildRoleNumber];
            // PatternPK runs only when the first child sits at a position and the new node's
            // Possibility is not 1.
            if (semanticNodes[0].Position != null
                && newnode.Possibility != 1)
                // 1.0 added 不生成同模式节点
                PatternPK(newnode, pattern);

			return newnode;
		}
        /// <summary>
        /// 构建新概念，如果输入节点的概念体系为null，则调用本函数设其倒转概念体系
        /// </summary>
        /// <param name="pattern"></param>
        /// <param name="newnode"></param>
        /// <param name="semanticNodes"></param>
        /// <param name="attributeConflictChildRoleNumber"></param>
        /// <returns></returns>
        private Conception MakeNodeConception(SemanticPattern pattern, SemanticNode newnode, SemanticNodeCollection semanticNodes, ref int attributeConflictChildRoleNumber, Conception[] conceptions, string text)
        {
            if (KnowledgeSet == null)
                throw new Exception("Combinator.KnowledgeSet is not set!");

            Conception newConception = null;
            Conception centerconception = null;
            // The conception is chosen by pattern type; only the 概念 case builds a fresh hierarchy,
            // the 连接, 传递, 同现 and 顺承 cases reuse the core role's hierarchy.
            switch (pattern.Type)
            {
                case SemanticPattern.PatternType.概念:
                    // The hierarchy comes from the pattern's grammar node when it has one,
                    // otherwise from the new conception itself.
                    newConception = new Conception(pattern.Conception);
                    newConception.Text = text;
                    //增加与文法层集中定义的 
                    newConception.Node = pattern.ConceptionNode;

                    if (newConception.Node == null)
                        newnode.ConceptionHierarchy = KnowledgeSet.MakeConceptionHierarchy(newConception);
                    else
                        newnode.ConceptionHierarchy = KnowledgeSet.MakeConceptionHierarchy(newConception.Node);
                    break;
                // 连接 and 传递 both start from a copy of the core role's conception.
                case SemanticPattern.PatternType.连接:
                    //前后概念结构相连成为当前概念结构
                    newConception = semanticNodes[pattern.CoreRole].Conception.Copy();
                    centerconception = newConception;
                    newnode.ConceptionHierarchy = semanticNodes[pattern.CoreRole].ConceptionHierarchy;
                    break;
                case SemanticPattern.PatternType.传递:
                    newConception = semanticNodes[pattern.CoreRole].Conception.Copy();
                    newnode.ConceptionHierarchy = semanticNodes[pattern.CoreRole].ConceptionHierarchy;
                    centerconception = newConception;

                    break;
                case SemanticPattern.PatternType.同现:
                case SemanticPattern.PatternType.顺承:
                    // Reads the conceptions array at the core role, so these two types need a
                    // non-null array.
                    Conception subconception = conceptions[pattern.CoreRole];
                    if (semanticNodes[pattern.CoreRole].Type == SliceType.语义节点)
                    {
                        // 返回左侧节点为右侧前节点的复制
                        newConception = subconception.Copy();
                    }
                    else
                    {
                        // For a non-semantic core node a fresh conception is made and linked both
                        // ways as a sub-conception of the core conception.
                        newConception = new Conception();
                        newConception.SuperConceptions.Add(subconception);
                        subconception.SubConceptions.Add(newConception);
                    }
                    // GenerateConceptionText returns the new node's Value, so Value and Text both
                    // end up equal to that value.
                    newConception.Value = GenerateConceptionText(newnode, newConception, subconception, pattern);
                    newConception.Text = newConception.Value;
                    newnode.ConceptionHierarchy = semanticNodes[pattern.CoreRole].ConceptionHierarchy;
                    break;
                case SemanticPattern.PatternType.概念集:
                    // Returns at once, named by the new node's grammar node value and skipping the
                    // shared return.
                    ConceptionSet conceptionSet = new ConceptionSet(newnode.GrammarNode.Value);
                    return conceptionSet;
                default:
                    throw new Exception("Unexpected pattern type" + pattern.ToString());
            }
        
            return  newConception;
        }
        /// <summary>
        /// Records, for each role that is not center, passed-on or 同现, the child's conception as an
        /// attribute under the role's attribute name; only 传递 patterns attach it.
        /// </summary>
        private void FillConceptionAttributes(Conception newConception, Conception centerconception, SemanticPattern pattern, SemanticNodeCollection semanticNodes,ref int attributeConflictChildRoleNumber)
        {
            Conception attachConception = null;
            // Attributes attach to the new conception itself unless a center conception is given,
            // in which case they go to its superior that matches the core role's conception.
            if (centerconception == null)
                attachConception = newConception;
            else
                attachConception = GetAttributeAttachingPoint(pattern, centerconception);

            for (int j = 0; j < pattern.Roles.Length; j++)
            {
                SemanticRole slot = pattern.Roles[j];
                switch (slot.RoleType)
                {
                    //中心角色和被传递角色 在句子层面不需要做 附加属性 处理
                    case SemanticRole.SemanticRoleType.被传递角色:
                    case SemanticRole.SemanticRoleType.中心角色:
                    case SemanticRole.SemanticRoleType.同现:
                        break;
                    default:
                        ConceptionAttribute attribute = new ConceptionAttribute();
                        attribute.Name = slot.Attribute;
                        attribute.Value = semanticNodes[j].Conception;

                        if (pattern.Type == SemanticPattern.PatternType.传递)
                        {
#region Attribute Verification
                            // FrameVerify refuses a name already present anywhere on the parent
                            // chain, and that role index is then reported as conflicting; a later
                            // conflicting role overwrites an earlier one.
                            if (FrameVerify(newConception, slot))
                            {
                                if (slot.Anchor == null)
                                    attachConception.Attributes.Add(attribute);
                                else
                                {
                                    Conception p;
                                    // With an Anchor the attribute goes to the nearest conception
                                    // on the parent chain, starting at the new one, whose value
                                    // equals the anchor; no match throws.
                                    for (p = newConception; p != null; p = p.Parent)
                                    {
                                        if (p.Value == slot.Anchor)
                                            break;
                                    }
                                    if (p == null)
                                        throw new Exception("Can't find anchor conception for pattern" + pattern);
                                    p.Attributes.Add(attribute);
                                }
                            }
                            else
                                attributeConflictChildRoleNumber = j;
#endregion
                        }
                        break;
                }
            }

        }
        /// <summary>
        /// Returns the node's Value; the conception and pattern arguments are ignored.
        /// </summary>
        private string GenerateConceptionText(SemanticNode newNode, Conception subConception, Conception superConception, SemanticPattern pattern)
        {
            return newNode.Value;

        }
        /// <summary>
        /// Builds the conception for 顺承 or 传递 patterns and then adds every attribute pattern of the
        /// pattern to it.
        /// </summary>
        private Conception MakeSemanticStar(SemanticPattern pattern, SemanticNode newnode, SemanticNodeCollection semanticNodes,ref int attributeConflictChildRoleNumber, Conception[] conceptions, string  text)
        {
            Conception newConception = null;
            switch (pattern.Type)
            {
                case SemanticPattern.PatternType.顺承:
                    // The new conception is tied to the core conception twice, by a 是一种 attribute
                    // and by a 是一种 parent connection.
                    newConception = new Conception();
                    newConception.Value = newnode.Value;
                    newConception.Text = newnode.Value;

                    newConception.Attributes.Add(new ConceptionAttribute("是一种", conceptions[pattern.CoreRole]));
                    newnode.ConceptionHierarchy = semanticNodes[pattern.CoreRole].ConceptionHierarchy;
                    newConception.Parents.Add(new Connection("是一种",newConception,conceptions[pattern.CoreRole]));
                    break;
                case SemanticPattern.PatternType.传递:
                    // 传递 works on a copy, so the attributes added below do not change the core
                    // role's conception.
                    newConception = conceptions[pattern.CoreRole].Copy();
                    newnode.ConceptionHierarchy = semanticNodes[pattern.CoreRole].ConceptionHierarchy;
                    break;
                default:
                    throw new Exception("PatternType" + pattern.Type +" not handled!");
            }

            #region 附加属性-顺承、传递二种frame中都有的	
            for (int j=0; j < pattern.AttributePatterns.Count; j++)
            {
                SemanticPattern.AttributePattern attpat = pattern.AttributePatterns[j];
                ConceptionAttribute  att = new ConceptionAttribute();

                // A relation attribute is named by the value of the conception filling the
                // relation role, otherwise by the pattern's fixed implicit name.
                if (attpat.Type == SemanticPattern.AttributePattern.AttributeType.AttributeOfRelation)
                {
                    att.Name = conceptions[attpat.RelationRole.ExplicitRole.RoleIndex].Value;
                }
                else
                    att.Name = attpat.ImplicitAttributeName;

                // The attribute's value is the conception at the incoming role's index.
                att.Value = conceptions[attpat.IncomingRole.ExplicitRole.RoleIndex];
                newConception.Attributes.Add(att);
            }
            #endregion
            return newConception;
        }
        /// <summary>
        /// Finds the superior of the center conception matching the core role's declared
        /// conception, throwing with both names when there is none.
        /// </summary>
        private Conception GetAttributeAttachingPoint(SemanticPattern pattern, Conception centerConception)
        {
            Conception attachConception;
            attachConception = centerConception.FindSuperConception(pattern.Roles[pattern.CoreRole].Conception);
            if (attachConception == null)
                throw new Exception("概念'" + centerConception + "'的上位概念格中找不到'" + pattern.Roles[pattern.CoreRole].Conception + "'类型的概念!");
            return attachConception;
        }
        /// <summary>
        /// Gathers copies of the conceptions of every role except the center role as set members,
        /// and names the set after the grammar node shared by all nodes.
        /// </summary>
        private ConceptionSet MakeConceptionSet(SemanticPattern pattern, SemanticNodeCollection semanticNodes, Conception[] conceptions)
        {
            List<Conception> members = new List<Conception>();
            for (int j = 0; j < conceptions.Length; j++)
            {
                SemanticRole.SemanticRoleType roletype = pattern.Roles[j].RoleType;
                // The loop runs over the conceptions array but reads members from the nodes, so
                // both must be at least as long as the number of roles read.
                if (roletype != SemanticRole.SemanticRoleType.中心角色)
                {
                    Conception newMember = semanticNodes[j].Conception.Copy();
                    members.Add(newMember);
                }
            }
            INodeList nodes = new SemanticGrammarNodeList(semanticNodes);
            // No common grammar node throws MembersNoCommonSuperExpcetion, which
            // MakeSemanticNodes2 catches to skip the candidate.
            Node unityNode = NodeList.Intersect(nodes);
            if (unityNode == null)
                throw new MembersNoCommonSuperExpcetion();
            ConceptionSet conceptionSet = new ConceptionSet(unityNode.Value);
            conceptionSet.Members.AddRange(members);
            MergeConceptionSetAttributes(conceptionSet);
            return conceptionSet;

        }
        /// <summary>
        /// 考察传入的conceptionSet对象，当有且只有其Members有一个成员具有extensibleAttributeName的属性是可以
        /// 修改并传递至外层conceptionSet的属性
        /// </summary>
        /// <param name="conceptionSet"></param>
        private void MergeConceptionSetAttributes(Telvenex.Mind.ConceptionSet conceptionSet)
        {
            // The index is -1 while no member has a 主体 attribute, the member's index after exactly
            // one, and -2 once a second one is found.
            int memberWithExtensibleAttributeIndex=-1;
            ConceptionAttribute extensibleAttribute=null;

            for (int i = 0; i < conceptionSet.Members.Count; i++)
            {
                Conception member = conceptionSet.Members[i];
                // Only members that are 行为 are checked, and the attribute may come from anywhere
                // in their hierarchy.
                if (member.Is("行为"))
                {
                    ConceptionAttribute att = member.FindAttributeThroughHierarchy("主体");
                    if (att != null)
                    {
                        if (extensibleAttribute == null)
                        {
                            extensibleAttribute = att;
                            memberWithExtensibleAttributeIndex = i;
                        }
                        else
                        {
                            memberWithExtensibleAttributeIndex = -2;
                        }
                    }
                }
            }
            // The attribute moves only if the set itself is 行为 and exactly one member had it; with
            // two such members the index is -2 and nothing moves.
            if (conceptionSet.Is("行为")
                && memberWithExtensibleAttributeIndex >= 0
                )
            {
                // The same attribute object is added to the set, then removed through the member's
                // hierarchy.
                conceptionSet.Attributes.Add(extensibleAttribute);
                Conception member = conceptionSet.Members[memberWithExtensibleAttributeIndex];
                member.RemoteAttributeThroughHierarchy("主体");
            }
            
        }
        /// <summary>
        /// Hashes the conception's value followed by every attribute of it and its ancestors,
        /// giving conceptions with the same value but different attributes different hashes.
        /// </summary>
        public static void CalculateConceptionHash(Conception c)
        {
            string hashText = c.Value;
            // The walk goes from the conception up the Parent chain, so its own attributes come
            // before its ancestors' and the order affects the result.
            for (Conception current = c; current != null; current = current.Parent)
            {
                // 要求属性增集必需凡是基于同一父概念体系(含空)的增集操作内的增加顺序 必需都不得一致;
                // 但同一概念个体上的同父概念体系内的增集顺序 可以相同
                if (current.Attributes.Count>0)
                {
                    // Each attribute adds its name and the stored Hash of its value, so value
                    // conceptions need their hash computed first; a value X with one attribute n
                    // whose value hash is h gives the text X|n:h.
                    foreach (ConceptionAttribute att in current.Attributes)
                        // 同现 传递 的共识共性
                        hashText += "|" + att.Name + ":" + att.Value.Hash;
                }
            }
            c.Hash = Hasher.GetHashString(hashText);
        }
        /// <summary>
        /// Returns false as soon as any conception from this one up the parent chain already holds
        /// an attribute with the slot's name, true otherwise.
        /// </summary>
        private bool FrameVerify(Conception newConception, SemanticRole slot)
        {
            for (Conception currentLayer = newConception; currentLayer != null; currentLayer = currentLayer.Parent)
            {
                ConceptionAttribute attberbute = currentLayer.Attributes[slot.Attribute];
                if (attberbute != null)
                {
                    return false;
                }
            }
            return true;
        }
#endregion
        #endregion
		#endregion
	}
}
