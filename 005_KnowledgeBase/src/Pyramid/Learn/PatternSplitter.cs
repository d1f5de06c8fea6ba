/*
 * Rewrites long semantic patterns into chains of smaller ones by factoring out short core
 * patterns, and applies stored chains to semantic trees. SplitPatternSingle finds the first core
 * pattern inside a pattern and builds the shorter high pattern. SplitPattern repeats that step
 * into a chain of collocations, and SplitPatternSet collects those chains over PatternSet.
 * SplitNode reads chains from a split table, loaded into SplitMap on first use, and regroups a
 * node's children to match each step. MiningPatternCore is a separate pass that scores two-role
 * patterns as core candidates.
 */
using Semantics;
namespace Pyramid.Learn
{
    public class PatternSplitter
    {
        /// <summary>
        /// Every lookup and every newly built pattern refers to this set; the constructor sets it.
        /// </summary>
        public Telvenex.Mind.Pattern.SemanticPatternSet PatternSet;
        /// <summary>
        /// Maps a long pattern's id to its ordered list of collocations. It stays null until
        /// SplitNode first needs it, then LoadSplitMap fills it.
        /// </summary>
        private System.Collections.Hashtable SplitMap;
        private System.Collections.Generic.List<Telvenex.Mind.SemanticPattern> _corePatterns;

        public PatternSplitter(Telvenex.Mind.Pattern.SemanticPatternSet patternset)
        {
            PatternSet = patternset;
        }


        /// <summary>
        /// Built once, in table order, which is also the order SplitPatternSingle tries them. An
        /// earlier entry therefore wins when several occur in one pattern.
        /// </summary>
        private System.Collections.Generic.List<Telvenex.Mind.SemanticPattern> CorePatterns
        {
            get
            {
                if (_corePatterns == null)
                {
                    _corePatterns = new System.Collections.Generic.List<Telvenex.Mind.SemanticPattern>();

                    string[][] patternsDict = {
                                                  new string[]{"[行为]","[属性]-[行为]"},
                                                  new string[]{"[行为]","[行为]-[时态助词]"},
                                                  new string[]{"[事物]","ADJP-[事物]"},
                                                  new string[]{"[行为]","[行为]-[副词]"}
                                              };

                    System.Collections.Hashtable patternFlag = new System.Collections.Hashtable();
                    for (int i = 0; i < patternsDict.GetLength(0); i++)
                    {
                        // Each row holds a conception and its conception sequence; GetPattern
                        // resolves the pair against PatternSet.
                        Telvenex.Mind.SemanticPattern p = this.PatternSet.GetPattern(patternsDict[i][0], patternsDict[i][1]);
                        System.Diagnostics.Debug.Assert(!(p == null));
                        _corePatterns.Add(p);
                        patternFlag.Add(patternsDict[i][1], p);
                    }
                }
                return _corePatterns;
            }
        }

        #region 拆分模式

        /// <summary>
        /// For each two-role pattern, counts how many patterns of three or more roles contain its
        /// conception sequence as a substring. The count overwrites InstanceNumber on the pattern
        /// inside PatternSet itself.
        /// </summary>
        public void MiningPatternCore()
        {
            System.Collections.Generic.List<Telvenex.Mind.SemanticPattern> smallPatternList = new System.Collections.Generic.List<Telvenex.Mind.SemanticPattern>();
            foreach (System.Collections.DictionaryEntry de in PatternSet)
            {
                Telvenex.Mind.SemanticPattern pattern = (Telvenex.Mind.SemanticPattern)de.Value;
                if (pattern.Roles.Length == 2) smallPatternList.Add(pattern);
            }
            Telvenex.Mind.Pattern.SemanticPatternSet spsNew2 = new Telvenex.Mind.Pattern.SemanticPatternSet();
            spsNew2.EnableAmbiguity = true;
            for (int i = 0; i < smallPatternList.Count; i++)
            {
                Telvenex.Mind.SemanticPattern ps = smallPatternList[i];
                ps.InstanceNumber = 0;
                foreach (System.Collections.DictionaryEntry de in PatternSet)
                {
                    Telvenex.Mind.SemanticPattern pattern = (Telvenex.Mind.SemanticPattern)de.Value;
                    if (pattern.Roles.Length < 3) continue;
                    if (pattern.ConceptionSequence.IndexOf(ps.ConceptionSequence) != -1)
                        ps.InstanceNumber++;
                }
                // A pair found inside five longer patterns is kept, while one found in four is
                // dropped; the receiving set records ambiguities.
                if (ps.InstanceNumber >= 5) spsNew2.EnrollPattern(ps);
            }
            // Ambiguous groups are gathered first so that removals do not change the collection
            // being enumerated. Every pattern in a group of more than one is then removed, leaving
            // only unambiguous candidates.
            System.Collections.SortedList ambs = new System.Collections.SortedList();
            System.Collections.IDictionaryEnumerator en = spsNew2.PatternAmbiguitiesList.GetEnumerator();
            while (en.MoveNext())
            {
                System.Collections.Generic.List<Telvenex.Mind.SemanticPattern> lca = (System.Collections.Generic.List<Telvenex.Mind.SemanticPattern>)en.Value;
                if (lca.Count > 1)
                {
                    ambs.Add(en.Key, en.Value);
                }
            }
            en = ambs.GetEnumerator();
            while (en.MoveNext())
            {
                System.Collections.Generic.List<Telvenex.Mind.SemanticPattern> lca = (System.Collections.Generic.List<Telvenex.Mind.SemanticPattern>)en.Value;
                for (int i = lca.Count - 1; i >= 0; i--)
                    spsNew2.RemovePattern(lca[i]);
            }
            // Sorting by key gives the output lines a stable order. Each line uses the first
            // pattern of its group, in the same two-string layout as the table in CorePatterns.
            System.Collections.SortedList sl = new System.Collections.SortedList();
            System.Collections.IDictionaryEnumerator ie = spsNew2.PatternAmbiguitiesList.GetEnumerator();
            while (ie.MoveNext())
                sl.Add(ie.Key, ie.Value);
            ie = sl.GetEnumerator();
            string sss = "";
            while (ie.MoveNext())
            {
                Telvenex.Mind.SemanticPattern pattern = ((System.Collections.Generic.List<Telvenex.Mind.SemanticPattern>)ie.Value)[0];
                sss +=
                    "                            new string[]{\"" + pattern.Conception + "\",\"" + pattern.ConceptionSequence + "\"},\r\n";
            }
        }
        #endregion 拆分模式

