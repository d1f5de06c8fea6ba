/*
 * Builds candidate semantic nodes over a pyramid of text spans by matching sequences of adjacent
 * spans against a pattern tree, chart-parser style. Positions are indexed as [start row, end
 * column], and each position's ChartNodes hold partial pattern matches whose last constituent lies
 * at that position. Chart walks every start span and extends matches rightward through
 * ChartNextPosition. When a pattern tree node completes a pattern, MakeSemanticNode scores and
 * inserts a new node over the combined span, then lets rival nodes compete. ChartPreviousPosition
 * then feeds the new node back into matches ending just before it, so nodes built mid-run can join
 * longer patterns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Telvenex;
using Semantics.Base;
using Telvenex.Mind.Pattern;
using Semantics.Semantic;
using Semantics.Learn;
using KnowledgeBase;

namespace Semantics.TELRARA
{
    class Charter : SemanticWSD
    {
        /// <summary>
        /// Chooses how MakeSemanticNode scores new nodes, and whether PK runs (only for PCSGMinus).
        /// </summary>
        public EnumGrammarType GrammarType;

        /// <summary>
        /// Only read by PK, which compares a node's value length with this tree's text length; it
        /// must be assigned before PCSGMinus charting produces a full-span node.
        /// </summary>
        public TELRARATree ParseTree;

        /// <summary>
        /// Optional; when non-null, each newly inserted node that is still valid is passed to
        /// Caliberate before PK.
        /// </summary>
        protected Caliberator Caliberator;

        /// <summary>
        /// A null pattern set falls back to the knowledge set's own; the node-creation cap of 2000
        /// is checked against SemanticNodeNumber in MakeSemanticNode.
        /// </summary>
        public Charter(KnowledgeSet knowledgeset, SemanticPatternSet patternset,EnumGrammarType grammartype)
            : base(knowledgeset)
        {
            if(patternset == null)
                PatternSet = KnowledgeSet.PatternSet;
            else
                PatternSet = patternset;
            GrammarType = grammartype;
            PKer.MaxSemanticNodeNumber = 2000;
        }

        /// <summary>
        /// Stores the calibrator in the field, so later calls to the single-argument Chart keep
        /// using it.
        /// </summary>
        public void Chart(Caliberator caliberator, TELRARATree hccctree)
        {
            Caliberator = caliberator;
            Chart(hccctree);
        }

        public void Chart(TELRARATree hccctree)
        {
            // The counter both stamps each new node's SN serial and drives the explosion cap, so
            // each chart run starts from zero.
            SemanticNodeNumber = 0;

            // Visits start spans grouped by end column i, and within a column from the shortest
            // span [i,i] to the widest [0,i]; the last column is excluded because a start span
            // needs at least one span after it.
            for (int i = 0; i < hccctree.Dimension - 1; i++)
            {
                for (int j = i; j >= 0; j--)
                {
                    SemanticPosition startpos = hccctree[j, i];
                    Chart(hccctree, startpos);
                }
            }
        }

        private void Chart(TELRARATree hccctree, SemanticPosition startpos)
        {
            // Root matches: one chart node for each conception hierarchy entry of each valid node
            // here that begins some pattern; with none there is nothing to extend.
            List<ChartNode> parentchartnodes = SearchPatternOfFirstNode(startpos);
            if (parentchartnodes.Count == 0)
                return;

            // Following spans all begin at the column right after this span ends, e.g. start [2,3]
            // is extended into [4,4], [4,5] … up to the last column.
            int col = startpos.Column + 1;
            for (int i = col; i < hccctree.Dimension; i++)
            {
                SemanticPosition pos = hccctree[col, i];
                ChartNextPosition(parentchartnodes, pos);
            }

            // Roots are recorded on the start position only after forward extension, so
            // ChartPreviousPosition can later extend them with newly built nodes.
            startpos.ChartNodes.AddRange(parentchartnodes);
        }

        /// <summary>
        /// A semantic node contributes one root for every entry of its conception hierarchy, so a
        /// word can start patterns through any of its broader conceptions.
        /// </summary>
        private List<ChartNode> SearchPatternOfFirstNode(SemanticPosition startpos)
        {
            List<ChartNode> parentchartnodes = new List<ChartNode>();

            foreach (SemanticNode semanticnode in startpos.SemanticNodes)
            {
                if (!IsValidSemanticNode(semanticnode))
                    continue;
                if (semanticnode.ConceptionHierarchy == null)
                    throw new Exception("Unexpected! SemanticNode '" + semanticnode + "' at SemanticPosition '" + startpos + "' has no ConceptionHierarchy!");
                foreach (DictionaryEntry entry in semanticnode.ConceptionHierarchy)
                {
                    Node node = (Node)entry.Value;
                    try
                    {
                        // Hierarchy nodes with no pattern starting at them raise
                        // KeyNotFoundException, which is caught so that entry is skipped.
                        PatternTreeNode ptn = PatternSet.PatternTree[node.Id];
                        ChartNode chartnode = new ChartNode(null, ptn, semanticnode);
                        parentchartnodes.Add(chartnode);
                    }
                    catch (System.Collections.Generic.KeyNotFoundException ex)
                    {
                        string s = ex.Message;
                    }
                }
            }
            return parentchartnodes;
        }

        /// <summary>
        /// Extends the given partial matches with every valid node at currentPos, records the
        /// extensions on currentPos, then recurses into each span starting right after it;
        /// recursion ends because the column strictly grows.
        /// </summary>
        private void ChartNextPosition(List<ChartNode> parentchartnodes, SemanticPosition currentPos)
        {
            List<ChartNode> newparentchartnodes = new List<ChartNode>();

            foreach (SemanticNode currentNode in currentPos.SemanticNodes)
            {
                if (!IsValidSemanticNode(currentNode))
                    continue;
                List<ChartNode> newchartnodes = Chart(currentPos, parentchartnodes, currentNode);
                newparentchartnodes.AddRange(newchartnodes);
            }

            currentPos.ChartNodes.AddRange(newparentchartnodes);

            // Stops when the position holds no chart nodes at all.
            if (currentPos.ChartNodes.Count == 0)
                return;

            int col = currentPos.Column + 1;
            for (int i = currentPos.Column + 1; i < currentPos.Pyramid.Dimension; i++)
            {
                SemanticPosition nextpos = currentPos.Pyramid[col, i];
                ChartNextPosition(newparentchartnodes, nextpos);
            }
        }

        /// <summary>
        /// Tries every pairing of this node's hierarchy entries with the incoming partial matches;
        /// a pairing advances only if the parent's pattern tree node has a child keyed by that
        /// entry's Id.
        /// </summary>
        private List<ChartNode> Chart(SemanticPosition pos, List<ChartNode> parentchartnodes, SemanticNode semanticnode)
        {
            List<ChartNode> newchartnodes = new List<ChartNode>();
            foreach (DictionaryEntry entry in semanticnode.ConceptionHierarchy)
            {
                try
                {
                    Node node = (Node)entry.Value;
                    for (int i = 0; i < parentchartnodes.Count; i++)
                    {
                        ChartNode parentchartnode = parentchartnodes[i];

                        // Skips parents whose node has been defeated since the match was recorded.
                        if (!IsValidSemanticNode(parentchartnode.SemanticNode))
                            continue;

                        PatternTreeNode ptn = null;
                        if (parentchartnode.PatternNode.Children.ContainsKey(node.Id))
                            ptn = parentchartnode.PatternNode.Children[node.Id];
                        else
                            continue;

                        ChartNode chartnode = new ChartNode(parentchartnode, ptn, semanticnode);
                        newchartnodes.Add(chartnode);

                        // A pattern tree node carrying a pattern, or ambiguous ones, means the
                        // constituents so far form a complete pattern, so a semantic node is built
                        // at once.
                        if (ptn.Pattern != null || ptn.AmbiguousPatterns.Count > 0)
                        {
                            MakeSemanticNode(chartnode);
                        }
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            return newchartnodes;
        }

        /// <summary>
        /// Collects the constituents by walking the chart node's Parent chain back to the root,
        /// prepending so they end up in left-to-right order; a single defeated constituent abandons
        /// the whole match.
        /// </summary>
        private void MakeSemanticNode(ChartNode chartnode)
        {
            // A cap of -1 disables the limit; otherwise exceeding it aborts the run with
            // ExplosionException.
            if (PKer.MaxSemanticNodeNumber != -1 && SemanticNodeNumber > PKer.MaxSemanticNodeNumber)
                throw new ExplosionException("Exploded!");
            SemanticNodeCollection semanticnodes = new SemanticNodeCollection();
            List<Conception> conceptions = new List<Conception>();
            ChartNode tempNode = chartnode;
            while (true)
            {
                if (!IsValidSemanticNode(tempNode.SemanticNode))
                    return;
                semanticnodes.InsertAt(0, tempNode.SemanticNode);
                conceptions.Insert(0, tempNode.SemanticNode.Conception);
                if (tempNode.Parent == null)
                {
                    break;
                }
                tempNode = tempNode.Parent;
            }

            // An unambiguous pattern is tried alone; otherwise every ambiguous alternative gets
            // its own candidate node.
            List<SemanticPattern> patterns = null;
            if (chartnode.PatternNode.Pattern == null)
                patterns = chartnode.PatternNode.AmbiguousPatterns;
            else
            {
                patterns = new List<SemanticPattern>();
                patterns.Add(chartnode.PatternNode.Pattern);
            }
            // The new node spans from the first constituent's start row to the last constituent's
            // end column, e.g. constituents at [1,2] and [3,5] give position [1,5].
            int row = semanticnodes[0].Position.Row;
            int col = chartnode.SemanticNode.Position.Column;
            SemanticPosition pos = chartnode.SemanticNode.Position.Pyramid[row, col];
            for (int i = 0; i < patterns.Count; i++)
            {
                if (!patterns[i].IsValid)
                    continue;
                if (!IsPatternMeetSemanticNodes(patterns[i], semanticnodes))
                    continue;
                SemanticNode sn = MakeSemanticNode(patterns[i], pos, semanticnodes, conceptions);
                if (sn == null)
                    continue;

                //加入语义节点的位置很重要，影响着PK

                int j = 0;
                // Keeps the position's list ordered by descending Possibility: insertAt is the
                // first entry scoring lower, else the node is appended. E.g. [0.9, 0.5, 0.2] with
                // a new 0.6 gives insertAt 1 and [0.9, 0.6, 0.5, 0.2].
                int insertAt = -1;
                for (; j < pos.SemanticNodes.Count; j++)
                {
                    SemanticNode ptitem = pos.SemanticNodes[j];
                    // Same-conception nodes compete by Possibility, the lower one being defeated
                    // (first argument of DefeatNode loses); equal scores defeat neither, and once
                    // the new node is defeated no further comparisons are made.
                    if (sn.DefeatedBy == null && ptitem.Conception.Value == sn.Conception.Value)
                    {
                        if (ptitem.Possibility > sn.Possibility)
                            DefeatNode(sn, ptitem, SemanticNode.DefeatedReasonType.Pos);
                        else if (ptitem.Possibility < sn.Possibility)
                            DefeatNode(ptitem, sn, SemanticNode.DefeatedReasonType.Pos);
                    }
                    if (insertAt == -1 && ptitem.Possibility < sn.Possibility)
                    {
                        insertAt = j;
                    }
                }
                if (insertAt != -1)
                    j = insertAt;
                pos.SemanticNodes.InsertAt(j, sn);
                sn.Position = pos;
                // Serial numbers start at 1 per chart run and follow insertion order.
                SemanticNodeNumber++;
                sn.SN = SemanticNodeNumber;

                // Competitions run in order: hierarchy PK, calibration, grammar PK; each later
                // step is skipped once the node has lost.
                PKHierarchy(sn, pos);

                if (!IsValidSemanticNode(sn))
                    continue;

                if (Caliberator != null) Caliberator.Caliberate(sn);

                if (GrammarType == EnumGrammarType.PCSGMinus)
                    PK(sn);

                // Only a surviving node is offered to earlier partial matches, which may
                // recursively build more nodes.
                if (IsValidSemanticNode(sn))
                {
                    ChartPreviousPosition(sn);
                }
            }
        }

        /// <summary>
        /// Patterns whose conception does not start with "PP" always pass. For "PP" patterns, each
        /// constituent whose conception value starts with "p@" must read
        /// "&lt;patternId&gt;/&lt;index&gt;" naming this pattern and its own index, e.g. "p@12/1"
        /// passes only for pattern 12 at index 1.
        /// </summary>
        protected bool IsPatternMeetSemanticNodes(SemanticPattern pattern, SemanticNodeCollection semanticnodes)
        {
            if (pattern.Conception.Length < 2)
                return true;
            if (pattern.Conception.Substring(0, 2) != "PP")
                return true;
            for (int i = 0; i < semanticnodes.Count; i++)
            {
                if (semanticnodes[i].Conception.Value.Length < 2)
                    continue;
                if (semanticnodes[i].Conception.Value.Substring(0, 2) == "p@")
                {
                    string val = semanticnodes[i].Conception.Value.Substring(2);
                    char[] tokens = { '/' };
                    string[] patternTokens = val.Split(tokens);
                    if (Convert.ToInt32(patternTokens[0]) != pattern.PatternId || Convert.ToInt32(patternTokens[1]) != i)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Compares the new node with every other valid node at the same position that has the same
        /// number of children and shares at least one child at the same index;
        /// PatternSet.PKHierarchy then decides which pattern wins.
        /// </summary>
        protected void PKHierarchy(SemanticNode newnode, SemanticPosition position)
        {
            SemanticNodeCollection semanticnodes = position.SemanticNodes;
            foreach (SemanticNode oldnode in semanticnodes)
            {
                if (oldnode == newnode)
                    continue;
                if (!oldnode.IsValidNode())
                    continue;
                if (oldnode.Children.Count != newnode.Children.Count)
                    continue;
                int i = 0;
                // The loop breaks at the first shared child; reaching the end means no shared
                // child, so the pair does not compete.
                for (; i < oldnode.Children.Count; i++)
                {
                    if (oldnode.Children[i].Child == newnode.Children[i].Child)
                        break;
                }
                if (i == oldnode.Children.Count)
                    continue;
                SemanticPattern.PKResult pkresult = PatternSet.PKHierarchy(newnode.Pattern, oldnode.Pattern);
                switch (pkresult)
                {
                    // Winning keeps scanning for more rivals; losing stops immediately because the
                    // new node is out.
                    case SemanticPattern.PKResult.Me:
                        DefeatNode(oldnode, newnode, SemanticNode.DefeatedReasonType.PkHier);
                        break;
                    case SemanticPattern.PKResult.Rival:
                        DefeatNode(newnode, oldnode, SemanticNode.DefeatedReasonType.PkHier);
                        return;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Full-span nodes first go through WSD, and a false result stops PK. Then each child
        /// connection outside the pattern's core role must pass WSD too, and the connection
        /// competes with every other valid parent that shares the same child.
        /// </summary>
        protected void PK(SemanticNode newnode)
        {
            if (newnode.Value.Length == ParseTree.Text.Length)
            {
                SemanticConnection cn = new SemanticConnection();
                cn.Child = newnode;
                if(!WSD(cn))
                    return;
            }
            if (newnode.Pattern.Type == SemanticPattern.PatternType.Or)
            {
                for (int i = 0; i < newnode.LanguageNode.SemanticNodes.Count; i++)
                {
                    SemanticNode rival = newnode.LanguageNode.SemanticNodes[i];
                    if (rival == newnode)
                        continue;
                    if (!rival.IsValidNode())
                        continue;
                    if (rival.Pattern != newnode.Pattern)
                        continue;
                    NodeList nl = new NodeList();
                    for (int j = 0; j < rival.Star.Edges.Count; j++)
                    {
                    }
                }
            }
            
            foreach (SemanticConnection me in newnode.Children)
            {
                if (newnode.Pattern.CoreRole != -1 && me.Role != newnode.Pattern.CoreRole)
                {
                    if (!WSD(me))
                        return;
                }
                SemanticNode childnode = me.Child;
                foreach (SemanticConnection cnWithChild in childnode.Parents)
                {
                    if (cnWithChild.Parent == newnode)
                        continue;
                    if (!IsValidSemanticNode(cnWithChild.Parent))
                        continue;
                    // Me defeats the other parent and continues; Rival defeats the new node and
                    // ends PK.
                    switch (PKSemanticConnection(me, cnWithChild))
                    {
                        case SemanticPattern.PKResult.Me:
                            DefeatNode(cnWithChild.Parent, newnode, SemanticNode.DefeatedReasonType.PkR);
                            break;
                        case SemanticPattern.PKResult.Rival:
                            DefeatNode(newnode, cnWithChild.Parent, SemanticNode.DefeatedReasonType.PkR);
                            return;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Decides by the Star's AccumulatedScore, the higher one winning; equal scores tie.
        /// </summary>
        private SemanticPattern.PKResult PK(SemanticNode me, SemanticNode rival)
        {
            if (me.Star.AccumulatedScore > rival.Star.AccumulatedScore)
            {
                return SemanticPattern.PKResult.Me;
            }
            else if (me.Star.AccumulatedScore < rival.Star.AccumulatedScore)
            {
                return SemanticPattern.PKResult.Rival;
            }
            return SemanticPattern.PKResult.Tie;
        }

        private SemanticPattern.PKResult PK_NodeList(NodeList me, NodeList rival)
        {
            return SemanticPattern.PKResult.Tie;
        }

        /// <summary>
        /// Connections with the same role tie. Otherwise a forward restraint edge from this role to
        /// the competitor's role wins for this connection, and a backward one wins for the
        /// competitor; forward is checked first.
        /// </summary>
        private SemanticPattern.PKResult PKSemanticConnection(SemanticConnection con, SemanticConnection competent)
        {
            if (con.SemanticRole == competent.SemanticRole)
                return SemanticPattern.PKResult.Tie;
            Edge edge = ((Node)con.SemanticRole).GetEdge(Context.SpecialNodes.RelationNodeRestrain, Edge.EdgeDirection.Forward, (Node)competent.SemanticRole);
            if (edge != null)
                return SemanticPattern.PKResult.Me;
            Edge edge2 = ((Node)con.SemanticRole).GetEdge(Context.SpecialNodes.RelationNodeRestrain, Edge.EdgeDirection.Backward, (Node)competent.SemanticRole);
            if (edge2 != null)
                return SemanticPattern.PKResult.Rival;
            return SemanticPattern.PKResult.Tie;
        }

        /// <summary>
        /// Computes the new node's Possibility from the pattern and its constituents; a null result
        /// means the candidate is discarded. Grammar types not listed keep the bare pattern
        /// possibility.
        /// </summary>
        private SemanticNode MakeSemanticNode(SemanticPattern pattern, SemanticPosition position,
                                                    SemanticNodeCollection semanticnodes,
                                                    List<Conception> conceptions)
        {
            double p = pattern.Possibility;
            switch (GrammarType)
            {
                // A zero pattern possibility skips both summing and pruning, so the node keeps 0.
                case EnumGrammarType.PCFG:
                    p = pattern.Possibility;
                    if (p != 0)
                    {
                        for (int j = 0; j < semanticnodes.Count; j++)
                        {
                            p += semanticnodes[j].Possibility;
                        }
                        // Prunes against the position's best node, which is first because of the
                        // descending insertion order; e.g. best 5.0 and p 0.04 gives 0.008 < 0.01,
                        // so the candidate is dropped.
                        if (position.SemanticNodes.Count > 0 && p/position.SemanticNodes[0].Possibility < 0.01)
                            return null;
                    }
                    break;
                // Sums constituent possibilities; for constituents built from a pattern, a stored
                // collocation for (this pattern, child pattern, index) swaps the child pattern's
                // own possibility for the collocation's. E.g. 0.3 + 0.5 + 0.4 with the second
                // child's 0.2 replaced by 0.35 gives 1.35.
                case EnumGrammarType.PCSG:
                case EnumGrammarType.PCSGPlus:
                case EnumGrammarType.PCSGMinus:
                    int i = 0;
                    for (; i < semanticnodes.Count; i++)
                    {
                        p += semanticnodes[i].Possibility;
                        if (semanticnodes[i].Pattern == null)
                            continue;
                        PatternCollocation pc = PatternSet.CollocationSet.GetPatternCollocation(pattern.PatternId, semanticnodes[i].Pattern.PatternId, i);
                        if (pc != null)
                        {
                            p += pc.Possibility - semanticnodes[i].Pattern.Possibility;
                        }
                    }

                    if (i < semanticnodes.Count)
                        return null;
                    break;
            }

            SemanticNode sn = new Combinator(KnowledgeSet).MakeSemanticNode(pattern, semanticnodes, conceptions.ToArray());
            sn.Possibility = p;
            return sn;
        }

        /// <summary>
        /// Lets a newly built node act as the next constituent of partial matches that end at the
        /// column just left of its start.
        /// </summary>
        private void ChartPreviousPosition(SemanticNode semanticnode)
        {
            // A node starting at row 0 has nothing before it.
            int i = semanticnode.Position.Row - 1;
            if (i < 0)
                return;
            foreach (DictionaryEntry entry in semanticnode.ConceptionHierarchy)
            {
                Node node = (Node)entry.Value;
                for (int row = i; row >= 0; row--)
                {
                    // Scans every position ending at column i, from the shortest span [i,i] to the
                    // widest [0,i].
                    SemanticPosition startpos = semanticnode.Position.Pyramid[row, i];
                    List<ChartNode> parentchartnodes = new List<ChartNode>();
                    for (int t = 0; t < startpos.ChartNodes.Count; t++)
                    {
                        ChartNode parentchartnode = startpos.ChartNodes[t];
                        ChartNode ptemp = parentchartnode;
                        bool flag = true;
                        // Matches whose chain holds any defeated node are not extended.
                        while (ptemp != null)
                        {
                            if (!IsValidSemanticNode(ptemp.SemanticNode))
                            {
                                flag = false;
                                break;
                            }
                            ptemp = ptemp.Parent;
                        }
                        if (!flag)
                            continue;

                        PatternTreeNode ptn = null;
                        if (parentchartnode.PatternNode.Children.ContainsKey(node.Id))
                            ptn = parentchartnode.PatternNode.Children[node.Id];
                        else
                            continue;

                        // The extension is recorded on the new node's own position, so later nodes
                        // that start right after it can continue the match.
                        ChartNode newnode = new ChartNode(parentchartnode, ptn, semanticnode);
                        semanticnode.Position.ChartNodes.Add(newnode);
                        parentchartnodes.Add(newnode);

                        //检查该ChartNode是否可以创造出语义节点
                        if (ptn.Pattern != null || ptn.AmbiguousPatterns.Count > 0)
                        {
                            MakeSemanticNode(newnode);
                        }

                    }

                    // Extended matches continue rightward just as in Chart, into spans starting
                    // right after the new node ends.
                    if (parentchartnodes.Count > 0)
                    {
                        int startcol = semanticnode.Position.Column + 1;
                        for (int col = startcol; col < semanticnode.Position.Pyramid.Dimension; col++)
                        {
                            SemanticPosition nextpos = semanticnode.Position.Pyramid[startcol, col];
                            ChartNextPosition(parentchartnodes, nextpos);
                        }
                    }
                }
            }
        }
    }
}
