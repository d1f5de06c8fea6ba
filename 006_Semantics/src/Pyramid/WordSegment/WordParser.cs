/*
 * Segments a string into a triangular tree of spans. ParseSemanticPositions cuts the text into
 * bracketed words, runs of same-typed characters and single characters. These slices go to a
 * TELRARATree, and cell [row, column] covers the characters from row to column. LookupWords reads
 * the diagonal cells, finds dictionary words starting at each character, and BuildWords places
 * them in the spanning cells, linking multi-character words to the character nodes beneath. Shrink
 * settles overlapping spans from right to left, handing groups of competing cells to
 * DisambiguateOverlappedWords, and Parse then prunes the remaining character nodes on the
 * diagonal.
 */
using System;
using System.Collections.Generic;
using Telvenex.Mind;
using KnowledgeBase;
using Telvenex.Mind.Dictionary;
using Semantics.Base;
using SemanticNode = Telvenex.Mind.SemanticNode;
using Lattice = Semantics.Lattice;
using LatticeNode = Semantics.LatticeNode;

namespace Pyramid.WordSegment
{
    /// <summary>
    /// Turns a string into an TELRARATree of segment positions, filling dictionary words and resolving
    /// overlaps between word candidates.
    /// </summary>
    internal sealed class WordParser : MindObject
    {
        /// <summary>
        /// Takes the segmentation dictionary from the global KnowledgeBase.Reference, and the cast
        /// throws InvalidCastException if that dictionary is not an IDictSeg. KnowledgeSet is left
        /// unset here, yet ParseSemanticPositions, LookupWords and BuildWords read it for
        /// punctuation and word nodes.
        /// </summary>
        public WordParser()
        {
            Dict = (IDictSeg)KnowledgeBase.Reference.Dictionary;
        }
        /// <summary>
        /// Uses the given knowledge set for the dictionary and also for the ontology lookups and
        /// node building done later in parsing.
        /// </summary>
        public WordParser(KnowledgeSet knowledgeset)
        {
            KnowledgeSet = knowledgeset;
            Dict = (IDictSeg)KnowledgeSet.Dictionary;
        }
        /// <summary>
        /// Raised by ParseSemanticPositions when a half-angle punctuation character, once mapped to
        /// its full-angle form, resolves to no node in the ontology.
        /// </summary>
        public class InterpunctionNoConceptNodeExpcetion : Exception
        {
            public InterpunctionNoConceptNodeExpcetion(string msg) : base(msg) { }
        }
        KnowledgeSet KnowledgeSet;
        IDictSeg Dict;
        /// <summary>
        /// When false, BuildWords skips dictionary entries that carry a prebuilt PhraseNode; when
        /// true it adds that node's Copy() instead of building a node. This is separate from the
        /// includePhrase argument, which filters entries whose Conception is "phrase".
        /// </summary>
        public bool EnablePhrase;
        /// <summary>
        /// Reads a bracketed word whose '[' is at start and returns a one-node position. Its Value
        /// keeps both brackets, while the conception and hierarchy use the inner text, with "[概念]"
        /// as super-conception. For "[ab]" at index 3, ']' is found at 6, Value is "[ab]" and the
        /// conception text is "ab"; the caller then advances by Value.Length - 1.
        /// </summary>
        private SemanticPosition SearchDedicateWord(string symbols, int start)
        {
            // Scanning starts at start + 2, so the inner text holds at least one character and a
            // ']' right after '[' is not taken as the closing one.
            for (int i = start + 2; i < symbols.Length; i++)
            {
                if (symbols[i] == ']')
                {
                    SemanticPosition pos = new SemanticPosition();
                    SemanticNode node = new SemanticNode();
                    node.Value = symbols.Substring(start, i - start + 1);
                    string wak = node.Value.Substring(1, node.Value.Length - 2);
                    node.Conception = new Conception(wak);
                    node.Conception.Text = wak;
                    node.Type = SliceType.Word;
                    node.ConceptionHierarchy = new System.Collections.Hashtable();
                    node.ConceptionHierarchy.Add(wak, new Node(0, wak));
                    Conception upper = new Conception("[概念]");
                    node.Conception.SuperConceptions.Add(upper);
                    node.ConceptionHierarchy.Add(upper.Value, new Node(0, upper.Value));

                    pos.SemanticNodes.Add(node);
                    SemanticPosition wc = new SemanticPosition();
                    wc.SemanticNodes.Add(node);
                    node.Position = wc;
                    wc.Value = node.Value;
                    return wc;
                }
            }
            // Reached when no ']' follows, so an unclosed bracket aborts the whole parse.
            throw new Exception("'['没有对应的']'");
        }
        //不向spring jdk那样逐词遍历，
        //这种方法过滤掉了增益语义，使得用jdk切分出来的句子缺少很多必要的语义元素，
        //也许是为了性能
        public TELRARATree Parse(string symbols)
        {
            // LookupWords depends on a loaded dictionary, so parsing stops here before any tree is
            // built.
            if (!Dict.IsLoaded) throw new Exception("Dictionary is not loaded!");
            //1 根据标点符号切分断句
            //1-1 标点符号的种类
            //   虚词
            //   名词
            //   数字
            //   关系式:(=,+，-，*，/）
            //   概念描述符: :
            //   语句结束符: .
            //   并列标记符: 空格，顿号，逗号，分号，换行
            //1-2 标记符组合(状态机)
            List<SemanticPosition> semanticslices = ParseSemanticPositions(symbols);
            //开始构建切词树
            TELRARATree hccctree = new TELRARATree(semanticslices.ToArray());
            hccctree.Text = symbols;
            //填充词
            LookupWords(hccctree, true);
            /* 压缩HCCCTree，主要是删除重叠的语义块 */
            Shrink(hccctree);
            // After shrinking, each diagonal cell whose first node is still a bare character
            // (Entries or Number) is pruned by its parent connections. Multi-digit numbers were
            // already turned into Word by LookupWords and are skipped here.
            for (int row = 0; row < hccctree.Dimension; row++)
            {
                SemanticPosition pos = hccctree[row, row];
                SemanticNode node = pos.SemanticNodes[0];
                if (node.Type != SliceType.Entries && node.Type != SliceType.Number) continue;
                int role = -1;
                // No surviving word claims this character as a child. Its own node is dropped only
                // when the cell holds other nodes, so the cell never becomes empty.
                if (node.Parents.Count == 0)
                {
                    if (pos.SemanticNodes.Count > 1)
                        pos.SemanticNodes.Remove(node);
                    continue;
                }
                // If the parent connections disagree on Role, every node after index 0 is removed
                // and only the character node stays. For example, roles 2 and 5 leave just
                // SemanticNodes[0], while parents that share one role leave the cell as it is.
                foreach (SemanticConnection con in node.Parents)
                {
                    if (role == -1)
                        role = con.Role;
                    else
                        if (role != con.Role)
                            for (int i = pos.SemanticNodes.Count - 1; i > 0; i--)
                                pos.SemanticNodes.RemoveAt(i);
                }
            }

            return hccctree;
        }
        /*压缩切词树，通过投票方式解决语义重叠问题*/
        private void Shrink(TELRARATree hccctree)
        {
            // dimen is the last column still open. Each round walks columns from dimen down to 1
            // and, within a column, rows from 0 upward, so the widest span ending at that column
            // is tried first. Non-empty cells that are not peaks are gathered as overlapping
            // candidates until a peak turns up.
            int dimen = hccctree.Dimension - 1;
            while (true)
            {
                SemanticPosition peakpos = null;
                List<SemanticPosition> overlappedPositions = new List<SemanticPosition>();
                for (int i = dimen; i >= 1; i--)
                {
                    for (int j = 0; j < i; j++)
                    {
                        SemanticPosition pos = hccctree[j, i];
                        if (pos.SemanticNodes.Count == 0) continue;
                        // A peak is collapsed into the tree, and the next round only scans columns
                        // left of its first row, because the span from pos.Row rightward is
                        // settled.
                        if (hccctree.IsPeakPos(pos))
                        {
                            peakpos = pos;
                            hccctree.Collapse(pos);
                            //合并以后压制单字词的右孩子
                            //可以解释为什么文章"我很喜欢吃蛋挞，他吃水果"中的"我"会有两个右孩子了
                            foreach (SemanticNode node in pos.SemanticNodes)
                            {
                                // Only Word nodes are touched, and only when their first child is
                                // a bare character; such a word loses its character children after
                                // the collapse.
                                if (node.Type != SliceType.Word) continue;
                                if (node.Children.Count > 0 &&
                                    (node.Children[0].Child.Type == SliceType.Entries || node.Children[0].Child.Type == SliceType.Number))
                                    node.Children.Clear();
                            }

                            // With a Dimension of 6, a peak at [2,5] sets dimen to 1, so the next
                            // round looks only at cell [0,1].
                            dimen = pos.Row - 1;
                            // Candidates gathered before the peak are disambiguated only when
                            // there are at least three; one or two are cleared from the list
                            // untouched.
                            if (overlappedPositions.Count >= 3) DisambiguateOverlappedWords(hccctree, overlappedPositions);
                            overlappedPositions.Clear();
                            break;
                        }

                        overlappedPositions.Add(pos);
                    }

                    if (peakpos != null) break;
                }

                // The list is non-empty here only after a round that found no peak, since the peak
                // branch clears it. The leftover candidates of the whole scanned range are then
                // disambiguated.
                if (overlappedPositions.Count > 0) DisambiguateOverlappedWords(hccctree, overlappedPositions);

                // The loop ends when a round finds no peak, or when the peak starts at row 0 and
                // no column is left to scan.
                if (peakpos == null)
                    return;
                if (peakpos.Row == 0) return;
            }
        }
        /*消除歧义*/
        private void DisambiguateOverlappedWords(TELRARATree tree, List<SemanticPosition> overlappedPositions)
        {
            // Builds a lattice of the candidates keyed by position and links each one to a
            // candidate that starts right after it ends. It then keeps the path covering the
            // widest span: cells off that path lose their nodes and value, and cells on it are
            // collapsed.
            Lattice lattice = new Lattice();
            for (int i = 0; i < overlappedPositions.Count; i++)
            {
                SemanticPosition pos = overlappedPositions[i];
                lattice.InsertNode(pos.Key, pos);
            }
            for (int j = 0; j < overlappedPositions.Count - 1; j++)
            {
                SemanticPosition pos = overlappedPositions[j];
                for (int r = 0; r < overlappedPositions.Count; r++)
                {
                    if (j == r) continue;
                    SemanticPosition rpos = overlappedPositions[r];
                    // rpos ends one character before pos begins, e.g. [0,1] before [2,3], so the
                    // edge runs from rpos to pos in text order.
                    if (rpos.Column == pos.Row - 1)
                    {
                        lattice.InsertConnection(rpos.Key, pos.Key);
                    }
                }
            }

            List<List<LatticeNode>> paths = lattice.SearchAllPaths();
            int longest_length = 0;
            List<LatticeNode> longest_path = null;
            int count = 0;
            for (int i = 0; i < paths.Count; i++)
            {
                List<LatticeNode> path = paths[i];
                // A one-cell path resolves no overlap, so only chains of two or more are scored.
                if (path.Count < 2) continue;
                SemanticPosition first_pos = (SemanticPosition)path[0].Value;
                SemanticPosition last_pos = (SemanticPosition)path[path.Count - 1].Value;
                // The span runs from the first cell's row to the last cell's column. A path [0,1]
                // then [2,3] gives 3 - 0 + 1 = 4 and beats [1,2] then [3,3], which gives 3.
                int nlen = last_pos.Column - first_pos.Row + 1;
                if (nlen > longest_length)
                {
                    longest_path = path;
                    longest_length = nlen;
                    count = 1;
                }
                else if (nlen == longest_length)
                {
                    // On equal span, a path with fewer cells, meaning longer words, takes over; an
                    // equal cell count is counted as a tie.
                    if (path.Count < longest_path.Count)
                        longest_path = path;
                    else if (path.Count == longest_path.Count)
                        count++;
                }
            }
            // With no scored path, or with more than one equally good winner, the candidates are
            // left unchanged.
            if (count != 1) return;
            // Taking the winner's cells out of the list leaves the losing candidates, which are
            // emptied next.
            for (int i = 0; i < longest_path.Count; i++)
            {
                overlappedPositions.Remove((SemanticPosition)longest_path[i].Value);
            }
            for (int i = 0; i < overlappedPositions.Count; i++)
            {
                overlappedPositions[i].SemanticNodes.Clear();
                overlappedPositions[i].Value = null;
            }
            // Collapses from the rightmost cell of the path to the leftmost and drops the children
            // of Word nodes, as Shrink does for a peak.
            for (int i = longest_path.Count - 1; i >= 0; i--)
            {
                SemanticPosition pos = (SemanticPosition)longest_path[i].Value;
                tree.Collapse(pos);
                foreach (SemanticNode node in pos.SemanticNodes)
                    if (node.Type == SliceType.Word)
                        node.Children.Clear();
            }

        }
        /// <summary>
        /// Walks the string once and makes one position per slice. Each branch moves i past the
        /// characters it consumed, so the loop's own i++ lands on the next unread character.
        /// </summary>
        private List<SemanticPosition> ParseSemanticPositions(string symbols)
        {
            List<SemanticPosition> semanticslices = new List<SemanticPosition>();

            for (int i = 0; i < symbols.Length; i++)
            {
                char chr = symbols[i];
                // A '[' opens a bracketed word only if the next character is of type Entries.
                // Otherwise, and also at the end of the string, it is handled below as a single
                // character.
                if (chr == '[' && i < symbols.Length - 1)
                {
                    char nchr = symbols[i + 1];
                    SliceType nchartype = SliceType.Undefined;
                    nchartype = Semantics.Base.Utility.GetCharType(nchr);
                    if (nchartype == SliceType.Entries)
                    {
                        SemanticPosition word = SearchDedicateWord(symbols, i);
                        semanticslices.Add(word);
                        i += word.Value.Length - 1;
                        continue;
                    }
                }
                SemanticNode node = new SemanticNode();
                node.Value += symbols[i];
                node.Type = Semantics.Base.Utility.GetCharType(chr);
                switch (node.Type)
                {
                    // Numbers and both punctuation types are read as runs. For example, a
                    // four-character run from index 10 returns a Value of length 4 and i moves to
                    // 13, so the next slice starts at 14.
                    case SliceType.Number:
                    case SliceType.Puctuation:
                    case SliceType.Interpunction:
                        {
                            SemanticPosition pos = SearchContinuousSymbols(node.Type, i, symbols);
                            semanticslices.Add(pos);
                            i += pos.Value.Length - 1;
                        }
                        break;
                    // Half-angle punctuation is mapped to its full-angle form and must resolve in
                    // the ontology, or InterpunctionNoConceptNodeExpcetion stops the parse. This
                    // position gets neither Value nor AbsolutePos.
                    case SliceType.Interpunction_HalfAangle:
                        {
                            string val = new string(Semantics.Base.Utility.MappingFullAangle(node.Value[0]), 1);
                            node.Ego = KnowledgeSet.Ontology.ResolveNode(val);
                            if (node.Ego == null)
                                throw new InterpunctionNoConceptNodeExpcetion("Interpunction '" + val + "' has no node in knowledge hierarchy!");
                            node.Conception = new Conception(node.Ego);
                            SemanticPosition pos = new SemanticPosition();
                            pos.SemanticNodes.Add(node);
                            semanticslices.Add(pos);
                            node.Position = pos;
                        }
                        break;
                    // Any other type becomes a one-character position with a default-constructed
                    // conception and its string index as AbsolutePos.
                    default:
                        {
                            node.Conception = new Conception();
                            SemanticPosition pos = new SemanticPosition();
                            pos.Value = node.Value;
                            pos.AbsolutePos = i;
                            pos.SemanticNodes.Add(node);
                            semanticslices.Add(pos);
                            node.Position = pos;
                        }
                        break;
                }
            }

            return semanticslices;
        }
        /*搜索连续的同一类型的字符*/
        private SemanticPosition SearchContinuousSymbols(SliceType chartype, int start, string symbols)
        {
            // Extends a run from start while characters keep the given type and returns it as one
            // position. Two pairs let a differently typed character in: a Cezhi character followed
            // by a Puctuation character, and a '.' followed by an Interpunction character.
            int i = start + 1;
            while (i < symbols.Length)
            {
                SliceType ctype = Semantics.Base.Utility.GetCharType(symbols[i]);
                if (ctype != chartype)
                {
                    // Here i++ and continue skip the increment at the bottom, so the following
                    // character is tested on its own in the next pass.
                    if (ctype == SliceType.Cezhi && i < symbols.Length - 1)
                    {
                        char nchr = symbols[i + 1];
                        SliceType nctype = Semantics.Base.Utility.GetCharType(nchr);
                        if (nctype == SliceType.Puctuation)
                        {
                            i++;
                            continue;
                        }
                    }
                    if (symbols[i] == '.' && i < symbols.Length - 1)
                    {
                        char nchr = symbols[i + 1];
                        SliceType nctype = Semantics.Base.Utility.GetCharType(nchr);
                        if (nctype == SliceType.Interpunction)
                        {
                            i++;
                            continue;
                        }
                    }
                    else
                        break;
                }
                i++;
            }

            SemanticNode node = new SemanticNode();
            node.Type = chartype;
            // i is the first index not in the run, so the run's length is i - start.
            node.Value = symbols.Substring(start, i - start);
            SemanticPosition pos = new SemanticPosition();
            pos.SemanticNodes.Add(node);
            pos.Value = node.Value;
            node.Position = pos;
            return pos;
        }
        /*查词典*/
        private void LookupWords(TELRARATree tree, bool includePhrase)
        {
            // Works along the diagonal. At each character cell it adds the dictionary words
            // starting there, and it resolves ontology nodes for numbers and punctuation.
            int col = 0;
            while (col < tree.Dimension)
            {
                SemanticNode node = tree[col, col].SemanticNodes[0];
                switch (node.Type)
                {
                    case SliceType.Entries:
                    case SliceType.Number:
                        {
                            // A number of two or more characters skips the dictionary and becomes
                            // a Word tied to "[数字]", while a single digit goes through the lookup
                            // like any character. The node comes from the global
                            // KnowledgeBase.Reference, not the KnowledgeSet field.
                            if (node.Type == SliceType.Number && node.Value.Length >= 2)
                            {
                                node.Ego = KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode("[数字]");
                                node.Type = SliceType.Word;
                                break;
                            }

                            char cword = node.Value[0];
                            // Dictionary words are grouped by their first character; a character
                            // with no group has no words starting at it.
                            CharWords charwords = Dict.GetCharWords(cword);
                            if (charwords == null)
                            {
                                break;
                            }
                            string word = node.Value;
                            Word[] words = charwords.GetWords(word, includePhrase);
                            if (words != null && words.Length > 0)
                                BuildWords(tree, words, word, tree[col, col], includePhrase);
                            // Grows the candidate one cell at a time, up to MaxWordLength
                            // characters in total, and stops at the first cell that is not Entries
                            // or Number. With MaxWordLength 4 at col 2, it tries spans [2,3],
                            // [2,4] and [2,5], and each match is built into that span's cell.
                            for (int l = 1; l < charwords.MaxWordLength && col + l < tree.Dimension; l++)
                            {
                                SemanticPosition rpos = tree[col + l, col + l];
                                SemanticNode rnode = rpos.SemanticNodes[0];
                                if (rnode.Type == SliceType.Number || rnode.Type == SliceType.Entries)
                                {
                                    word += rnode.Value;
                                    Word[] _words = charwords.GetWords(word, includePhrase);
                                    if (_words != null && _words.Length > 0)
                                        BuildWords(tree, _words, word, tree[col, col + l], includePhrase);
                                }
                                else break;
                            }
                        }
                        break;
                    case SliceType.Puctuation:
                        {
                            node.Ego = KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode("[概念]");
                        }
                        break;
                    case SliceType.Interpunction_HalfAangle:
                        {
                            // Exactly one match in the "[标点]" category is required; no match or
                            // several matches end the parse with an exception.
                            List<Node> nodes = KnowledgeSet.Ontology.ResolveNodeInCategory(node.Value, "[标点]");
                            if (nodes.Count == 1)
                            {
                                node.Ego = nodes[0];
                                node.Conception = new Conception(node.Ego);
                            }
                            else
                                throw new Exception("Unhandled punction '" + node.Value + "'");
                        }
                        break;
                    case SliceType.Interpunction:
                        {
                            // Interpunction runs get the "[数字]" node. The Ego comes from the
                            // KnowledgeSet field, while the conception's Node comes from the
                            // global KnowledgeBase.Reference.
                            node.Ego = KnowledgeSet.Ontology.ResolveNode("[数字]");
                            if (node.Ego == null)
                                throw new Exception("Ontology has no node for [数字]!");
                            node.Conception = new Conception("[数字]");
                            node.Conception.Node = KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode(node.Conception.Value);
                            node.Type = SliceType.Interpunction;
                        }
                        break;
                }
                col++;
            }
        }
        private void BuildWords(TELRARATree tree, Word[] wordEntries, string word, SemanticPosition pos, bool includePhrase)
        {
            // Turns each dictionary entry for word into a semantic node and adds it to pos, the
            // cell spanning the word.
            for (int i = 0; i < wordEntries.Length; i++)
            {
                Word wordentry = wordEntries[i];
                //notation
                if (wordentry.Type != null && wordentry.Type[0] == 'g')
                {
                    continue;
                }
                if (wordentry.Conception == "phrase")
                {
                    // Phrase entries survive only when includePhrase is set; Parse passes true
                    // through LookupWords.
                    if (!includePhrase) continue;
                }
                try
                {
                    SemanticNode cyno = null;
                    // An entry with a prebuilt PhraseNode skips node building, the duplicate check
                    // and the child linking below, and its Copy() is added only when EnablePhrase
                    // is set.
                    if (wordentry is WordEntry && ((WordEntry)wordentry).PhraseNode != null)
                    {
                        if (EnablePhrase)
                            cyno = ((WordEntry)wordentry).PhraseNode.Copy();
                        else
                            continue;
                    }
                    else
                    {
                        // The last argument is true only when this entry is the sole dictionary
                        // candidate for the word.
                        cyno = Dictionary.MakeSemanticNode(KnowledgeSet, wordentry, wordEntries.Length == 1);

                        for (int j = 0; j < pos.SemanticNodes.Count; j++)
                        {
                            // A second node with the same conception node in this cell only logs a
                            // warning; it is still added below.
                            if (pos.SemanticNodes[j].Conception != null && cyno.Conception.Node != null && pos.SemanticNodes[j].Conception.Node == cyno.Conception.Node)
                            {
                                Warn("Duplicated Conception Node of word '" + word + "'/" + cyno.Conception.Node.Value + "!");
                            }
                        }
                        // A word of several characters takes the single-character nodes of its span
                        // as children, in order from left to right, and its value from theirs; a
                        // one-character word takes none, so Parse drops its character's node, which
                        // has no grammar node.
                        if (pos.Column > pos.Row)
                        {
                            cyno.Value = "";
                            for (int row = pos.Row; row <= pos.Column; row++)
                            {
                                SemanticNode task = tree[row, row].SemanticNodes[0];
                                cyno.AddChildNode(task);
                            }
                        }
                    }
                    pos.AddSemanticNode(cyno);
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }
    }
}