        #region 处理模式拆分
        /// <summary>
        /// Runs SplitPattern on every pattern. A chain whose last high pattern has PatternId 0 is
        /// not returned; that high pattern is deduplicated by conception and sequence in
        /// concepttionP, which counts how many chains reach it. A chain ending at any other id is
        /// returned, keyed by the original pattern's id.
        /// </summary>
        public System.Collections.Hashtable SplitPatternSet()
        {
            System.Collections.IDictionaryEnumerator en = PatternSet.PatternIdHashtable.GetEnumerator();
            System.Collections.Generic.List<System.Collections.Generic.List<Telvenex.Mind.PatternCollocation>> newcp = new System.Collections.Generic.List<System.Collections.Generic.List<Telvenex.Mind.PatternCollocation>>();
            //concepttionP 分解后的模式集合
            Telvenex.Mind.Pattern.SemanticPatternSet concepttionP = new Telvenex.Mind.Pattern.SemanticPatternSet();
            concepttionP.EnableAmbiguity = true;
            System.Collections.Hashtable splitWaitList = new System.Collections.Hashtable();
            while (en.MoveNext())
            {
                Telvenex.Mind.SemanticPattern p = (Telvenex.Mind.SemanticPattern)en.Value;
                System.Collections.Generic.List<Telvenex.Mind.PatternCollocation> splits = SplitPattern(p);
                if (splits.Count == 0) continue;
                Telvenex.Mind.SemanticPattern np = splits[splits.Count - 1].PatternHigh;
                if (np.PatternId == 0)
                {
                    Telvenex.Mind.SemanticPattern npn = concepttionP.GetPattern(np.Conception, np.ConceptionSequence);
                    if (npn != null)
                    {
                        splits[splits.Count - 1].PatternHigh = npn;
                        npn.InstanceNumber++;
                    }
                    else
                    {
                        // A new id is the set's current count, so enrolled patterns get 0, 1, 2 in
                        // enrollment order.
                        np.PatternId = concepttionP.PatternIdHashtable.Count;
                        concepttionP.EnrollPattern(np);
                        np.InstanceNumber++;
                    }
                    newcp.Add(splits);
                    continue;
                }
                splitWaitList.Add(p.PatternId, splits);
            }
            System.Collections.IDictionaryEnumerator idenp = concepttionP.PatternIdHashtable.GetEnumerator();
            System.Collections.Hashtable _corePatterns = new System.Collections.Hashtable();
            while (idenp.MoveNext())
            {
                Telvenex.Mind.SemanticPattern p = (Telvenex.Mind.SemanticPattern)idenp.Value;
                if (p.InstanceNumber<3) continue;
                _corePatterns.Add(p.PatternId, p);
            }

            return splitWaitList;
        }


        #endregion


        #region 拆分节点操作

