/*
 * Splits a symbol string into a TELRARATree of candidate words. Parse first cuts the text into
 * single-cell positions: bracketed concepts, runs of digits, letters or conjunction characters,
 * punctuation, and lone characters. LookupWords then fills the tree's diagonal and the cells above
 * it with dictionary readings through BuildWords. Shrink collapses spans greedily from the right
 * end and passes spans it cannot settle to DisambiguateOverlappedWords. Last, Parse prunes
 * competing readings on single cells. Each step reads the SemanticNodes left by the step before,
 * so the order is fixed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Telvenex.Mind.Dictionary;
using Semantics.Base;
using Semantics.Knowledge;
using Utility = Semantics.Base.Utility;
using KnowledgeBase;

namespace Semantics.WordSegment
{
    sealed class WordParser : MindObject
    {
        /// <summary>
        /// Thrown by ParseSemanticPositions when a punctuation character, after mapping to full
        /// width, has no node in the ontology.
        /// </summary>
        public class InterpunctionNoConceptNodeExpcetion : Exception
        {
            public InterpunctionNoConceptNodeExpcetion(string msg) : base(msg)
            {
            }
        }

        /// <summary>
        /// Assigned only by the constructor that takes a KnowledgeSet; the punctuation and number
        /// paths read the ontology from it.
        /// </summary>
        private KnowledgeSet KnowledgeSet;
        private IDictSeg Dict;
        /// <summary>
        /// Lets BuildWords add phrase nodes stored in the dictionary; when false, such entries are
        /// skipped even if LookupWords asks for phrases.
        /// </summary>
        public bool EnablePhrase=false;                 //   是否开放词组模式


        public WordParser()
        {
            // Takes the dictionary from the shared Reference and leaves KnowledgeSet unassigned.
            Dict = (IDictSeg)Reference.Dictionary;
        }

        public WordParser(KnowledgeSet knowledgeset)
        {
            this.KnowledgeSet = knowledgeset;
            // The dictionary comes from the given knowledge set, so lookups and ontology
            // resolution use the same source.
            Dict = (IDictSeg)KnowledgeSet.Dictionary;
        }

        /// <summary>
        /// Reads a bracketed concept such as "[abc]" that starts at index start, which must hold
        /// '['. It returns one position holding a Concept node whose value keeps the brackets and
        /// whose conception is the inner text with "[概念]" as its super-concept. The caller skips
        /// ahead by the length of Value.
        /// </summary>
        private SemanticPosition SearchDedicateWord(string symbols, int start)
        {
            // The search starts two places past '[' because the character right after it was
            // already checked as a Noun-type character, so it cannot be the closing bracket.
            for (int i = start + 2; i < symbols.Length; i++)
            {
                if (symbols[i] == ']')
                {
                    SemanticPosition pos = new SemanticPosition();
                    SemanticNode node = new SemanticNode();
                    node.Value = symbols.Substring(start, i - start + 1);
                    // Strips the outer brackets: "[abc]" gives "abc".
                    string s = node.Value.Substring(1, node.Value.Length - 2);
                    node.Conception = new Conception(s);
                    node.Conception.Text = s;
                    node.Type = SliceType.Concept;
                    node.ConceptionHierarchy = new Hashtable();
                    // The hierarchy table is keyed by conception text, first the word itself and
                    // then its super-concept.
                    node.ConceptionHierarchy.Add(s,new Node(0,s) );
                    Conception super=new Conception("[概念]");
                    node.Conception.SuperConceptions.Add(super);
                    node.ConceptionHierarchy.Add(super.Value,new Node(0,super.Value));
                    pos.SemanticNodes.Add(node);
                    // The returned position is npos, and the node's Position points back to it so
                    // node and position stay linked.
                    SemanticPosition npos=new SemanticPosition();
                    npos.SemanticNodes.Add(node);
                    node.Position=npos;
                    npos.Value=node.Value;
                    return npos;
                }
            }
            // Reached when no ']' follows the '[', for example "[ab" at the end of the text.
            throw new Exception("'['没有对应的']'");
        }

        /// <summary>
        /// 语句分析，包括分词、读取词典等
        /// </summary>
        /// <param name="symbols">待分析符号</param>
        /// <returns>分析成术语网树</returns>
        public TELRARATree Parse(string symbols)
        {
            // Lookups below go through Dict, so an unloaded dictionary is rejected before any work
            // starts.
            if (!Dict.IsLoaded)
                throw new Exception("Dictionary is not loaded!");
               
            List<SemanticPosition> posList = ParseSemanticPositions(symbols);
            TELRARATree parsedTree = new TELRARATree(posList.ToArray());
            parsedTree.Text = symbols;
            LookupWords(parsedTree, true);

            // 合并词片段
            Shrink(parsedTree);

            // 处理Concept和Conjunction的歧义
            for (int i = 0; i < parsedTree.Dimension; i++)
            {
                // Cells on the diagonal hold one character or one run; their first node is the
                // reading the parser created in ParseSemanticPositions.
                SemanticPosition pos = parsedTree[i, i];
                SemanticNode n = pos.SemanticNodes[0];
                // Only cells whose base reading is still Noun or Conjunction can carry competing
                // readings to prune.
                if (n.Type != SliceType.Noun && n.Type != SliceType.Conjunction)
                    continue;

                // Holds the role of the first parent connection; -1 means no parent has been seen
                // yet.
                int upperRole = -1;
                // The first node has no parents, so it is not part of any collapsed word. When
                // other readings exist, only this base node is dropped.
                if (n.Parents.Count == 0)
                {
                    //	如果是顶点则提出连词(因为顶点一定是Concept)
                    if (pos.SemanticNodes.Count > 1)
                        pos.SemanticNodes.Remove(n);
                    continue;
                }
                else
                {
                    // If all parents agree on one role, the readings are kept. The first
                    // disagreement removes every reading except index 0.
                    foreach (SemanticConnection parentconn in n.Parents)
                    {
                        if (upperRole == -1)
                        {
                            upperRole = parentconn.Role;
                        }
                        else if (upperRole != parentconn.Role)
                        {
                            // Walks backward from the end so RemoveAt does not shift indexes still
                            // to be visited; index 0 survives.
                            for (int j = pos.SemanticNodes.Count - 1; j > 0; j--)
                                pos.SemanticNodes.RemoveAt(j);
                            break;
                        }
                    }
                }
            }

            return parsedTree;
        }

        /// <summary>
        /// 贪心收缩
        /// </summary>
        /// <param name="hccctree"></param>
        private void Shrink(TELRARATree hccctree)
        {
            // i is the rightmost column still open for collapsing; each collapse moves it left of
            // the collapsed span.
            int i = hccctree.Dimension - 1;
            while (true)
            {
                SemanticPosition collapsedPos = null;
                // Collects non-empty spans passed over in this sweep that were not peaks; they are
                // the overlapping candidates handed to disambiguation.
                List<SemanticPosition> unCertainedParis = new List<SemanticPosition>();  //完全被包含的节点List
                // Columns run right to left. Within a column, rows run from 0 upward, so the
                // longest span ending at j is tried first. With i = 5 the order is [0,5], [1,5] …
                // [4,5], then [0,4], and so on.
                for (int j = i; j >= 1; j--)
                {
                    for (int k = 0; k < j; k++)
                    {
                        SemanticPosition pos = hccctree[k, j];
                        if (pos.SemanticNodes.Count == 0)
                            continue;

                        // The first peak found is collapsed and ends the sweep.
                        if (hccctree.IsPeakPos(pos))    //若是最大单峰节点
                        {
                            collapsedPos = pos;
                            hccctree.Collapse(pos);     //坍塌为概念

                            foreach (SemanticNode csn in pos.SemanticNodes)
                            {
                                // After a collapse, a concept built from Noun or Conjunction
                                // characters drops its child links. Only the first child is
                                // checked to decide this.
                                if (csn.Type == SliceType.Concept && csn.Children.Count > 0 &&
                                    (csn.Children[0].Child.Type == SliceType.Noun ||
                                    csn.Children[0].Child.Type == SliceType.Conjunction))
                                {
                                    csn.Children.Clear();
                                }
                            }

                            // The next sweep starts just left of the collapsed span. For example,
                            // a collapse at row 3 makes the next sweep begin at column 2.
                            i = pos.Row - 1;
                            // Spans gathered before this peak are disambiguated only when there
                            // are at least three of them. After that the list is emptied either
                            // way.
                            if (unCertainedParis.Count >= 3)
                                DisambiguateOverlappedWords(hccctree, unCertainedParis);
                            unCertainedParis.Clear();
                            break;
                        }
                        else
                        {
                            unCertainedParis.Add(pos);
                        }
                    }
                    // A collapse ends the column loop, so the outer loop can restart from the new
                    // i.
                    if (collapsedPos != null)
                    {
                        break;
                    }
                }
                // This runs only when the sweep found no peak, because a collapse has already
                // emptied the list.
                if (unCertainedParis.Count > 0)
                {
                    DisambiguateOverlappedWords(hccctree, unCertainedParis);
                }
                // A sweep with no peak means nothing more can be collapsed.
                if(collapsedPos==null)
                {
                    return;
                }
                // A collapse that reaches row 0 covers the text from its start, so no columns
                // remain to its left.
                if (collapsedPos.Row == 0)  //若是顶点,该shrink结束
                    break;
            }
        }

        /// <summary>
        /// 解决重叠主键词的歧义
        /// </summary>
        /// <param name="overlappedPositions">重叠的位置列表</param>
        private void DisambiguateOverlappedWords(TELRARATree tree, List<SemanticPosition> overlappedPositions)
        {
            #region 构造一个Lattice图

            // Each candidate span becomes a lattice node under its Key, with the SemanticPosition
            // as its value.
            Lattice lattice = new Lattice();
            for (int i = 0; i < overlappedPositions.Count; i++)
            {
                SemanticPosition pos = overlappedPositions[i];
                lattice.InsertNode(pos.Key, pos);
            }

            // The last candidate is never used as the right-hand end of a connection.
            for (int i = 0; i < overlappedPositions.Count - 1; i++)	//	> 因为最后一对一定是单就的峰，所以可以先减一
            {
                SemanticPosition posY = overlappedPositions[i];
                for (int j = 0; j < overlappedPositions.Count; j++)
                {
                    if (i == j)
                        continue;

                    SemanticPosition posX = overlappedPositions[j];
                    // posX ends just before posY starts, so the two spans are adjacent. The
                    // connection is added with posX's key first.
                    if (posX.Column == posY.Row - 1)
                    {
                        // The order of key stands for the connection is directed to left
                        // 顺序不能反了 ^&^
                        lattice.InsertConnection(posX.Key, posY.Key);
                    }
                }
            }

            #endregion

            #region 遍历Lattice图，排除不合法路径

            // 在Lattice图中，搜索得到所有路径
            List<List<LatticeNode>> paths = lattice.SearchAllPaths();

            int maxtop = 0;
            List<LatticeNode> maxPath = null;
            int maxPathCount = 0;
            for (int i = 0; i < paths.Count; i++)
            {
                List<LatticeNode> path = paths[i];

                // A single-node path does not combine spans, so it cannot settle an overlap.
                if (path.Count < 2)
                {
                    continue;
                }

                SemanticPosition startPOS = (SemanticPosition)path[0].Value;
                SemanticPosition endPOS = (SemanticPosition)path[path.Count - 1].Value;

                // Characters covered from the first span's row to the last span's column. For
                // example, row 2 to column 5 gives a span of 4.
                int span = endPOS.Column - startPOS.Row + 1;
                // Wider coverage wins. For equal coverage a path with fewer spans replaces the
                // current best, and a path with the same number of spans counts as a tie.
                if (span > maxtop)
                {
                    maxPath = path;
                    maxtop = span;
                    maxPathCount = 1;
                }
                else if (span == maxtop)
                {
                    if (path.Count < maxPath.Count)
                    {
                        maxPath = path;
                    }
                    else if (path.Count == maxPath.Count)
                    {
                        maxPathCount++;
                    }
                }
            }

            #endregion

            #region 取消被排除的SemanticNode

            // Nothing changes unless one best path stands out; this includes the case where no
            // path had two or more nodes.
            if (maxPathCount != 1)
                return;

            // The list is changed in place: after this loop it holds only the spans the chosen
            // path rejects.
            for (int i = 0; i < maxPath.Count; i++)
            {
                overlappedPositions.Remove((SemanticPosition)maxPath[i].Value);
            }
            for (int i = 0; i < overlappedPositions.Count; i++)
            {
                // Rejected spans lose all readings and their value, so later steps see them as
                // empty and skip them.
                overlappedPositions[i].SemanticNodes.Clear();
                overlappedPositions[i].Value = null;
            }

            #endregion

            #region 构造新的词组

            // Spans on the chosen path are collapsed from the last path entry to the first.
            // Concept nodes then drop their child links, as in Shrink.
            for (int i = maxPath.Count - 1; i >= 0; i--)
            {
                //构造词组,敬啟词组的value没有,pre,post等没有
                SemanticPosition pos = (SemanticPosition)maxPath[i].Value;
                tree.Collapse(pos);

                foreach (SemanticNode csn in pos.SemanticNodes)
                {
                    if (csn.Type == SliceType.Concept)
                    {
                        csn.Children.Clear();
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Turns the text into a list of single-cell positions, one per character or per merged
        /// run. The loop index is moved forward past each multi-character item.
        /// </summary>
        private List<SemanticPosition> ParseSemanticPositions(string symbols)
        {
            List<SemanticPosition> positionList = new List<SemanticPosition>();
            for (int i = 0; i < symbols.Length; i++)
            {
                char c = symbols[i];
                // A '[' opens a bracketed concept only when the next character is Noun-type;
                // otherwise '[' is handled as an ordinary character.
                if (c == '[' && i < symbols.Length - 1)
                {
                    SliceType wordType = Utility.GetCharType(symbols[i + 1]);
                    if (wordType == SliceType.Noun)
                    {
                        SemanticPosition wordpos = SearchDedicateWord(symbols, i);
                        positionList.Add(wordpos);
                        // The loop's own increment supplies the last step. For "[ab]" at index 0,
                        // i becomes 3 and the next pass reads index 4.
                        i += wordpos.Value.Length-1;
                        continue;
                    }
                }
                SemanticNode curNode = new SemanticNode();

                // Add char to node
                curNode.Value += symbols[i];

                // Get type of new char
                curNode.Type = Utility.GetCharType(c);

                // Search continuous numberic symbol or english letter
                switch (curNode.Type)
                {
                    case SliceType.Number:
                    case SliceType.English:
                    case SliceType.Conjunction:

                        // Digits, English letters and conjunction characters are merged with their
                        // neighbours into one position.
                        SemanticPosition contpos = SearchContinuousSymbols(curNode.Type, i, symbols);
                        positionList.Add(contpos);
                        i += contpos.Value.Length - 1;   // 扫描指针后移
                        break;

                    case SliceType.Interpunction:	// 转换为全角，然后进行匹配
                        {
                            // Punctuation is mapped to full width before the ontology lookup, so
                            // half-width and full-width forms resolve to one node.
                            string interseq = new string(Utility.MappingFullAangle(curNode.Value[0]), 1);
                            // Every char in Chinese sentences should have meaning, so
                            // punctions should have corresponded knowledge nodes.
                            curNode.Class = KnowledgeSet.Ontology.ResolveNode(interseq);
                            if (curNode.Class == null)
                                throw new InterpunctionNoConceptNodeExpcetion("Interpunction '" + interseq +
                                    "' has no node in knowledge hierarchy!");

                            curNode.Conception = new Conception(curNode.Class);
                            SemanticPosition nodepos1 = new SemanticPosition();
                            nodepos1.SemanticNodes.Add(curNode);
                            positionList.Add(nodepos1);
                            curNode.Position = nodepos1;
                        }
                        break;

                    // Any other character becomes a single-cell position with an empty conception.
                    // Only this branch records AbsolutePos.
                    default:
                        {
                            curNode.Conception = new Conception();
                            SemanticPosition nodepos = new SemanticPosition();
                            nodepos.Value = curNode.Value;
                            nodepos.AbsolutePos = i;
                            nodepos.SemanticNodes.Add(curNode);
                            positionList.Add(nodepos);
                            curNode.Position = nodepos;
                        }
                        break;
                }
            }
            return positionList;
        }


        /// <summary>
        /// Extends a run that starts at index start for as long as characters keep chartype. It
        /// returns a position whose Value is the run and whose single node carries chartype.
        /// </summary>
        private SemanticPosition SearchContinuousSymbols(SliceType chartype, int start, string symbols)
        {
            int i;
            for (i = start + 1; i < symbols.Length; i++)
            {
                SliceType curtype = Utility.GetCharType(symbols[i]);
                // 如果不是english连续或数字连续
                if (curtype != chartype)
                {
                    // A word-splitting character stays in the run when an English letter follows
                    // it, whatever chartype the run has. This keeps letters joined across such a
                    // separator.
                    if (curtype == SliceType.Wordsplitor && i < symbols.Length - 1)
                    {
                        char subsequentChar = symbols[i + 1];
                        SliceType subsequentChartype = Utility.GetCharType(subsequentChar);
                        if ((subsequentChartype == SliceType.English))
                        {
                            continue;
                        }
                    }
                    // A '.' stays in the run only when a digit follows. So "3.14" stays one Number
                    // run, while a final '.' or ".x" ends it.
                    if (symbols[i] == '.' && i < symbols.Length - 1)     //. is a exception
                    {
                        char subsequentChar = symbols[i + 1];
                        SliceType subsequentChartype = Utility.GetCharType(subsequentChar);
                        if ((subsequentChartype == SliceType.Number))
                        {
                            continue;
                        }
                        break;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            SemanticNode n = new SemanticNode();
            n.Type = chartype;

            // i is one past the last accepted character, so the substring excludes it.
            n.Value = symbols.Substring(start, i - start);
            SemanticPosition nodepos = new SemanticPosition();
            nodepos.SemanticNodes.Add(n);
            nodepos.Value = n.Value;
            n.Position = nodepos;
            return nodepos;
        }

        /// <summary>
        /// 从词典中查寻分词结果
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="includePhrase"></param>
        private void LookupWords(TELRARATree tree,bool includePhrase)
        {
            // Handles each diagonal cell by the type of its base node. Noun and Conjunction cells
            // also try dictionary words that start at that cell.
            for (int i = 0; i < tree.Dimension; i++)
            {
                //   树的竖轴上一定有一个竖轴量
                SemanticPosition pos = tree[i, i];
                SemanticNode node = pos.SemanticNodes[0];

                switch (node.Type)
                {
                    //   连词
                    case SliceType.Conjunction:
                    //   语素
                    case SliceType.Noun:

                        // A conjunction run of two or more characters is resolved to "[数字]"
                        // through the shared Reference and becomes a Concept. The break leaves the
                        // switch, so no dictionary lookup is done for it.
                        if (node.Type == SliceType.Conjunction && node.Value.Length >= 2)
                        {
                            node.Class = KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode("[数字]");
                            node.Type = SliceType.Concept;
                            break;
                        }

                        char curchar = node.Value[0];
                        CharWords charWords = Dict.GetCharWords(curchar);
                        if (charWords == null) //找不到
                        {
                            // No dictionary words start with this character, so the loop moves on
                            // to the next cell.
                            continue;
                        }
                        //   往后查词典，找最长
                        string testWord = node.Value;	//待查询的词组
                        // First tries the cell's own text as a word; matches are attached to the
                        // diagonal position itself.
                        Word[] words= charWords.GetWords(testWord,includePhrase);
                        if (words != null && words.Length>0)
                            BuildWords(tree, words, testWord, tree[i, i],includePhrase);        //  span一定是一个节点

                        // k counts cells, not characters, and is bounded by the dictionary's
                        // longest word for this character. A cell may hold a multi-character run,
                        // so testWord can be longer than k+1 characters.
                        for (int k = 1; k < charWords.MaxWordLength && ((i + k) < tree.Dimension); k++)
                        {
                            SemanticPosition nextPos = tree[i + k, i + k];
                            SemanticNode nextSemCell = nextPos.SemanticNodes[0];

                            //   用动态区段连接测试,这时词典中就必须有以动态连词开始的词
                            if (nextSemCell.Type == SliceType.Conjunction ||
                                nextSemCell.Type == SliceType.Noun)
                            {
                                // Matches found here are attached to the span [i, i+k] above the
                                // diagonal, where Shrink later looks for peaks.
                                testWord += nextSemCell.Value;

                                //   建立多跨连词
                                Word[] ws = charWords.GetWords(testWord,includePhrase);
                                if (ws != null && ws.Length>0)
                                    BuildWords(tree, ws, testWord, tree[i, i + k],includePhrase);
                            }
                            else
                                //   如果符号列是离散的，则终止对这个字的扫描，继续对下一个列扫描
                                break;
                        }
                        break;


                    //   数值
                    case SliceType.Number:
                        // Numbers resolve through this parser's KnowledgeSet, but the conception
                        // node below is resolved through the shared Reference.
                        node.Class = KnowledgeSet.Ontology.ResolveNode("[数字]");
                        if (node.Class == null)
                        {
                            throw new Exception("Ontology has no node for [数字]!");  
                        }
                        node.Conception = new Conception("[数字]");
                        node.Conception.Node = KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode(node.Conception.Value);
                        node.Type = SliceType.Number;
                        break;
                    //   标点
                    case SliceType.Interpunction:
                        // Exactly one node in the "[标点]" category must match the punctuation text;
                        // no match or several matches both throw.
                        List<Node> interNodes = this.KnowledgeSet.Ontology.ResolveNodeInCategory(node.Value, "[标点]");
                        if (interNodes.Count == 1)
                        {
                            node.Class = interNodes[0];
                            node.Conception = new Conception(node.Class);
                        }
                        else
                            throw new Exception("Unhandled punction '" + node.Value + "'");
                        break;
                    //   概念
                    case SliceType.English:
                        // English runs are classed under the shared "[概念]" node, and their
                        // Conception is left unchanged.
                        node.Class = KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode("[概念]");
                        break;

                }

            }
        }
        /// <summary>
        /// 根据词典生成概念网
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="wordEntries"></param>
        /// <param name="word"></param>
        /// <param name="pos"></param>
        /// <param name="includePhrase"></param>
        private void BuildWords(TELRARATree tree, Word[] wordEntries, string word, SemanticPosition pos, bool includePhrase)
        {
            // Adds one reading to pos for each dictionary entry, except entries whose type starts
            // with 'g', entries whose conception is "phrase", and phrase entries while
            // EnablePhrase is off.
            for (int i = 0; i < wordEntries.Length; i++)
            {
                Word wordEntry = wordEntries[i];

                // 只把有概念有关系的词组引用到本体网中去
                if (wordEntry.Type != null && wordEntry.Type[0] == 'g')
                    continue;

                //	 context-dependent 词组，不需要加上一个词组的概念，词组内部本身具有概念
                if (wordEntry.Conception == "phrase")
                    continue;

                SemanticNode node;
                try
                {
                    //  处理词组
                    if (wordEntry is WordEntry && ((WordEntry)wordEntry).PhraseNode != null)
                    {
                        if (!EnablePhrase)
                            continue;
                        node = (SemanticNode)((WordEntry)wordEntry).PhraseNode;
                        // The reading is the result of Copy, not the dictionary's stored node, so
                        // later edits to its children or position act on that result.
                        node = node.Copy();
                    }
                    else
                    {
                        // The last argument is true when the word has exactly one dictionary
                        // entry.
                        node = Dictionary.MakeSemanticNode
                            (KnowledgeSet, wordEntry, (wordEntries.Length == 1));

                        for (int j = 0; j < pos.SemanticNodes.Count; j++)
                        {
                            if (pos.SemanticNodes[j].Conception != null && node.Conception.Node != null
                                && pos.SemanticNodes[j].Conception.Node == node.Conception.Node)
                            {
                                // A second reading with the same conception node is only warned
                                // about; it is still added below.
                                this.Warn("Duplicated Conception Node of word '" + word + "'/" + node.Conception.Node.Value + "!");
                            }
                        }

                        // For a span wider than one cell, the value is emptied and the base node
                        // of every covered diagonal cell becomes a child, in left-to-right order.
                        if (pos.Column > pos.Row)
                        {
                            node.Value = "";
                            //	有些概念不一定按照字符串连接来创建概念
                            for (int j = pos.Row; j <= pos.Column; j++)
                            {
                                SemanticNode childNode = tree[j, j].SemanticNodes[0];
                                node.AddChildNode(childNode);
                            }
                        }
                    }

                    node.Position = (SemanticPosition)pos;
                    pos.SemanticNodes.Add(node);
                }
                catch (Exception ex)
                {
                    // Failures from node creation reach the caller through this rethrow; no
                    // reading is added for the entry that failed.
                    throw ex;
                }
            }
        }
    }
}
