/*
 * Refines semantic patterns by clustering the grammar nodes that fill each role of a pattern's
 * instances into one lattice per role, letting a user choose narrower role nodes in dialogs, and
 * moving matching instances onto the resulting patterns. Refine and RefineInstance set the shared
 * Pattern and Lattices fields first, and PatternRefineDialog reads them back through this refiner,
 * so that order must hold. Chosen patterns are reused if already stored, or else inserted and
 * enrolled, and the original-to-refined link is written to the database. Moving an instance can
 * change its grammar node, which may re-match and move its parent in turn. Each touched sentence
 * tree is saved as revised XML.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Telvenex.Mind;
using Telvenex.Mind.Pattern;
using Telvenex.Mind.DataAccess;
using Pyramid;
using Pyramid.Learn;
using KnowledgeBase.UI;
using KnowledgeBase;
using Semantics;
using Semantics.Base;
using SemanticNode = Telvenex.Mind.SemanticNode;

namespace KnowledgeBase.Pattern
{
    /// <summary>
    /// Holds the pattern under refinement and its per-role lattices between the dialog calls.
    /// </summary>
    public class PatternRefiner
    {
        /// <summary>
        /// Gives access to the corpus, so a moved instance's sentence node can be found by its
        /// sentence id.
        /// </summary>
        private KnowledgeSet KnowledgeSet;

        public SemanticPatternSet PatternSet;

        /// <summary>
        /// The pattern being refined. MakeRefinedPattern copies it, so Refine or RefineInstance
        /// must set it before the dialog calls back.
        /// </summary>
        public SemanticPattern Pattern;

        /// <summary>
        /// One lattice per role position: Lattices[i] holds the grammar nodes seen in role i,
        /// together with all their ancestors.
        /// </summary>
        public List<Lattice> Lattices;

        public PatternRefiner(KnowledgeSet knowledgeset, SemanticPatternSet patternset)
        {
            KnowledgeSet = knowledgeset;
            PatternSet = patternset;
        }

        /// <summary>
        /// Looks up the ambiguous patterns recorded for a conception sequence. A sequence with no
        /// entry throws.
        /// </summary>
        private void RefinePattern(string conceptionsequence)
        {
            List<SemanticPattern> patterns = (List<SemanticPattern>)PatternSet.PatternAmbiguitiesList[conceptionsequence];
            if (patterns == null)
                throw new ArgumentException("conception sequence has no patterns!");
        }

        #region Refine

        /// <summary>
        /// Each pattern is refined in turn, and each one opens its own refine dialog.
        /// </summary>
        public void Refine(List<SemanticPattern> patterns)
        {
            for (int i = 0; i < patterns.Count; i++)
            {
                Refine(patterns[i]);
            }
        }

        public void Refine(SemanticPattern pattern)
        {
            Pattern = pattern;
            // Lattices are rebuilt from this pattern's current instances, so they replace any left
            // from an earlier call.
            Lattices = ClusterInstances(pattern);
            PatternRefineDialog refinedlg = new PatternRefineDialog(this);
            // Cancelling leaves the pattern set and all instances unchanged.
            if (refinedlg.ShowDialog() != DialogResult.OK)
                return;

            RefinePatternWith(pattern, refinedlg.RefinedPatterns);
        }

        /// <summary>
        /// Copies Pattern and overwrites role i with rolenodes[i], using the node's Value as both
        /// attribute and conception. rolenodes must not be longer than the pattern's roles. The
        /// instances list is appended to, so pass an empty list to get only the instances that fit
        /// every chosen node.
        /// </summary>
        public SemanticPattern MakeRefinedPattern(List<Node> rolenodes, List<SemanticNode> instances)
        {
            SemanticPattern refinedpattern = Pattern.Copy();
            for (int i = 0; i < rolenodes.Count; i++)
            {
                Node node = rolenodes[i];
                refinedpattern.Roles[i].Node = node;
                refinedpattern.Roles[i].Attribute = node.Value;
                refinedpattern.Roles[i].AttributeNameNode = node;
                refinedpattern.Roles[i].Conception = node.Value;
            }
            refinedpattern.RebuildPatternString();
            CalculateInstances(refinedpattern, instances);

            return refinedpattern;
        }

        /// <summary>
        /// Unlike MakeRefinedPattern, this starts from an empty pattern, so only the roles and the
        /// rebuilt pattern string come from the nodes.
        /// </summary>
        public SemanticPattern CreatePattern(List<Node> rolenodes)
        {
            SemanticPattern pattern = new SemanticPattern();
            List<SemanticRole> roles = new List<SemanticRole>();
            for (int i = 0; i < rolenodes.Count; i++)
            {
                Node node = rolenodes[i];
                SemanticRole role = new SemanticRole();
                role.Node = node;
                role.Attribute = node.Value;
                role.AttributeNameNode = node;
                role.Conception = node.Value;
                roles.Add(role);
            }
            pattern.Roles = roles.ToArray();
            pattern.RebuildPatternString();

            return pattern;
        }

        /// <summary>
        /// Intersects the instance lists of the chosen node in each role's lattice. For example, if
        /// the role 0 node lists {A,B,C} and the role 1 node lists {B,C,D}, the result is {B,C}.
        /// IncreaseCount adds an instance to every ancestor, so a general node's list covers its
        /// descendants.
        /// </summary>
        private void CalculateInstances(SemanticPattern refinedpattern, List<SemanticNode> instances)
        {
            LatticeNode node = Lattices[0][refinedpattern.Roles[0].Node.Id];
            instances.AddRange(((PatternNodeCount)node.Value).Instances);
            for (int i = 1; i < refinedpattern.Roles.Length; i++)
            {
                LatticeNode n = Lattices[i][refinedpattern.Roles[i].Node.Id];
                List<SemanticNode> ins = ((PatternNodeCount)n.Value).Instances;
                // The loop runs backwards so that RemoveAt does not shift elements that are still
                // to be checked.
                for (int j = instances.Count - 1; j >= 0; j--)
                {
                    if (!ins.Contains(instances[j]))
                        instances.RemoveAt(j);
                }
            }
        }

        /// <summary>
        /// Enumerates every combination of one lattice node per role and collects the ambiguous
        /// patterns stored for each. With 3 nodes in role 0 and 2 in role 1 there are 6 lookups.
        /// Recursion starts at Lattices[1], so at least two lattices are required.
        /// </summary>
        public List<SemanticPattern> ClusterInstances()
        {
            List<SemanticPattern> patterns = new List<SemanticPattern>();
            for (int i = 0; i < Lattices[0].Nodes.Count; i++)
            {
                List<LatticeNode> sequence = new List<LatticeNode>();
                sequence.Add(Lattices[0].Nodes[i]);
                ClusterInstances(1, sequence, patterns);
            }

            return patterns;
        }

        /// <summary>
        /// sequence works as a shared stack that holds one node per role processed so far. A
        /// complete sequence is looked up only at the last role.
        /// </summary>
        private void ClusterInstances(int currentRole, List<LatticeNode> sequence, List<SemanticPattern> patterns)
        {
            for (int i = 0; i < Lattices[currentRole].Nodes.Count; i++)
            {
                sequence.Add(Lattices[currentRole].Nodes[i]);
                if (currentRole == Lattices.Count - 1)
                {
                    List<SemanticPattern> pats = LookupPattern(sequence);
                    if (pats != null)
                        patterns.AddRange(pats);
                }
                else
                    ClusterInstances(currentRole + 1, sequence, patterns);
                // Pops the node pushed for this role. Deeper calls have already popped theirs, so
                // index currentRole is the last element.
                sequence.RemoveAt(currentRole);
            }
        }

        /// <summary>
        /// Wraps the sequence as an INodeList of grammar nodes and walks the pattern tree. It
        /// returns null when no tree node matches that sequence.
        /// </summary>
        private List<SemanticPattern> LookupPattern(List<LatticeNode> sequence)
        {
            NodeListOfLatticeNode nodelist = new NodeListOfLatticeNode(sequence);
            PatternTreeNode t = PatternSet.GetPatternTreeNode(nodelist);
            if (t == null)
                return null;
            return t.AmbiguousPatterns;
        }

        /// <summary>
        /// Each refined pattern is stored and linked with interactive set to false. Each one may
        /// still show its own instance confirmation dialog.
        /// </summary>
        private void RefinePatternWith(SemanticPattern originalpattern, List<SemanticPattern> refinedpatterns)
        {
            for (int i = 0; i < refinedpatterns.Count; i++)
            {
                SemanticPattern refinedpattern = refinedpatterns[i];
                RefinePatternWith(originalpattern, refinedpattern, false);
            }
        }

        private void RefinePatternWith(SemanticPattern originalpattern, SemanticPattern refinedpattern, bool interactive)
        {
            // A stored pattern with the same conception and sequence replaces the argument, so
            // duplicates are not inserted. Later steps then work on the stored object.
            SemanticPattern stored = PatternSet.GetPattern(refinedpattern.Conception, refinedpattern.ConceptionSequence);
            if (stored != null)
                refinedpattern = stored;
            else
            {
                refinedpattern.PatternId = PatternSet.coSemanticPattern.InsertPattern(refinedpattern);
                PatternSet.EnrollPattern(refinedpattern);
            }

            bool b;
            // The refine link is recorded in memory and in the database only when the pattern set
            // does not already have it.
            if (PatternSet.GetPatternRefine(originalpattern, refinedpattern) == null)
            {
                PatternSet.RefinePattern(originalpattern, refinedpattern);
                try
                {
                    // Values are embedded as SQL literals after QuoteSql doubles their single
                    // quotes.
                    b = PatternSet.coSemanticPattern.InsertRow("ChineseTreebank.SemanticPatternRefine", "OriginalPatternLeft, OriginalPatternRight, RefinedPatternLeft, RefinedPatternRight",
                        "'" + QuoteSql(originalpattern.Conception) + "','"
                        + QuoteSql(originalpattern.ConceptionSequence) + "','"
                        + QuoteSql(refinedpattern.Conception) + "','"
                        + QuoteSql(refinedpattern.ConceptionSequence) + "'");
                }
                catch (System.Data.SqlClient.SqlException se)
                {
                    // A duplicate key means the refine row is already in the table, so it is
                    // ignored. Any other SQL error is rethrown.
                    if (se.Number != 2627) //violation of PK
                        throw se;
                }
            }

            // Collects the original pattern's instances, found through incoming instance-pattern
            // edges, whose child grammar nodes fit the refined roles according to IsInstance.
            List<Edge> edges = originalpattern.GetEdges(Context.SpecialNodes.RelationNodeInstance_Pattern, Edge.EdgeDirection.Incoming, false);
            List<SemanticNode> instances = new List<SemanticNode>();
            if (edges != null)
            {
                for (int i = edges.Count - 1; i >= 0; i--)
                {
                    SemanticNode sn = (SemanticNode)edges[i].Outgoing;
                    if (IsInstance(sn, refinedpattern))
                    {
                        instances.Add(sn);
                    }
                }
            }

            // With nothing to move, the method returns without showing the confirmation dialog.
            if (instances.Count == 0)
                return;

            InstancesListDialog dlg = new InstancesListDialog(instances, "继续精炼实例？");
            if (dlg.ShowDialog() != DialogResult.OK)
                return;

            // Each confirmed instance is moved, and then its whole sentence tree is serialized and
            // saved under the sentence id.
            for (int i = 0; i < instances.Count; i++)
            {
                SemanticNode instance = instances[i];
                TransferInstance(instance, originalpattern, refinedpattern);
                SemanticNode sentencenode = KnowledgeSet.Corpus.CorpusSemanticNodes[instance.SentenceId];
                new CoSentence().SaveRevisedTree(sentencenode.SentenceId, new XmlSemanticNode(sentencenode).ToXml());
            }
        }

        /// <summary>
        /// Rewrites the instance's role-aligned children to the refined roles and moves the
        /// instance's pattern edge. The instance must have at least as many children as the
        /// original pattern has roles, and the refined pattern must have as many roles.
        /// </summary>
        private void TransferInstance(SemanticNode instance, SemanticPattern originalpattern, SemanticPattern refinedpattern)
        {
            if (originalpattern == refinedpattern)
                throw new Exception("the original pattern and refinedpattern is the same!");

            for (int i = 0; i < originalpattern.Roles.Length; i++)
            {
                SemanticNode node = instance.Children[i].Child;
                // Only leaf children take the refined conception directly. Inner children keep the
                // conception that comes from their own pattern.
                if (node.Children.Count == 0)
                {
                    node.Conception.Value = refinedpattern.Roles[i].Conception;
                }

                SemanticConnection conn = instance.Children[i];
                conn.Attribute = refinedpattern.Roles[i].Attribute;
                if (conn.Conception == null)
                    conn.Conception = new Telvenex.Mind.Conception(refinedpattern.Roles[i].Conception);
                else
                    conn.Conception.Value = refinedpattern.Roles[i].Conception;
                conn.Node = refinedpattern.Roles[i].Node;
            }

            // The grammar node is captured before the pattern changes, because the comparison
            // below relies on GrammarNode changing with the pattern.
            Node savedgrammarnode = instance.GrammarNode;
            instance.Pattern = refinedpattern;
            // Without an edge, a new one is connected. Otherwise the existing edge is moved and
            // the original pattern's instance count drops. The refined pattern's count rises in
            // both cases.
            if (instance.PatternEdge == null)
                Edge.ConnectNode(instance, Context.SpecialNodes.RelationNodeInstance_Pattern, refinedpattern);
            else
            {
                instance.PatternEdge.SwitchNode(originalpattern, refinedpattern);
                originalpattern.InstanceNumber--;
            }
            refinedpattern.InstanceNumber++;
            // A new grammar node that Is the old one still fits the parent, so at most the
            // conception is narrowed. Any other change forces the parent's pattern to be
            // re-matched.
            if (instance.GrammarNode != savedgrammarnode)
            {
                if (instance.GrammarNode.Is(savedgrammarnode))
                {
                    if (instance.GrammarNode.Is(instance.Conception.Value))
                    {
                        instance.Conception.Value = instance.GrammarNode.Value;
                    }
                }
                else
                    ReportInstanceTransfer(instance);
            }
        }

        /// <summary>
        /// Re-matches the pattern of the instance's first parent after the instance's grammar node
        /// has changed. Roots are left alone, and so is a parent that has no pattern.
        /// </summary>
        public void ReportInstanceTransfer(SemanticNode instance)
        {
            if (instance.Parents.Count == 0)
            {
                return;
            }

            try
            {
                SemanticPattern savedpattern = instance.Pattern;
                SemanticConnection parentconn = instance.Parents[0];
                SemanticNode parent = parentconn.Parent;
                if (parent.Pattern == null)
                    return;

                INodeList nodelist = new SemanticChildNodeList(parent);
                // A full match over the parent's current children yields the candidate patterns.
                // When there are none, the parent's own pattern is adapted at the role this
                // instance fills.
                List<SemanticPattern> candidatepatterns = new PatternMatcher(PatternSet).Match(nodelist, PatternMatcher.MatchMode.FullMatch);
                SemanticPattern selectedpattern = null;
                if (candidatepatterns.Count == 0)
                {
                    selectedpattern = parent.Pattern.Copy();
                    SemanticRole role = selectedpattern.Roles[parentconn.Role];
                    // The attribute follows the new conception only when the parent role's
                    // attribute equalled its conception. A distinct attribute name is kept.
                    if (parent.Pattern.Roles[parentconn.Role].Attribute == parent.Pattern.Roles[parentconn.Role].Conception)
                    {
                        role.Attribute = instance.Pattern.Conception;    
                    }
                        role.Conception = instance.Pattern.Conception;
                    role.Node = instance.Pattern.ConceptionNode;
                    selectedpattern.RebuildPatternString();
                    // The adapted pattern is reused if already stored, otherwise inserted and
                    // enrolled, as in RefinePatternWith.
                    SemanticPattern stored = PatternSet.GetPattern(selectedpattern.Conception, selectedpattern.ConceptionSequence);
                    if (stored == null)
                    {
                        selectedpattern.PatternId = PatternSet.coSemanticPattern.InsertPattern(selectedpattern);
                        PatternSet.EnrollPattern(selectedpattern);
                    }
                    else
                        selectedpattern = stored;
                }
                else
                {
                    SemanticPatternListDialog dlg = new SemanticPatternListDialog(candidatepatterns);
                    if (dlg.ShowDialog() == DialogResult.OK)
                        selectedpattern = dlg.SelectedPattern;
                    else
                        return;
                }

                // Moving the parent can in turn change its grammar node and report to its own
                // parent, so changes can climb the tree.
                TransferInstance(parent, parent.Pattern, selectedpattern);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        #endregion Refine

        #region FindLattice

        /// <summary>
        /// Walks the tree bottom-up: children are refined first, and a node whose children changed
        /// is relearned before its own pattern is checked.
        /// </summary>
        private bool Refine(SemanticNode semanticnode)
        {
            bool childrenrefined = false;
            foreach (SemanticConnection conn in semanticnode.Children)
            {
                if (Refine(conn.Child))
                    childrenrefined = true;
            }

            if (childrenrefined)
            {
                PatternLearner.LearnCurrentNode(semanticnode, true);
            }
            if (PatternSet.PatternRefinement.ContainsKey(semanticnode.Pattern.PatternId))
            {
                List<SemanticPattern> refinepatterns = new List<SemanticPattern>();
                for (int i = 0; i < refinepatterns.Count; i++)
                {
                    if (IsInstance(semanticnode, refinepatterns[i]))
                    {
                        Refine(semanticnode, refinepatterns[i]);
                        return true;
                    }
                }
            }

            return false;
        }

        private PatternLearner _patternlearner;

        /// <summary>
        /// The learner is created on first use and then reused.
        /// </summary>
        private PatternLearner PatternLearner
        {
            get
            {
                if (_patternlearner == null)
                    _patternlearner = new PatternLearner();
                return _patternlearner;
            }
        }

        /// <summary>
        /// Sets the node's conception and each child's attribute from the pattern. The node must
        /// not have more children than the pattern has roles.
        /// </summary>
        private void Refine(SemanticNode semanticnode, SemanticPattern refinepattern)
        {
            semanticnode.Conception.Value = refinepattern.Conception;
            for (int i = 0; i < semanticnode.Children.Count; i++)
            {
                semanticnode.Children[i].Attribute = refinepattern.Roles[i].Attribute;
            }

            SemanticPattern savedpattern = refinepattern;
        }

        /// <summary>
        /// A node fits a pattern when it has exactly one child per role and each child's grammar
        /// node is the role node or Is it. For example, a child whose grammar node is more specific
        /// than the role node passes.
        /// </summary>
        private bool IsInstance(SemanticNode semanticnode, SemanticPattern pattern)
        {
            if (semanticnode.Children.Count != pattern.Roles.Length)
                return false;

            for (int i = 0; i < pattern.Roles.Length; i++)
            {
                SemanticConnection conn = semanticnode.Children[i];
                // A child with no grammar node makes the whole node fail, rather than being
                // skipped.
                if (conn.Child.GrammarNode == null)
                    return false;
                if (conn.Child.GrammarNode != pattern.Roles[i].Node && !conn.Child.GrammarNode.Is(pattern.Roles[i].Node))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Starts at the first top node and descends through single-child links. It stops before a
        /// child whose node value begins with a Chinese character, or at a node with zero or
        /// several children. For a chain top to X to Y, where Y's value starts with a Chinese
        /// character, it returns X.
        /// </summary>
        public LatticeNode RecommendRefinedNode(Lattice lattice)
        {
            if (lattice.TopNodes.Count == 0)
                throw new Exception("Lattice has no top nodes!");
            LatticeNode node = lattice.TopNodes[0]; //choose much frequent node
            while (true)
            {
                if (node.Children.Count == 1)
                {
                    LatticeNode child = node.Children[0];
                    Node n = ((PatternNodeCount)child.Value).Node;
                    if (Utility.GetCharType(n.Value[0]) == SliceType.Chinese) //no need to segment any more
                        return node;
                    node = child;
                }
                else
                    return node;
            }
        }

        private List<Lattice> MakeLattices(SemanticNode instance)
        {
            INodeList nodelist = new SemanticChildNodeList(instance);
            return MakeLattices(nodelist);
        }

        /// <summary>
        /// Builds one lattice per list position holding that node and its ancestors. No instances
        /// are counted, so every Count stays zero.
        /// </summary>
        private List<Lattice> MakeLattices(INodeList nodelist)
        {
            List<Lattice> lattices = new List<Lattice>();

            for (int i = 0; i < nodelist.Count; i++)
            {
                lattices.Add(new Lattice());
                Node node = nodelist[i];
                if (node == null)
                    throw new ArgumentException("The node at index " + i + " is null!");
                LatticeNode latticenode = AdhereNode(lattices[i], node);
            }

            return lattices;
        }

        /// <summary>
        /// cluster instance nodes according to pattern
        /// </summary>
        private List<Lattice> ClusterInstances(SemanticPattern pattern)
        {
            // Each instance's child i is added to lattice i together with its ancestors, and the
            // instance is counted up the ancestor chain. Children with no grammar node are
            // skipped. Instances must have no more children than the pattern has roles.
            List<Edge> edges = pattern.GetEdges(Context.SpecialNodes.RelationNodeInstance_Pattern, Edge.EdgeDirection.Incoming, false);
            List<Lattice> lattices = new List<Lattice>();
            for (int j = 0; j < pattern.Roles.Length; j++)
            {
                lattices.Add(new Lattice());
            }

            for (int k = 0; edges != null && k < edges.Count; k++)
            {
                SemanticNode instance = (SemanticNode)edges[k].Outgoing;
                for (int i = 0; i < instance.Children.Count; i++)
                {
                    Node node = instance.Children[i].Child.GrammarNode;
                    if (node != null)
                    {
                        LatticeNode latticenode = AdhereNode(lattices[i], node);
                        IncreaseCount(latticenode, instance);
                    }
                }
            }

            return lattices;
        }

        /// <summary>
        /// Returns the grammar node of the lattice's character-level node, found from its first top
        /// node.
        /// </summary>
        private Node GetCharacterNode(Lattice lattice)
        {
            LatticeNode latticenode = GetCharacterNode(lattice.TopNodes[0]);
            return ((PatternNodeCount)latticenode.Value).Node;
        }

        /// <summary>
        /// Get the character level node
        /// </summary>
        private LatticeNode GetCharacterNode(LatticeNode latticenode)
        {
            // Recursion descends until a node has zero or several children.
            if (latticenode.Children.Count == 1) //the topNode is a dummy container
                return GetCharacterNode(latticenode.Children[0]);
            else
                return latticenode;
        }

        /// <summary>
        /// Adds the instance to the node and, recursively, to every ancestor path. In a diamond
        /// where leaf L has parents A and B, both under top T, one instance gives L, A and B a
        /// count of 1 and T a count of 2.
        /// </summary>
        private void IncreaseCount(LatticeNode latticenode, SemanticNode instance)
        {
            PatternNodeCount value = (PatternNodeCount)latticenode.Value;
            value.Count++;
            value.Instances.Add(instance);
            for (int i = 0; i < latticenode.Parents.Count; i++)
            {
                IncreaseCount(latticenode.Parents[i], instance);
            }
        }

        /// <summary>
        /// Inserts a node keyed by its Id at most once. On the first insert it recursively adheres
        /// each parent, the Incoming end of a parent edge, and connects parent to child. An
        /// existing entry returns early, so each parent link is added once.
        /// </summary>
        private LatticeNode AdhereNode(Lattice lattice, Node node)
        {
            LatticeNode latticenode = lattice[node.Id];
            if (latticenode != null)
            {
                return latticenode;
            }
            PatternNodeCount pncount = new PatternNodeCount(node);
            LatticeNode newnode = lattice.InsertNode(node.Id, pncount);
            if (node.Parents != null)
            {
                for (int i = 0; i < node.Parents.Count; i++)
                {
                    LatticeNode n = AdhereNode(lattice, node.Parents[i].Incoming);
                    lattice.InsertConnection(n, newnode);
                }
            }

            return newnode;
        }

        #endregion FindLattice

        /// <summary>
        /// Value stored in each lattice node: the grammar node, how many times it was reached while
        /// counting, and the instances that reached it. ToString gives value/count, such as X/3.
        /// </summary>
        public class PatternNodeCount
        {
            public Node Node;
            public int Count;
            public List<SemanticNode> Instances = new List<SemanticNode>();
            public PatternNodeCount(Node node)
            {
                Node = node;
            }
            public override string ToString()
            {
                return Node.Value + "/" + Count;
            }
        }

        /// <summary>
        /// Stores the refined pattern and writes a refine row built from the conception and Pattern
        /// strings of both patterns.
        /// </summary>
        private void SaveRefinedPattern(SemanticPattern originalpattern, SemanticPattern refinedpattern)
        {
            PatternSet.coSemanticPattern.InsertPattern(refinedpattern);
            PatternSet.coSemanticPattern.InsertRow("ChineseTreebank.SemanticPatternRefine", "OriginalPatternLeft, OriginalPatternRight, RefinedPatternLeft, RefinedPatternRight",
                        "'" + QuoteSql(originalpattern.Conception) + "','"
                        + QuoteSql(originalpattern.Pattern) + "','"
                        + QuoteSql(refinedpattern.Conception) + "','"
                        + QuoteSql(refinedpattern.Pattern) + "'");
        }

        /// <summary>
        /// Doubles single quotes for use inside an SQL string literal, so a'b becomes a''b. Null
        /// passes through.
        /// </summary>
        private static string QuoteSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Clusters each ambiguous pattern and keeps the lattice of its core role. From the second
        /// pattern on, that lattice is compared with the one kept from the previous pattern.
        /// </summary>
        public void Disambiguate(List<SemanticPattern> ambiguouspatterns)
        {
            List<Lattice> lattices = new List<Lattice>();
            for (int i = 0; i < ambiguouspatterns.Count; i++)
            {
                List<Lattice> ls = ClusterInstances(ambiguouspatterns[i]);
                if (lattices.Count > 0)
                {
                    DifferentiateLattices(ambiguouspatterns[i], ls[ambiguouspatterns[i].CoreRole], ambiguouspatterns[ambiguouspatterns.Count - 1], lattices[lattices.Count - 1]);
                }
                lattices.Add(ls[ambiguouspatterns[i].CoreRole]);
            }
        }

        /// <summary>
        /// Collects the highest nodes on each side that are missing from the other lattice, then
        /// rates the left ones by their share of the left top node's count. With a sum of 40, a
        /// node counted 6 gives 0.15 and qualifies. A node counted 3 gives 0.075 and does not. A
        /// share above 0.70 qualifies at any count.
        /// </summary>
        private void DifferentiateLattices(SemanticPattern leftpattern, Lattice left, SemanticPattern rightpattern, Lattice right)
        {
            List<LatticeNode> diffleft = new List<LatticeNode>();
            for (int i = 0; i < left.TopNodes.Count; i++)
            {
                DifferentiateLattice(diffleft, left.TopNodes[i], right);
            }
            List<LatticeNode> diffright = new List<LatticeNode>();
            for (int i = 0; i < right.TopNodes.Count; i++)
            {
                DifferentiateLattice(diffright, right.TopNodes[i], left);
            }

            double[] per = new double[diffleft.Count];
            double sum = ((PatternNodeCount)left.TopNodes[0].Value).Count;
            for (int i = 0; i < diffleft.Count; i++)
            {
                PatternNodeCount node = (PatternNodeCount)diffleft[i].Value;
                double count = node.Count;
                per[i] = count / sum;
                if ((count > 5 && per[i] > 0.10) || per[i] > 0.70)
                {
                    SemanticPattern refined = leftpattern.Copy();
                    refined.Roles[refined.CoreRole].Conception = node.Node.Value;
                    refined.Roles[refined.CoreRole].Node = node.Node;
                }
            }
        }

        /// <summary>
        /// Descends only while the node also exists in the other lattice, so the first missing node
        /// on each path is taken. A node reachable along several paths can be added more than once.
        /// </summary>
        private void DifferentiateLattice(List<LatticeNode> differentNodes, LatticeNode leftnode, Lattice right)
        {
            if (right[leftnode.Key] == null)
            {
                differentNodes.Add(leftnode);
            }
            else
            {
                for (int i = 0; i < leftnode.Children.Count; i++)
                    DifferentiateLattice(differentNodes, leftnode.Children[i], right);
            }
        }

        /// <summary>
        /// Moves this one instance to a chosen or newly created pattern, then offers to move the
        /// original pattern's other fitting instances. The original is saved beforehand because
        /// TransferInstance replaces instance.Pattern.
        /// </summary>
        public void RefineInstance(SemanticNode instance)
        {
            Pattern = instance.Pattern;
            INodeList rolenodes = new SemanticChildNodeList(instance);
            SemanticPattern refinedpattern = FindOrCreatePattern(rolenodes);
            if (refinedpattern == null)
                return;
            SemanticPattern savedpattern = instance.Pattern;
            TransferInstance(instance, instance.Pattern, refinedpattern);
            RefinePatternWith(savedpattern, refinedpattern, true);
        }

        /// <summary>
        /// OK returns the listed pattern the user picks. Retry builds uncounted lattices from the
        /// node list and opens the refine dialog, taking a single result directly or asking the
        /// user to choose among several. Any other result returns null.
        /// </summary>
        public SemanticPattern FindOrCreatePattern(INodeList nodelist)
        {
            List<SemanticPattern> candidatepatterns = PatternSet.FindCandidatePatterns(nodelist);
            SemanticPatternListDialog dlg = new SemanticPatternListDialog(candidatepatterns);
            DialogResult result = dlg.ShowDialog();
            if (result == DialogResult.OK)
            {
                return dlg.SelectedPattern;
            }
            else if (result == DialogResult.Retry)
            {
                Lattices = MakeLattices(nodelist);
                PatternRefineDialog refinedlg = new PatternRefineDialog(this);
                if (refinedlg.ShowDialog() != DialogResult.OK)
                    return null;
                else
                {
                    SemanticPattern refinedpattern = null;
                    if (refinedlg.RefinedPatterns.Count == 1)
                    {
                        refinedpattern = refinedlg.RefinedPatterns[0];
                    }
                    else
                    {
                        SemanticPatternListDialog patternlistdlg = new SemanticPatternListDialog(refinedlg.RefinedPatterns, false);
                        if (patternlistdlg.ShowDialog() != DialogResult.OK)
                            return null;
                        refinedpattern = patternlistdlg.SelectedPattern;
                    }

                    SemanticPattern stored = PatternSet.GetPattern(refinedpattern.Conception, refinedpattern.ConceptionSequence);
                    if (stored == null)
                    {
                        // A new pattern takes its level from the pattern set before insertion, and
                        // it is then enrolled under the returned id.
                        refinedpattern.PatternLevel = PatternSet.PatternType;
                        refinedpattern.PatternId = PatternSet.coSemanticPattern.InsertPattern(refinedpattern);
                        PatternSet.EnrollPattern(refinedpattern);
                    }
                    else
                        refinedpattern = stored;
                    return refinedpattern;
                }
            }
            else
                return null;
        }

        /// <summary>
        /// Presents a list of lattice nodes as an INodeList of their grammar nodes. It keeps a
        /// reference to the caller's list, so it reflects later pushes and pops on that list.
        /// </summary>
        private class NodeListOfLatticeNode : INodeList
        {
            private List<LatticeNode> Sequence;
            public NodeListOfLatticeNode(List<LatticeNode> sequence)
            {
                Sequence = sequence;
            }
            int INodeList.Count
            {
                get { return Sequence.Count; }
            }
            public Node this[int index]
            {
                get { return ((PatternNodeCount)Sequence[index].Value).Node; }
            }
        }
    }

}
