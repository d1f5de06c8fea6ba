/*
 * Builds candidate parent semantic nodes from a row of adjacent positions by matching their
 * conceptions against the knowledge set's patterns. CombineAndCategorize forms every ordered
 * choice of one accepted node per position. MakeSemanticNodes2 then walks the pattern tree with
 * each choice, keeping one GrammarParseState per live branch, and passes each state that rests on
 * a pattern to MakeSemanticNode. A second path, MakeSemanticNodes, pairs each node's chain of
 * parent conceptions and looks patterns up by a dash-joined key. New nodes go to the inherited PK,
 * PatternPK and AcceptNewSemanticNodes helpers, and the private helpers build conceptions,
 * attributes, conception sets and a hash signature for a pattern's roles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Semantics.Base;
using Semantics.Base.Common;
using Semantics.KnowledgeBase;
using Semantics.Base.Data;

namespace Semantics.TELRARA
{
	/// <summary>
	/// 组合器。
	/// </summary>
	internal class Combinator : PKer
	{
		/// <summary>
		/// Gets or Sets the KnowledgeSet.
		/// </summary>
		public KnowledgeSet KnowledgeSet;
		/// <summary>
		/// Passes null to the base and leaves KnowledgeSet null; MakeSemanticNodes2 and the key
		/// lookup in MakeSemanticNode dereference it, so it must be assigned before either runs.
		/// </summary>
		public Combinator():base(null) 
		{
		}

		/// <summary>
		/// Stores the knowledge set whose PatternSet is also given to the base; its PatternTree
		/// drives MakeSemanticNodes2 and its PatternSet drives the key lookup.
		/// </summary>
		public Combinator(KnowledgeSet knowledgeset):base(knowledgeset.PatternSet)
		{
            if(knowledgeset==null)
                throw new System.ArgumentNullException();
            KnowledgeSet=knowledgeset;
		}
        protected bool IsValidSemanticNode(SemanticNode semanticnode)
        {
            #region 1. Abandon node that is not valid or not type of semanticnode
            // Only the six listed slice types pass; an invalid node or any other type is rejected
            // before the possibility check.
            if (!semanticnode.IsValidNode() ||
                (semanticnode.Type != Semantics.Base.SliceType.SemanticPattern
                && semanticnode.Type != Semantics.Base.SliceType.SemanticEntity
                && semanticnode.Type != Semantics.Base.SliceType.SemanticAttribute
                && semanticnode.Type != Semantics.Base.SliceType.SemanticCoreShell
                && semanticnode.Type != Semantics.Base.SliceType.Constant
                && semanticnode.Type != Semantics.Base.SliceType.ConstantShell))
                return false;
            #endregion
            #region 2. Abandon node that left position ahead of calculated possibility
            // A zero Possibility skips the comparison. Otherwise only the first valid node at this
            // node's position is compared, and the node is rejected when that one's Possibility is
            // more than 2 higher: 7 against 4 gives 3 and fails, 6 against 4 gives 2 and passes.
            if (semanticnode.Possibility != 0)
            {
                for (int i = 0; i < semanticnode.Position.SemanticNodes.Count; i++)
                {
                    if (semanticnode.Position.SemanticNodes[i].IsValidNode())
                    {
                        if (semanticnode.Position.SemanticNodes[i].Possibility - semanticnode.Possibility > 2)
                            return false;
                        break;
                    }
                }
            }
            #endregion
            return true;
        }

		/// <summary>
		/// Combine a sequence of position, to make a cerntain number of SemanticNode
		/// </summary>
		/// <param name="parentPosision">父概念节点，generated SemanticNodes will add to its children collection</param>
		/// <param name="positions">sequence of position</param>
		/// <returns>array of SemanticNode</returns>
		public SemanticNode [] CombineAndCategorize(SemanticPosition parentPosision, params SemanticPosition [] positions)
		{
			// At most four positions are accepted, and at least one is needed because positions[0]
			// is read when the sequences are built.
			if(positions.Length>4)
				throw new Exception("节点数目"+positions.Length+"超过最多右侧节点数MaxRightNodes"+4);
			// Each element is a SemanticNodeCollection holding one node per position, in position
			// order.
			ArrayList resultSequences = MakeSemanticNodeSequences(positions);
			SemanticNodeCollection resultNodes = new SemanticNodeCollection();
			// Sequences are handled from last to first, so nodes built from later combinations
			// enter resultNodes before nodes from earlier ones.
			for (int i = resultSequences.Count-1; i>=0; i--)
			{
				SemanticNodeCollection newNodes = MakeSemanticNodes2((SemanticNodeCollection)resultSequences[i]);
				for (int j = 0; j < newNodes.Count; j++)
				{
					SemanticNode newNode = newNodes[j];
					// Validity is checked again before the second PK call, so a node that is no
					// longer valid after the first call is not compared with the parent position's
					// nodes.
					if(newNode.IsValidNode()) PK(newNode,resultNodes);
					if(newNode.IsValidNode()) PK(newNode,parentPosision.SemanticNodes);
				}
				// The batch is appended only after the PK calls, and nodes skipped as invalid are
				// appended too; PK therefore never compares a node with itself or with siblings
				// from the same sequence.
				resultNodes.AddRange(newNodes);

			}
			return resultNodes.ToArray();
		}
		private ArrayList MakeSemanticNodeSequences(SemanticPosition[] positions)
		{
            ArrayList a = new ArrayList();
			SemanticPosition p0 = positions[0];
			for (int i = 0; i < p0.SemanticNodes.Count; i++)
			{
                SemanticNode sn0 = p0.SemanticNodes[i];
                #region 1. Abandon node that is not valid or not type of semanticnode
                // The first position accepts only pattern, entity and attribute nodes; later
                // positions also accept core shells (see Combine).
                if (!sn0.IsValidNode() ||
                        (sn0.Type != Semantics.Base.SliceType.SemanticPattern
                        && sn0.Type != Semantics.Base.SliceType.SemanticEntity
                        && sn0.Type != Semantics.Base.SliceType.SemanticAttribute))
                        continue;
                #endregion
				SemanticNodeCollection nc0 = new SemanticNodeCollection();
				nc0.Add(sn0);
				a.Add(nc0);
			}
			// Each later position multiplies the sequences: 2 starting nodes and 3 accepted nodes
			// at the next position give 6 two-node sequences. A position with no accepted node
			// empties the list, and every later step stays empty.
			for(int i=1;i<positions.Length;i++)
			{
				SemanticPosition pi = positions[i];
				a = Combine(i,a,pi);
			}
			return a;
		}
		/// <summary>
		/// Extends every sequence with each accepted node of the position. The output is ordered by
		/// previous sequence first and then by node, and branches never share a collection.
		/// </summary>
		private ArrayList Combine(int role, ArrayList previousresutlElements, SemanticPosition position)
		{
			try
			{
				// new array to return
				ArrayList newresutlElements = new ArrayList();
				
				for (int i = 0; i < previousresutlElements.Count; i++)
				{
					for (int j = 0; j < position.SemanticNodes.Count; j++)
					{
						// every element in posi must be SemanticNode
						SemanticNode sn = position.SemanticNodes[j];
                        #region 1. Abandon node that is not valid or not type of semanticnode
                        // Unlike IsValidSemanticNode, constant and constant shell nodes are
                        // skipped here.
                        if (!sn.IsValidNode() ||
                            (sn.Type != Semantics.Base.SliceType.SemanticPattern
                            && sn.Type != Semantics.Base.SliceType.SemanticEntity
                            && sn.Type != Semantics.Base.SliceType.SemanticAttribute
                            && sn.Type!=Semantics.Base.SliceType.SemanticCoreShell))
                            continue;
                        #endregion
						// clone previous result sequence to add the new SemanticNode
						SemanticNodeCollection ss = new SemanticNodeCollection();
						// The previous sequence is copied before the node is added, so it stays
						// unchanged for the next node of the inner loop.
						ss.AddRange((SemanticNodeCollection)(previousresutlElements[i]));
						ss.Add(sn);
						newresutlElements.Add(ss);
					}
				}
				return newresutlElements;
			}
			catch(Exception err)
			{
				throw err;
			}
		}
        /// <summary>
        /// Generate new SemnaticNode from NodeSerial
        /// </summary>
        /// <param name="nodeSerials"></param>
        /// <returns></returns>
        public SemanticNodeCollection MakeSemanticNodes2(SemanticNodeCollection nodeSerials)
        {
            // Yields the current thread's time slice to other ready threads before matching
            // starts.
            System.Threading.Thread.Sleep(0);
            List<GrammarParseState> parseStates = new List<GrammarParseState>();

            #region 1.make GrammarParseState for first SemanticNode
            // Each node in the first semantic node's conception hierarchy that is a root key of
            // the pattern tree starts one parse state; a null lookup means no pattern starts
            // there. The hierarchy is read as dictionary entries whose values are Nodes, and
            // unlike later nodes its null check is not done.
            IEnumerator ie = nodeSerials[0].ConceptionHierarchy.GetEnumerator();
            while (ie.MoveNext())
            {
                Node node = (Node)((DictionaryEntry)ie.Current).Value;
                PatternTreeNode subPatternTreeNode = this.KnowledgeSet.PatternSet.PatternTree[node.Id];
                if (subPatternTreeNode != null)
                {
                    GrammarParseState gps = new GrammarParseState();
                    gps.Conceptions.Add(nodeSerials[0].Conception);
                    gps.NodeSerials.Add(node);
                    gps.PatternTreeNode = subPatternTreeNode;

                    parseStates.Add(gps);
                }
            }
            #endregion

            #region 2.combine with other SemanticNode
            // Each further semantic node advances all states one level in the pattern tree. States
            // that cannot advance drop out, and one state can split into several when more than
            // one hierarchy node matches.
            for (int i = 1; i < nodeSerials.Count; i++)
            {
                parseStates = Combine(nodeSerials[i], parseStates);
            }
            #endregion

            #region Make SemanticNode using PatternTreeNode

            SemanticNodeCollection finalCollection = new SemanticNodeCollection();
            SemanticNodeCollection newCollection = new SemanticNodeCollection();
            // Only states resting on a pattern tree node that carries a Pattern become semantic
            // nodes; intermediate tree nodes are skipped.
            for (int i = 0; i < parseStates.Count; i++)
            {
                GrammarParseState cgps = parseStates[i];
                if (cgps.PatternTreeNode.Pattern != null)
                {
                    SemanticNode newnode;
                    try
                    {
                        // The state's parallel Conceptions and NodeSerials lists, one entry per
                        // semantic node, supply each child connection's conception and node;
                        // NodeSerials is a NodeList, hence the cast.
                        newnode=this.MakeSemanticNode(cgps.PatternTreeNode.Pattern, nodeSerials,cgps.Conceptions.ToArray(),(INodeList)cgps.NodeSerials);
                        // newCollection is handed to AcceptNewSemanticNodes with each new node in
                        // turn, while finalCollection gathers the nodes that are returned.
                        AcceptNewSemanticNodes(newCollection, newnode);
                        finalCollection.Add(newnode);
                    }
                    catch(MembersNoCommonSuperExpcetion mncs)
                    {
                        string sss = mncs.Message;
                        continue;
                    }
                }
            }
            #endregion

            return finalCollection;
        }
        /// <summary>
        /// Advances every state by one semantic node into a new list and leaves the input states
        /// unmodified.
        /// </summary>
        private List<GrammarParseState> Combine(SemanticNode node, List<GrammarParseState> parseStates)
        {
            #region condition check
            // The null check runs for every node, including attribute nodes whose hierarchy is not
            // used below.
            if(node.ConceptionHierarchy==null)
                throw new ArgumentException("ConceptionHierarchy is NULL!");

            #endregion
            List<GrammarParseState> newParseStates = new List<GrammarParseState>();
            for (int i = 0; i < parseStates.Count; i++)
			{
                GrammarParseState gps = parseStates[i];
                // An attribute node is matched only through its own conception's Node and not
                // through its hierarchy, so it yields at most one new state per existing state.
                if (node.Type == SliceType.SemanticAttribute)
                {
                    #region for attribute semanticnodes,create node directly
                    Node newNode = node.Conception.Node;
                    PatternTreeNode subPatternTreeNode = gps.PatternTreeNode.Children[newNode.Id];
                    if (subPatternTreeNode != null)
                    {
                        GrammarParseState newgps = new GrammarParseState(gps);
                        newgps.Conceptions.Add(node.Conception);
                        newgps.NodeSerials.Add(newNode);
                        newgps.PatternTreeNode = subPatternTreeNode;
                        newParseStates.Add(newgps);
                    }
                    #endregion
                }
                else
                {
                    // Any other node tries every node in its hierarchy as the next child in the
                    // pattern tree; a state with two matching hierarchy nodes becomes two states.
                    IEnumerator ie = node.ConceptionHierarchy.GetEnumerator();
                    while (ie.MoveNext())
                    {
                        Node newNode = (Node)((DictionaryEntry)ie.Current).Value;
                        PatternTreeNode subPatternTreeNode = gps.PatternTreeNode.Children[newNode.Id];
                        if (subPatternTreeNode != null)
                        {
                            // The copy constructor duplicates both lists but not PatternTreeNode,
                            // which is set right after.
                            GrammarParseState newgps = new GrammarParseState(gps);
                            newgps.Conceptions.Add(node.Conception);
                            newgps.NodeSerials.Add(newNode);
                            newgps.PatternTreeNode = subPatternTreeNode;
                            newParseStates.Add(newgps);
                        }
                    }
                }
			}
            return newParseStates;
        }

        #region GrammarParseState
        /// <summary>
        /// One branch of the pattern tree walk: the tree node reached so far plus, in matching
        /// order, the conception and the hierarchy node consumed for each semantic node.
        /// </summary>
        private class GrammarParseState
        {
            public PatternTreeNode PatternTreeNode;
            public List<Conception> Conceptions = new List<Conception>();
            public List<Node> NodeSerials = new NodeList();
            public GrammarParseState()
            {

            }
            /// <summary>
            /// Copies the previous state's lists into fresh lists so sibling branches grow
            /// independently; PatternTreeNode stays null until the caller sets it.
            /// </summary>
            public GrammarParseState(GrammarParseState previous)
            {
                this.Conceptions.AddRange(previous.Conceptions);
                this.NodeSerials.AddRange(previous.NodeSerials);
            }
            public override string ToString()
            {
                // Dereferences PatternTreeNode, so it must be set.
                return this.PatternTreeNode.ToString();
            }
        }
        #endregion

		/// <summary>
		/// Builds a new SemanticNode dependent on its NodeSerial
		/// </summary>
		/// <param name="nodeSerials">serial of Nodes</param>
		/// <returns></returns>
		public SemanticNodeCollection MakeSemanticNodes(SemanticNodeCollection nodeSerials)
		{
			// Enumerates every combination of one conception taken from each node's
			// own-plus-ancestor chain and builds nodes from the combinations that name a pattern.
			// nodeSerials needs at least two entries, because index 1 is always read.
			try
			{
				SemanticNodeCollection	resultNodes		= new SemanticNodeCollection();
				ArrayList currentsequences	= new ArrayList();
		
				Conception conceptionSequence = nodeSerials[0].Conception;
                // A first node without a conception yields an empty collection.
                if (conceptionSequence == null)
                    return resultNodes;
				// Starts one single-element sequence for the first conception and for each
				// ancestor up the Parent chain: A with parent B and root C gives [A], [B], [C].
				while(true)
				{
					ArrayList sequence = new ArrayList();
					sequence.Add(conceptionSequence);
					currentsequences.Add(sequence);
					if(conceptionSequence.Parent==null)
					{
						break;
					}
					else
					{
						conceptionSequence = conceptionSequence.Parent;
					}
				}
				SemanticNode previousNode = null;
				// Extends those sequences with node 1, then recursively with the rest; chains of
				// length 3 and 2 give 6 two-element sequences such as [A,X], [A,Y], [B,X].
				ArrayList newconceptionsequences = MakeConceptionSequence(1,nodeSerials,currentsequences);
				for (int i = 0; i < newconceptionsequences.Count; i++)
				{
					ArrayList conceptionsequence = (ArrayList)newconceptionsequences[i];
                    SemanticNodeCollection newNodes = MakeSemanticNode(nodeSerials, (Conception[])conceptionsequence.ToArray(typeof(Conception)));
                    if (newNodes!=null &&newNodes.Count > 0)
                    {
                        // The node returned by AcceptNewSemanticNodes is passed back as
                        // previousNode for the next batch.
                        previousNode=AcceptNewSemanticNodes(previousNode, newNodes);
						resultNodes.AddRange(newNodes);
                    }
				}
				return resultNodes;
			}
			catch(Exception err)
			{
				throw err;
			}
		}
		/// <summary>
		/// Appends each conception on node sn's ancestor chain to a copy of every current sequence,
		/// then recurses to the next node until the last index is done.
		/// </summary>
		private ArrayList MakeConceptionSequence(int sn, SemanticNodeCollection semanticNodes , ArrayList currentsequences)
		{
			ArrayList newConceptionSequences = new ArrayList();
			for (int i = 0; i < currentsequences.Count; i++)
			{
				ArrayList cs = (ArrayList)currentsequences[i];
				Conception conception= semanticNodes[sn].Conception;
                // The conception is the same for every sequence, so a null conception at any node
                // skips them all and the final result is empty.
                if (conception == null)
                    continue;
                while (true)
				{
					ArrayList sequence = new ArrayList();
					for (int j = 0; j < cs.Count; j++)
					{
						sequence.Add(cs[j]);
					}
					sequence.Add(conception);
					newConceptionSequences.Add(sequence);
					if(conception.Parent==null)
					{
						break;
					}
					else
					{
						conception = conception.Parent;
					}
				}
			}
			// Recursion stops after the last node; each level multiplies the count by that node's
			// chain length.
			if(sn==semanticNodes.Count-1)
				return newConceptionSequences;
			else
				return MakeConceptionSequence(sn+1,semanticNodes,newConceptionSequences);
		}
		private SemanticNodeCollection MakeSemanticNode(SemanticNodeCollection semanticNodes, Conception[] conceptions)
		{

			// Joins the conceptions' Values with '-' into a key, such as 'A-B-C', and builds at
			// most one node from the pattern stored under it.
			string key=conceptions[0].Value;
			for (int i = 1; i < conceptions.Length;i++)
			{
				key=key+"-"+conceptions[i].Value;
			}
			SemanticNodeCollection newcol = new SemanticNodeCollection();
			// PatternSet is checked only after the key is built; a missing set throws.
			if(this.KnowledgeSet.PatternSet==null)
				throw new Exception("PatterSet didn't set!");
			SemanticPattern semanticPattern = this.KnowledgeSet.PatternSet.FindSemanticPattern(key);
			if(semanticPattern!=null)
			{
				SemanticNode newNode =  MakeSemanticNode(semanticPattern, semanticNodes, conceptions);
				newcol.Add(newNode);
				// The four-argument overload can already call PatternPK under its own condition,
				// so it may run a second time here for the same node.
				PatternPK(newNode,semanticPattern);
			}
			return newcol;
		}
		/// <summary>
		/// Makes a new SemanticNode using pattern and its children SemanticNode collection and corresponding Conception array.
		/// </summary>
		/// <param name="pattern">The SemanticPattern.</param>
		/// <param name="semanticNodes">Children SemanticNode collection.</param>
		/// <param name="conceptions">Corresponding Conception array</param>
		/// <returns></returns>
		public SemanticNode MakeSemanticNode(SemanticPattern pattern, SemanticNodeCollection semanticNodes, Conception[] conceptions)
		{
			// Delegates with no Node list, so connections get conceptions but no Node.
			return MakeSemanticNode(pattern,semanticNodes,conceptions,null);
		}
        /// <summary>
        /// Builds an entity node whose children are semanticNodes in role order and links each
        /// child through a connection carrying that role's data.
        /// </summary>
        public SemanticNode MakeSemanticNode(SemanticPattern pattern, SemanticNodeCollection semanticNodes, Conception[] conceptions,INodeList nodes)
        {
            #region condition check
            // One child per pattern role is required; conceptions and nodes, when given, must also
            // have at least that many entries.
            if (semanticNodes.Count != pattern.Roles.Length)
                throw new System.ArgumentOutOfRangeException("nodes collection and pattern mismatch");
            #endregion

            #region 0 初始化
            SemanticNode newnode = null;
            newnode = new SemanticNode();
            newnode.Type = SliceType.SemanticEntity;
            newnode.Pattern = pattern;
            newnode.Children.Clear();
            newnode.Value = null;
            #endregion
            #region 1 加入子节点并为子节点赋值
            for (int i = 0; i < pattern.Roles.Length; i++)
            {
                // Add Children
                SemanticNode sn = semanticNodes[i];
                // Each connection records the role index and the role's attribute, plus the
                // matching conception and node when they are supplied.
                SemanticConnection sc = newnode.AddChildNode(sn); // 接受子节点，并建立联系，建立角色联系，填充角色的类型和属性
                SemanticRole role = pattern.Roles[i];
                sc.Role = i;
                sc.Attribute = role.Attribute;
                if(conceptions!=null)sc.Conception = conceptions[i];
                if (nodes != null) sc.Node = nodes[i];
                // Each non-core child's SenseLeafNode registers the connection as a terminating
                // super node; the core child is left out.
                if (i != pattern.CoreRole)
                {
                    SemanticNode nn = sn.SenseLeafNode;
                    nn.AddSenseTerminateSuperNode(sc);
                }
            }
            #endregion
            #region 2.
            int attributeConflictChildRoleNumber = -1;
            #endregion
            #region 处理属性冲突 -1表示没有冲突
            // attributeConflictChildRoleNumber==-1 means no attribute Conflict
            if (attributeConflictChildRoleNumber != -1)
                newnode.AttributeConflict = semanticNodes[attributeConflictChildRoleNumber];
            #endregion
            #region 程序可能寸端点（辅助pk？）
            // PatternPK runs only when the first child has a position and the new node's
            // Possibility is not 1.
            if (semanticNodes[0].Position != null && newnode.Possibility != 1)
                this.PatternPK(newnode, pattern);
            #endregion
            return newnode;
        }
        /// <summary>
        /// Chooses the new node's conception by pattern type and sets its ConceptionHierarchy in
        /// every case but List; text is used only by Star patterns.
        /// </summary>
        private Conception MakeNodeConception(SemanticPattern pattern, SemanticNode newnode, SemanticNodeCollection semanticNodes, ref int attributeConflictChildRoleNumber, Conception[] conceptions,string text)
        {
            #region testcheck:util KnowledgeSet is set
            // Throws when no knowledge set is assigned, before any pattern type is examined.
            if (this.KnowledgeSet == null)
                throw new Exception("Combinator.KnowledgeSet is not set!");
            #endregion
            #region 生成概念实例
            Conception newConception = null;
            Conception centerConception = null;
            switch (pattern.Type)
            {
                // (sense * sense)nounstar
                case SemanticPattern.PatternType.Star:
                    // Star: a new conception from the pattern's conception; the hierarchy is built
                    // from the pattern's Node when present, otherwise from the new conception.
                    newConception = new Conception(pattern.Conception);
                    newConception.Text = text;
                    newConception.Node = pattern.ConceptionNode;
                    if(newConception.Node==null)
                        newnode.ConceptionHierarchy = KnowledgeSet.MakeConceptionHierarchy(newConception);
                    else
                        newnode.ConceptionHierarchy = KnowledgeSet.MakeConceptionHierarchy(newConception.Node);
                    break;
                // overlap (nounstar)
                case SemanticPattern.PatternType.Overlap:
                    // Overlap: a copy of the core child's conception, sharing the core child's
                    // hierarchy.
                    newConception=semanticNodes[pattern.CoreRole].Conception.Copy();
                    centerConception = newConception;
                    #region 2004.10.18 修改，将SemanticCoreShell型节点的ConceptionHierarchy 传递
                    newnode.ConceptionHierarchy = semanticNodes[pattern.CoreRole].ConceptionHierarchy;
                    #endregion
                    break;
                // semanticcoreshell or constantshell
                case SemanticPattern.PatternType.CoreShell:
                case SemanticPattern.PatternType.ConstantShell:
                    Conception coreSubConception = conceptions[pattern.CoreRole];
                    // Shells: a non-entity core gets a fresh conception linked both ways as a
                    // sub-conception of the core's conception, while an entity core is copied.
                    // Either way Value and Text come from the node's Value through
                    // GenerateConceptionText.
                    if (semanticNodes[pattern.CoreRole].Type != SliceType.SemanticEntity)
                    {
                        newConception = new Conception();
                        newConception.SuperConceptions.Add(coreSubConception);
                        coreSubConception.SubConceptions.Add(newConception);
                    }
                    else
                        newConception = coreSubConception.Copy();
                    newConception.Value=GenerateConceptionText(newnode, newConception, coreSubConception, pattern);
                    newConception.Text=newConception.Value;
                    #region 2004.10.18 修改，将SemanticCoreShell型节点的ConceptionHierarchy 传递
                    newnode.ConceptionHierarchy = semanticNodes[pattern.CoreRole].ConceptionHierarchy;
                    #endregion
                    break;
                // cross substep
                case SemanticPattern.PatternType.CrossSubStep:  // 本位
                    // CrossSubStep: a copy of the core child's conception, which also serves as
                    // the center conception.
                    centerConception = semanticNodes[pattern.CoreRole].Conception.Copy();
                    #region 2004.10.18 修改，将SemanticCoreShell型节点的ConceptionHierarchy 传递
                    newnode.ConceptionHierarchy = semanticNodes[pattern.CoreRole].ConceptionHierarchy;
                    #endregion
                    newConception =centerConception;
                    break;
                // pattern list
                case SemanticPattern.PatternType.List:
			        // List returns at once with a conception set named after the node's grammar
			        // node Value and leaves ConceptionHierarchy unset.
			        ConceptionSet newConceptionSet = new ConceptionSet(newnode.GrammarNode.Value);
                    return newConceptionSet;
                    default:
                    throw new System.Exception("Unexpected pattern type" + pattern.ToString());
            }
            #endregion
            return newConception;
        }
        /// <summary>
        /// 填充概念属性
        /// </summary>
        /// <param name="newConception"></param>
        /// <param name="centerConception"></param>
        /// <param name="pattern"></param>
        /// <param name="semanticNodes"></param>
        /// <param name="attributeConflictChildRoleNumber"></param>
        private void FillConceptionAttributes(Conception newConception, Conception centerConception, SemanticPattern pattern, SemanticNodeCollection semanticNodes, ref int attributeConflictChildRoleNumber)
        {
            // Without a center conception attributes attach to newConception itself; otherwise
            // they attach to the center's super conception that matches the core role's
            // conception, and a missing match throws.
            Conception attachingPoint = null;
            if (centerConception == null)
                attachingPoint = newConception;
            else
                attachingPoint = GetAttributeAttachingPoint(pattern, centerConception);
            for (int i = 0; i < pattern.Roles.Length; i++)
            {
                SemanticRole slot = pattern.Roles[i];
                // Core, head and end roles add no attribute; each other role's attribute takes its
                // name from the role and its value from the child's conception.
                switch (slot.RoleType)
                {
                    case SemanticRole.SemanticRoleType.Core:
                    case SemanticRole.SemanticRoleType.Head:
                    case SemanticRole.SemanticRoleType.End:
                        break;
                    default:
                        ConceptionAttribute newAttribute = new ConceptionAttribute();
                        newAttribute.Name = slot.Attribute;
                        newAttribute.Value = semanticNodes[i].Conception;
                        // 动词造概念的时候，才能给概念赋属性
                        if (pattern.Type == SemanticPattern.PatternType.CrossSubStep)
                        {
                            // Only CrossSubStep patterns attach attributes. FrameVerify fails when
                            // newConception or an ancestor already holds an attribute of this
                            // name, and the role index is then recorded as the conflict instead,
                            // the last such role winning.
                            if (FrameVerify(newConception, slot)) 	// Redundant attributes
                            {
                                // 如果角色的锚点是null，则属性直接加在攀附点上
                                if (slot.Anchor == null)
                                    attachingPoint.Attributes.Add(newAttribute);
                                else
                                {
                                    // With an anchor, walks up from newConception to the first
                                    // conception whose Value equals the anchor and attaches there;
                                    // reaching the root without a match throws.
                                    Conception c = newConception;
                                    while (c != null)
                                    {
                                        if (c.Value == slot.Anchor)
                                            break;
                                        c = c.Parent;
                                    }
                                    if (c == null)
                                        throw new Exception("Can't find anchor conception for pattern" + pattern);
                                    c.Attributes.Add(newAttribute);
                                }
                            }
                            else
                                attributeConflictChildRoleNumber = i;		// slot.RoleNumber
                        }
                        break;
                }
            }
        }
        private string GenerateConceptionText(SemanticNode newNode, Conception subConception, Conception superConception, SemanticPattern pattern)
        {
            // Returns the node's Value; the two conceptions and the pattern are not read.
            return newNode.Value;
        }
        /// <summary>
        /// 造了概念实例
        /// </summary>
        /// <param name="pattern"></param>
        /// <param name="newnode"></param>
        /// <param name="semanticNodes"></param>
        /// <param name="attributeConflictChildRoleNumber"></param>
        private Conception MakeSemanticStar(SemanticPattern pattern, SemanticNode newnode, SemanticNodeCollection semanticNodes, ref int attributeConflictChildRoleNumber,Conception[] conceptions,string text)
        {
            // Builds a conception only for core shell and cross substep patterns, then adds one
            // attribute per attribute pattern.
            Conception newConception = null;
            switch (pattern.Type)
            {
                case SemanticPattern.PatternType.CoreShell:
                    // Core shell: a new conception named by the node's Value and tied to the core
                    // role's conception both by a '是一种' attribute and by a '是一种' parent
                    // connection; it shares the core child's hierarchy.
                    newConception = new Conception();
                    newConception.Value = newnode.Value;
                    newConception.Text = newnode.Value;
                    newConception.Attributes.Add(new ConceptionAttribute("是一种",conceptions[pattern.CoreRole]));
                    newnode.ConceptionHierarchy = semanticNodes[pattern.CoreRole].ConceptionHierarchy;
                    newConception.Parents.Add(new Connection("是一种",newConception,conceptions[pattern.CoreRole]));
                    break;
                case SemanticPattern.PatternType.CrossSubStep:
                    // CrossSubStep: a copy of the core role's conception, with the core child's
                    // hierarchy.
                    newConception=conceptions[pattern.CoreRole].Copy();
                    newnode.ConceptionHierarchy = semanticNodes[pattern.CoreRole].ConceptionHierarchy;
                    break;
                default:
                    throw new Exception("PatternType" + pattern.Type + " not handled!");
            }
            for (int i = 0; i < pattern.AttributePatterns.Count; i++)
            {
                SemanticPattern.AttributePattern attributePattern = (SemanticPattern.AttributePattern)pattern.AttributePatterns[i];
                ConceptionAttribute attribute = new ConceptionAttribute();
                // An explicit attribute is named by the Value of the relation role's conception;
                // otherwise the pattern's implicit name is used. The value is the incoming role's
                // conception, so relation role 1 whose conception Value is 'R' and incoming role 2
                // give R = conceptions[2].
                if (attributePattern.Type == SemanticPattern.AttributePattern.AttributeType.Attribute)
                {
                    attribute.Name = conceptions[attributePattern.RelationRole.ExplicitRole.RoleIndex].Value;
                }
                else
                    attribute.Name = attributePattern.ImplicitAttributeName;
                attribute.Value = conceptions[attributePattern.IncomingRole.ExplicitRole.RoleIndex];
                newConception.Attributes.Add(attribute);
            }
            return newConception;
        }
        /// <summary>
        /// 获取属性的攀附点。
        /// </summary>
        /// <param name="pattern">SemanticPattern instance.</param>
        /// <param name="centerConception">The specified Conception to start.</param>
        /// <returns></returns>
        private Conception GetAttributeAttachingPoint(SemanticPattern pattern, Conception centerConception)
        {
            // Searches the center conception's super conceptions for the core role's declared
            // conception; if none is found it throws with both conceptions in the message.
            Conception returnValue = centerConception.FindSuperConception(pattern.Roles[pattern.CoreRole].Conception);
            if (returnValue == null)
                throw new Exception("概念'" + centerConception + "'的上位概念格中找不到'" + pattern.Roles[pattern.CoreRole].Conception + "'类型的概念!");
            return returnValue;
        }
        /// <summary>
        /// 打包实例实际调用程序。
        /// </summary>
        /// <param name="pattern"></param>
        /// <param name="semanticNodes"></param>
        /// <param name="conceptions"></param>
        /// <returns></returns>
        private ConceptionSet MakeConceptionSet(SemanticPattern pattern, SemanticNodeCollection semanticNodes, Conception[] conceptions)
        {
            List<Conception> list = new List<Conception>();
            for (int i = 0; i < conceptions.Length; i++)
            {
                // End roles are skipped; each other role adds a copy of its child's conception, so
                // members follow role order.
                switch (pattern.Roles[i].RoleType)
                {
                    case SemanticRole.SemanticRoleType.End:
                        continue;
                }
                Conception c = semanticNodes[i].Conception.Copy();
                list.Add(c);
            }
            // The common Node comes from intersecting the grammar nodes of all children, end roles
            // included; if they have none in common, MembersNoCommonSuperExpcetion is thrown.
            SemanticGrammarNodeList list2=new SemanticGrammarNodeList(semanticNodes);
            Node node=NodeList.Intersect(list2);
            if(node==null)
                throw new MembersNoCommonSuperExpcetion();
            // The set is named by the common Node's Value, and its subject attributes are merged
            // afterwards.
            ConceptionSet returnValue = new ConceptionSet(node.Value);
            returnValue.Members.AddRange(list);
            MergeConceptionSetAttributes(returnValue);
            return returnValue;
        }
        private void MergeConceptionSetAttributes(ConceptionSet conceptionSet)
        {
            // optimize conception set
            // if range of subject is not one, do nothing
            // if range of subject is one, push subject conditions to conceptions in conceptionset and delete subject conception in the set
            int subjectindex = -1;
            ConceptionAttribute subjectCondition = null;
            // subjectindex ends as -1 when no '行为' member has a '主体' attribute, as that member's
            // index when exactly one does, and as -2 when two or more do; subjectCondition keeps
            // the first one found.
            for (int i = 0; i < conceptionSet.Members.Count; i++)
            {
                Conception c = conceptionSet.Members[i];
                if (c.Is("行为"))
                {
                    ConceptionAttribute a = c.FindAttributeThroughHierarchy("主体");
                    if (a != null)
                    {
                        if (subjectCondition == null)
                        {
                            subjectCondition = a;
                            subjectindex = i;
                        }
                        else
                        {
                            subjectindex = -2;
                        }
                    }
                }
            }

            // Only a set that is itself '行为' with exactly one such member takes over the
            // attribute, which is then removed from that member through its hierarchy; members
            // [run with 主体 X, eat without] move X's condition to the set.
            if (conceptionSet.Is("行为") && subjectindex >= 0)
            {
                conceptionSet.Attributes.Add(subjectCondition);
                Conception subjectConception = conceptionSet.Members[subjectindex];
                subjectConception.RemoteAttributeThroughHierarchy("主体");
            }
        }
        /// <summary>
        /// 计算Conception的Hash值
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static void CalculateConceptionHash(Conception  c)
        {
            // The signature starts with the Value and appends '|name:hash' for each attribute on
            // the conception and then on each ancestor: Value 'A' with one attribute 'n' whose
            // value has Hash 'h' gives 'A|n:h'. Attribute values' Hash are read as they stand, so
            // those hashes should be calculated before this one.
            string signature = c.Value;

            for (Conception current = c; current != null; current = current.Parent)
            {
                if (current.Attributes.Count > 0)
                {
                    foreach (ConceptionAttribute a in current.Attributes)
                        signature = signature + "|" + a.Name + ":" + a.Value.Hash;
                }
            }
            c.Hash=Hasher.GetHashString(signature);
        }
        /// <summary>
        /// 定槽
        /// </summary>
        /// <param name="newConception"></param>
        /// <param name="slot"></param>
        /// <returns></returns>
        private bool FrameVerify(Conception newConception, SemanticRole slot)
        {
            // 检查上位概念中有没有已经存在的此属性
            for (Conception c = newConception; c != null; c = c.Parent)
            {
				// Looks the role's attribute up by name on newConception and on each ancestor; any
				// hit means the slot is already filled and returns false.
				ConceptionAttribute attribute = c.Attributes[slot.Attribute];
				if (attribute != null)
                {
                    // attribute already exist
                    return false;
                }
			}
			return true;
        }

        /// <summary>
        /// Public exception that carries only a message.
        /// </summary>
        public sealed class ConceptionSequenceException : Exception
        {
            public ConceptionSequenceException(string message)
                : base(message)
            {
            }
        }
        /// <summary>
        /// Thrown by MakeConceptionSet when the children share no common Node; MakeSemanticNodes2
        /// catches it to skip a parse state.
        /// </summary>
        private class MembersNoCommonSuperExpcetion : Exception
        {
            public MembersNoCommonSuperExpcetion() : base()
            {
            }
        }
	}
}