        /// <summary>
        /// Works post-order, so children are split before their parent. Each collocation in the
        /// list is applied in turn to the same node; after each step the node's pattern is that
        /// step's high pattern, which the next step refers to. Nodes with no pattern, with two or
        /// fewer roles, or with no entry in SplitMap are left unchanged.
        /// </summary>
        public void SplitNode(Telvenex.Mind.SemanticNode original)
        {
            foreach (Telvenex.Mind.SemanticConnection scon in original.Children)
            {
                this.SplitNode(scon.Child);
            }
            try
            {
                if (original.Pattern == null) return;
                if (original.Pattern.Roles.Length <= 2) return;
                if (SplitMap == null) this.LoadSplitMap();
                System.Collections.Generic.List<Telvenex.Mind.PatternCollocation> splits = (System.Collections.Generic.List<Telvenex.Mind.PatternCollocation>)SplitMap[original.Pattern.PatternId];
                if (splits == null) return;
                if (splits.Count == 0) return;
                for (int i = 0; i < splits.Count; i++)
                {
                    this.SplitNode(original, splits[i]);
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Moves the children covered by PatternLow, starting at position Role, under a new node
        /// and puts that node in their place. Example: with four children at roles 0 to 3, Role 1
        /// and a two-role low pattern, children 1 and 2 become roles 0 and 1 of the new node. The
        /// parent then holds child 0, the new node at 1, and the old child 3 at 2.
        /// </summary>
        public Telvenex.Mind.SemanticNode SplitNode(Telvenex.Mind.SemanticNode original, Telvenex.Mind.PatternCollocation collocation)
        {
            System.Diagnostics.Debug.Assert(collocation.PatternHigh != null && collocation.PatternLow != null);
            Telvenex.Mind.SemanticNode son = new Telvenex.Mind.SemanticNode();
            son.Pattern = collocation.PatternLow;
            Edge.ConnectNode(son, Context.SpecialNodes.RelationNodeInstance_Pattern, collocation.PatternLow);
            son.Conception = new Telvenex.Mind.Conception(collocation.PatternLow.Conception);
            // Walking backwards removes the highest index first, so indices still to be read do
            // not shift. Inserting each child at the front keeps the original order, and
            // prepending values builds son.Value left to right.
            for (int i = collocation.PatternLow.Roles.Length - 1; i >= 0; i--)
            {
                Telvenex.Mind.SemanticConnection subscon = original.Children[i + collocation.Role];
                original.Children.Remove(subscon);
                subscon.Parent = son;
                subscon.Role = i;
                son.Children.InsertAt(0, subscon);
                son.Value = subscon.Child.Value + son.Value;
            }

            Telvenex.Mind.SemanticConnection scon = new Telvenex.Mind.SemanticConnection();
            scon.Parent = original;
            scon.Child = son;
            scon.Attribute = collocation.PatternHigh.Roles[collocation.Role].Attribute;
            scon.Conception = son.Conception;
            scon.Role = (int)collocation.Role;
            scon.Node = collocation.PatternHigh.Roles[collocation.Role].Node;
            original.Children.InsertAt((int)collocation.Role, scon);

            // The existing pattern edge is retargeted rather than recreated, so the node keeps one
            // pattern link, now pointing at PatternHigh.
            Edge e = original.GetEdge(Context.SpecialNodes.RelationNodeInstance_Pattern, Edge.EdgeDirection.ToNode, original.Pattern);
            e.SwitchNode(original.Pattern, collocation.PatternHigh);
            original.Pattern = collocation.PatternHigh;
            son.Parents.Add(scon);
            // Children before Role keep their numbers. Only later children shift down, because
            // several children collapsed into one.
            for (int i = (int)collocation.Role + 1; i < original.Children.Count; i++)
            {
                Telvenex.Mind.SemanticConnection subscon = original.Children[i];
                subscon.Role = i;
            }
            return son;
        }

        #endregion


        #region 拆分模型
        /// <summary>
        /// Each step splits the previous step's high pattern, so SplitNode can apply the list one
        /// entry after another. The loop stops when no core pattern fits, when the pattern has two
        /// or fewer roles, or after a high pattern with PatternId 0.
        /// </summary>
        private System.Collections.Generic.List<Telvenex.Mind.PatternCollocation> SplitPattern(Telvenex.Mind.SemanticPattern original)
        {
            System.Collections.Generic.List<Telvenex.Mind.PatternCollocation> pcs = new System.Collections.Generic.List<Telvenex.Mind.PatternCollocation>();
            Telvenex.Mind.SemanticPattern orNode = original;
            while (true)
            {
                Telvenex.Mind.PatternCollocation ncl = this.SplitPatternSingle(orNode);
                if (ncl == null)
                {
                    break;
                }
                pcs.Add(ncl);
                if (ncl.PatternHigh.PatternId == 0)
                {
                    break;
                }
                orNode = ncl.PatternHigh;
            }
            return pcs;
        }

        /// <summary>
        /// The matched run of roles is replaced by one role whose conception and attribute are the
        /// core pattern's conception. The conception sequence and pattern string are then rebuilt
        /// from the new role list. An existing pattern with that conception and sequence is reused;
        /// otherwise a new one is built outside PatternSet.
        /// </summary>
        private Telvenex.Mind.PatternCollocation SplitPatternSingle(Telvenex.Mind.SemanticPattern original)
        {
            if (original.Roles.Length <= 2) return null;
            try
            {
                for (int i = 0; i < CorePatterns.Count; i++)
                {
                    int spl = original.Pattern.IndexOf(CorePatterns[i].Pattern);
                    if (spl == -1) continue;
                    Telvenex.Mind.PatternCollocation pc = new Telvenex.Mind.PatternCollocation();
                    pc.PatternLow = CorePatterns[i];
                    // Role is the number of roles before the match. For "a:X-b:Y-c:Z" matched at
                    // index 4, Substring(0, 3) is "a:X", which splits into one piece, so Role is
                    // 1. Using spl - 1 drops the dash ahead of the match.
                    if (spl == 0) pc.Role = 0;
                    else
                    {
                        string st = (original.Pattern.Substring(0, spl - 1));
                        char[] aa = new char[] { '-' };
                        string[] cc = st.Split(aa);
                        pc.Role = cc.Length;
                    }
                    System.Collections.Generic.List<Semantics.Base.SemanticRole> sr = new System.Collections.Generic.List<Semantics.Base.SemanticRole>();
                    sr.AddRange(original.Roles);
                    // Removing from the highest index down keeps the remaining indices of the run
                    // valid.
                    for (int j = CorePatterns[i].Roles.Length - 1; j >= 0; j--)
                    {
                        sr.RemoveAt(j + pc.Role);
                    }
                    Semantics.Base.SemanticRole sr2 = new Semantics.Base.SemanticRole();
                    sr2.Conception = CorePatterns[i].Conception;
                    sr2.Attribute = CorePatterns[i].Conception;
                    sr.Insert(pc.Role, sr2);
                    string conSeq = sr[0].Conception;
                    string pattern = sr[0].Attribute + ":" + sr[0].Conception;
                    for (int j = 1; j < sr.Count; j++)
                    {
                        conSeq += "-" + sr[j].Conception;
                        pattern += "-" + sr[j].Attribute + ":" + sr[j].Conception;
                    }
                    Telvenex.Mind.SemanticPattern patn = PatternSet.GetPattern(original.Conception, conSeq);
                    if (patn == null)
                    {
                        patn = new Telvenex.Mind.SemanticPattern();
                        patn.Roles = sr.ToArray();
                        patn.Conception = original.Conception;
                        patn.ConceptionSequence = conSeq;
                        patn.Pattern = pattern;
                    }
                    pc.PatternHigh = patn;
                    return pc;
                }
                return null;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Each row gives a long pattern id and a dash-separated list of collocations, each decoded
        /// by FromShortString. The list order is the order in which SplitNode applies them.
        /// </summary>
        private void LoadSplitMap()
        {
            System.Data.DataSet ds = new System.Data.DataSet();
            PatternSet.coSemanticPattern.FillDataSet("[ChineseTreebank].[SemanticPatternSplit]", ds);
            SplitMap = new System.Collections.Hashtable();
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                System.Data.DataRow dr = ds.Tables[0].Rows[i];
                int longPatternId = (int)dr["LongPatternId"];
                string split = ((string)dr["Split"]).TrimEnd();
                char[] spliter = new char[] { '-' };
                string[] cs = split.Split(spliter);
                System.Collections.Generic.List<Telvenex.Mind.PatternCollocation> pl = new System.Collections.Generic.List<Telvenex.Mind.PatternCollocation>();
                for (int j = 0; j < cs.Length; j++)
                {
                    pl.Add(this.FromShortString(cs[j]));
                }
                SplitMap.Add(longPatternId, pl);
            }
        }

        /// <summary>
        /// The colon-separated fields are the high pattern id, the role and the low pattern id, in
        /// that order. Both ids are resolved against PatternSet.
        /// </summary>
        private Telvenex.Mind.PatternCollocation FromShortString(string colstring)
        {
            //"933:1:913"
            string[] cs = colstring.Split(':');
            int h = System.Convert.ToInt32(cs[0]);
            int l = System.Convert.ToInt32(cs[2]);
            Telvenex.Mind.PatternCollocation pc = new Telvenex.Mind.PatternCollocation();
            pc.PatternHigh = this.PatternSet.GetPatternById(h);
            pc.PatternLow = this.PatternSet.GetPatternById(l);
            pc.Role = System.Convert.ToInt32(cs[1]);
            System.Diagnostics.Debug.Assert(pc.PatternHigh != null && pc.PatternLow != null);
            return pc;
        }

        #endregion
    }
}
