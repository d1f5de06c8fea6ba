/*
 * Splits a sentence into dictionary words and arranges the candidates in a triangular TELRARATree,
 * where cell [i,j] holds the readings of the text from character i through character j.
 * MakeDynamicArray puts one node per character on the diagonal of a DynamicMatrix. LookupWords
 * adds a node for each multi-character dictionary match and links it to the characters it covers
 * through Connection objects in Parents and Children. PKWords drops the shorter competing words,
 * SplitToMonotoneSubMatrix groups the characters into Seg ranges, and MakeTELRARATree converts
 * those ranges into tree positions. Segment does this for each ContinuousWords slice and lays the
 * slice trees end to end along the diagonal of one sentence tree. The public segmentation entry
 * points throw unless the dictionary reports IsLoaded.
 */
#define DEBUG
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using Telvenex.Mind.Dictionary; 
using Semantics;
using Semantics.WordSegment;
using Telvenex.Mind;
using Seg = Telvenex.Mind.WordSegment.Seg;
using Pyramid;
using Dictionary = Pyramid.WordSegment.Dictionary;

namespace Semantics.Base.WordSegment
{
    /// <summary>
    /// Holds the segmentation pipeline; the dictionary is captured once in the constructor and read
    /// by every lookup.
    /// </summary>
    internal class WordSegmentor : ProcessorBase
    {
        /// <summary>
        /// Exception type reserved for segmentation failures.
        /// </summary>
        public class SegementException : Exception
        {
            public SegementException(string message) : base(message)
            { }
        }
 
        /// <summary>
        /// Word dictionary used by LookupWords for per-character candidate lists.
        /// </summary>
        private IDictSeg Diactionary = null;

        /// <summary>
        /// Bundles a segmentation outcome: the candidate matrix, the resulting tree, a success flag
        /// and the caught exception.
        /// </summary>
        public class SegementResult
        {
            public DynamicMatrix Matrix = null;
            public TELRARATree Tree = null;
            public bool Success;
            public Exception exp;
        }

        public WordSegmentor()
        {
            // The knowledge-base dictionary must implement IDictSeg, or this cast throws
            // InvalidCastException.
            this.Diactionary = (IDictSeg)KnowledgeBase.Reference.Dictionary;
        }

        /// <summary>
        /// Two passes over the slices: the first only adds up the tree size, because TELRARATree is
        /// built with a fixed dimension; the second fills it in.
        /// </summary>
        public TELRARATree Segment(string sentence)
        {
            // Example: the slices "ABC" (continuous, tree dimension 2), "12" (digits) and "，"
            // (well-defined) give m = 4, so the second pass writes them at k = 0, 2 and 3.
            Slice[] slices = new Semantics.WordSegment.Obsolete().SplitWords(sentence);
            int m = 0;
            int j;
            for (j = 0; j < slices.Length; j++)
            {
                switch (slices[j].Type)
                {
                    case SliceType.ContinuousWords:
                        // Segments the slice in place so that slice.Tree already exists when the
                        // second pass copies it.
                        SegmentContinuousWords(slices[j]);
                        m += slices[j].Tree.Dimension;
                        break;
                    case SliceType.Digits:
                        // Digits and every other slice type take exactly one diagonal cell.
                        m++;
                        break;
                    default:
                        m++;
                        break;
                }
            }

            TELRARATree tree = new TELRARATree(m);
            int k = 0;
            for (j = 0; j < slices.Length; j++)
            {
                Telvenex.Mind.SemanticNode node;
                SemanticPosition pos;
                switch (slices[j].Type)
                {
                    case SliceType.ContinuousWords:
                        // Shifts the slice tree along the diagonal so its [0,0] lands on [k,k].
                        FillTree(tree,k, slices[j].Tree);
                        k += slices[j].Tree.Dimension;
                        break;
                    case SliceType.Digits:
                        node = new Telvenex.Mind.SemanticNode();
                        node.Conception = new Conception(slices[j].Value);
                        pos = tree[k, k];
                        pos.SemanticNodes.Add(node);
                        k++;
                        break;
                    case SliceType.WellDefined:
                        node = new Telvenex.Mind.SemanticNode();
                        node.Conception = new Conception(slices[j].Value);
                        pos = tree[k, k];
                        pos.SemanticNodes.Add(node);
                        k++;
                        break;
                    // Text with no meaning gets the conception "m" and keeps its raw text in
                    // Value.
                    case SliceType.WithOutMean:
                        node = new Telvenex.Mind.SemanticNode();
                        node.Conception = new Conception("m");
                        node.Value = slices[j].Value;
                        pos = tree[k, k];
                        pos.SemanticNodes.Add(node);
                        k++;
                        break;
                    default:
                        // Any slice type not listed above trips the debug assertion.
                        Debug.Assert(false);
                        break;
                }
            }
            return tree;
        }

        /// <summary>
        /// Copies every upper-triangle cell of srcTree into destTree, offset by row on both axes.
        /// With row = 2, src[0,1] goes to dest[2,3]. Nodes are appended to the destination cell,
        /// while its Value is overwritten.
        /// </summary>
        private void FillTree(TELRARATree destTree, int row, TELRARATree srcTree)
        {
            Debug.Assert(row + srcTree.Dimension <= destTree.Dimension);
            for (int i = 0; i < srcTree.Dimension; i++)
            {
                for (int j = i; j < srcTree.Dimension; j++)
                {
                    SemanticPosition srcPos = srcTree[i, j];
                    SemanticPosition destPos = destTree[i + row, j + row];
                    destPos.SemanticNodes.AddRange(srcPos.SemanticNodes);
                    destPos.Value = srcPos.Value;
                }
            }
        }

        /// <summary>
        /// Enumerating the matrix yields DictionaryEntry pairs whose values are Nodes; each Node is
        /// placed by its own Row and Column, offset by row, and then converted into semantic nodes.
        /// </summary>
        private void FillTree(TELRARATree tree, int row, DynamicMatrix array)
        {
            foreach (DictionaryEntry de in array)
            {
                Node node = (Node)de.Value;
                SemanticPosition pos = tree[row + node.Row, row + node.Column];
                MakeSemanticNode(node, pos);
            }
        }

        /// <summary>
        /// 将字或词按相交关系置入二维数组中
        /// </summary>
        public DynamicMatrix SegmentToDynamicArray(string words)
        {
            // Unlike SegmentContinuousWords, this path runs no PKWords step, so competing words of
            // different lengths all stay in the matrix.
            if (!this.Diactionary.IsLoaded)
                throw new Exception("字典未加载");
            DynamicMatrix array = MakeDynamicArray(words);
            LookupWords(words, array, words.Length);

            RemoveCharacterWithoutAmbiguity(array);
            MakeWordsNet(array, words.Length);
            return array;
        }

        public TELRARATree SegmentContinuousWords(string words)
        {
            // The default overload keeps phrase entries in the lookup.
            return SegmentContinuousWords(words, true);
        }

        /// <summary>
        /// Fills slice.Matrix and slice.Tree in place and returns nothing. Segment relies on
        /// slice.Tree being set here.
        /// </summary>
        public void SegmentContinuousWords(Slice slice)
        {
            Debug.Assert(slice.Type == SliceType.ContinuousWords);
            if (!this.Diactionary.IsLoaded)
                throw new Exception("字典未加载");
            slice.Matrix = MakeDynamicArray(slice.Value);
            LookupWords(slice.Value, slice.Matrix, slice.Value.Length, true);
            PKWords(slice.Matrix);
            Seg[] segs = SplitToMonotoneSubMatrix(slice.Matrix);
            slice.Tree = MakeTELRARATree(slice.Matrix, segs);
        }

        /// <summary>
        /// Pipeline order matters: lookup creates the Parent links, PKWords prunes them, and the
        /// split reads the pruned links to decide which ranges are ambiguous.
        /// </summary>
        public TELRARATree SegmentContinuousWords(string words, bool includePhrase)
        {
            if (!this.Diactionary.IsLoaded)
                throw new Exception("字典未加载");
            DynamicMatrix array = MakeDynamicArray(words);

            LookupWords(words, array, words.Length, includePhrase);
            PKWords(array);
            Seg[] segs = SplitToMonotoneSubMatrix(array);
            TELRARATree tree = MakeTELRARATree(array, segs);
            return tree;
        }

        /// <summary>
        /// For each character that no multi-character word covers and that has a surname reading,
        /// adds a person-name entry spanning that character plus the next one, and another spanning
        /// the next two, as far as the matrix end allows. With dimension 5 and a surname at i = 0,
        /// cells [0,1] and [0,2] gain the entry. The new cells get no Connection links, so
        /// Parents-based passes do not see them.
        /// </summary>
        private void GuessChineseName(DynamicMatrix matrix)
        {
            for (int i = 0; i < matrix.Dimension; i++)
            {
                Node node = matrix[i, i];
                if (node.Parents.Count > 0)
                    continue;
                for (int j = 0; j < node.WordEntries.Length; j++)
                {
                    if (node.WordEntries[j].Conception == "姓氏")
                    {
                        string word = node.Word;
                        for (int k = 1; k <= 2 && i + k < matrix.Dimension; k++)
                        {
                            word += matrix[i + k, i + k].Word;
                            Node node2 = matrix[i, i + k];
                            ArrayList wordEntryList = new ArrayList();

                            // If the span has no node yet, one is created. Otherwise the
                            // person-name entry is appended to the entries already there.
                            if (node2 == null)
                            {
                                node2 = new Node();
                                node2.Row = i;
                                node2.Column = i + k;
                                node2.Word = word;
                                matrix[i, i + k] = node2;
                            }
                            else
                                wordEntryList.AddRange(node2.WordEntries);

                            Word wordEntry = new WordEntry(word, null);
                            wordEntry.Conception = "人名";

                            wordEntryList.Add(wordEntry);
                            node2.WordEntries = (Word[])wordEntryList.ToArray(typeof(Word));

                        }
                        // Stops after the first surname entry, so a character with several surname
                        // entries adds the name readings only once.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Walks the diagonal and emits Seg ranges. A character with no parent becomes its own
        /// range. A run of characters that share a single parent word becomes one range for that
        /// word. A character with two or more parents starts an ambiguous range from
        /// FindAmbiguousScope. Example: for "ABCD" with only "AB" matched, i = 0 and 1 share parent
        /// AB, and i = 2 has no parent, so the result is Seg(0,1), Seg(2,2) and Seg(3,3).
        /// </summary>
        private Seg[] SplitToMonotoneSubMatrix(DynamicMatrix matrix)
        {
            int begin = 0;
            ArrayList scopes = new ArrayList();
            Node lastNode = null;
            for (int i = 0; i < matrix.Dimension; i++)
            {
                Node node = matrix[i, i];
                if (node.Parents.Count == 0)
                {
                    // A pending word run ends at a parentless character, so the word's range is
                    // flushed before the single character.
                    if (lastNode != null)
                    {
                        System.Diagnostics.Debug.Assert(lastNode.Row == begin && lastNode.Column == i - 1);
                        scopes.Add(new Seg(lastNode.Row, lastNode.Column,false));
                        lastNode = null;
                    }
                    scopes.Add(new Seg(i, i,false));
                    begin = i + 1;
                }
                else if (node.Parents.Count == 1)
                {
                    Node parent = ((Connection)node.Parents[0]).Parent;
                    if (lastNode == null)
                    {
                        lastNode = parent;
                        begin = i;
                    }
                    else
                    {
                        // A different parent means the previous word ended at i - 1, so its range
                        // is flushed and a new run starts at i.
                        if (lastNode != parent)
                        {
                            System.Diagnostics.Debug.Assert(lastNode.Row == begin && lastNode.Column == i - 1);
                            scopes.Add(new Seg( lastNode.Row, lastNode.Column,false));
                            begin = i;
                            lastNode = parent;
                        }

                    }
                }
                else if (node.Parents.Count >= 2)
                {
                    Seg scope = FindAmbiguousScope(matrix, node);

                    // Characters between the last emitted range and the start of the ambiguous
                    // region are emitted as one plain range.
                    if (scope.Begin > begin)
                    {
                        scopes.Add(new Seg(begin, scope.Begin - 1,false));
                    }

                    scopes.Add(scope);
                    // Skips the whole ambiguous region; the loop increment then moves to the first
                    // character after it.
                    i = scope.End;
                    begin = scope.End + 1;
                    lastNode = null;
                }
            }

            // Flushes a word run that reaches the end of the sentence. A trailing parentless
            // character was already emitted inside the loop.
            if (begin < matrix.Dimension && lastNode != null)
            {
                scopes.Add(new Seg( begin, matrix.Dimension - 1,false));
            }

            return (Seg[])scopes.ToArray(typeof(Seg));
        }


        /// <summary>
        /// Starts with the span from the first parent's Row to the last parent's Column. It then
        /// widens the span while any character inside has several parents and its last parent ends
        /// further right, rescanning after that character each time. Example: if char 2 has parents
        /// [1,2] and [2,3], the span starts as 1..3; if char 3 also has parents [2,3] and [3,5], it
        /// grows to 1..5.
        /// </summary>
        private Seg FindAmbiguousScope(DynamicMatrix matix, Node firstAmbiguousChar)
        {
            int firstRow = ((Connection)firstAmbiguousChar.Parents[0]).Parent.Row;
            int lastColumn = ((Connection)firstAmbiguousChar.Parents[firstAmbiguousChar.Parents.Count - 1]).Parent.Column;

            int begin = firstAmbiguousChar.Row + 1;
            bool again = true;
            while (again)
            {
                again = false;
                for (int i = begin; i <= lastColumn; i++)
                {
                    Node node = matix[i, i];
                    if (node.Parents.Count > 1)
                    {
                        int last1 = ((Connection)node.Parents[node.Parents.Count - 1]).Parent.Column;
                        if (last1 > lastColumn)
                        {
                            again = true;
                            lastColumn = last1;
                            begin = node.Row + 1;
                            break;
                        }
                    }
                }
            }
            // Seg is a struct here, since its fields are assigned without construction.
            Seg scope;
            scope.Begin = firstRow;
            scope.End = lastColumn;
            scope.IsAmbiguity = true;
            // Clears the single-character entries of the interior characters that are shared by
            // several words, so only the competing words supply readings there. The two end
            // characters keep their entries.
            for (int i = scope.Begin + 1; i < scope.End; i++)
            {
                Node node = matix[i, i];
                if (node.Parents.Count > 1)
                    node.WordEntries = new Pyramid.Word[] { };
            }

            return scope;
        }

        /// <summary>
        /// Returns the matrix after lookup and pruning, without building a tree, for inspection.
        /// </summary>
        public DynamicMatrix TestSegment(string words)
        {
            if (!this.Diactionary.IsLoaded)
                throw new Exception("字典未加载");
            DynamicMatrix array = MakeDynamicArray(words);
            LookupWords(words, array, words.Length,true);
            PKWords(array);
            return array;
        }

        /// <summary>
        /// At each character covered by several words, finds the longest covering word and removes
        /// every shorter one. Example: a character covered by "AB" (2) and "BCD" (3) loses "AB".
        /// Words of equal length all survive, so a character can still have two parents and then
        /// counts as ambiguous in SplitToMonotoneSubMatrix.
        /// </summary>
        private void PKWords(DynamicMatrix matrix)
        {
            for (int i = 0; i < matrix.Dimension; i++)
            {
                Node node = matrix[i, i];
                if (node.Parents.Count > 1)
                {
                    int maxWordLength = 0;
                    for (int j = 0; j < node.Parents.Count;j++ )
                    {
                        Connection conn = (Connection)node.Parents[j];
                        if (conn.Parent.Word.Length > maxWordLength)
                            maxWordLength = conn.Parent.Word.Length;
                    }

                    for (int j = node.Parents.Count-1; j >= 0; j--)
                    {
                        Connection conn = (Connection)node.Parents[j];
                        if (conn.Parent.Word.Length < maxWordLength)
                        {
                            matrix.RemoveNode(conn.Parent);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recurses up the parent links and returns nested lists that mirror the chain of covering
        /// words. A node with no parents yields an empty list.
        /// </summary>
        private ArrayList GetFinalParentWords(Node node)
        {
            ArrayList finalParents = new ArrayList();
            for (int i = 0; i < node.Parents.Count; i++)
            {
                ArrayList parent=GetFinalParentWords(((Connection)node.Parents[i]).Parent);
                finalParents.Add(parent);
            }
            return finalParents;
        }

        /// <summary>
        /// An ambiguous Seg keeps one tree position per character, with every non-null matrix cell
        /// inside it. Any other Seg collapses to one diagonal position holding the node that spans
        /// it. Example: Seg(0,1), ambiguous Seg(2,4) and Seg(5,5) give dimension 1 + 3 + 1 = 5.
        /// </summary>
        private TELRARATree MakeTELRARATree(DynamicMatrix matrix, Seg[] segs)
        {
            int dimension = 0;
            for (int i = 0; i < segs.Length; i++)
            {
                if (segs[i].IsAmbiguity)
                    dimension += segs[i].End - segs[i].Begin + 1;
                else
                    dimension++;
            }
            TELRARATree tree = new TELRARATree(dimension);
            dimension = 0;
            for (int i = 0; i < segs.Length; i++)
            {
                if (segs[i].IsAmbiguity)
                {
                    for (int j = segs[i].Begin; j <= segs[i].End; j++)
                    {
                        for (int k = j; k <= segs[i].End; k++)
                        {
                            if (matrix[j, k] != null)
                            {
                                // Maps matrix cell [j,k] to the tree by shifting both indices by
                                // the same amount, so relative spans are kept.
                                int m = dimension + j - segs[i].Begin;
                                int n = dimension + k - segs[i].Begin;
                                SemanticPosition pos = tree[m, n];
                                MakeSemanticNode(matrix[j, k], pos);
                            }

                        }
                    }
                    dimension += segs[i].End - segs[i].Begin + 1;
                }
                else
                {
                    MakeSemanticNode(matrix[segs[i].Begin, segs[i].End], tree[dimension, dimension]);
                    dimension++;
                }

            }
            return tree;
        }

        /// <summary>
        /// Works on the sub-matrices from array.Split. If a sub-matrix's first character is not
        /// defeated, every position is kept and defeated nodes are skipped. Otherwise the
        /// sub-matrix becomes one position built from the cell that spans all of it.
        /// </summary>
        public TELRARATree MakeTELRARATree(DynamicMatrix array, string sentence)
        {
            DynamicMatrix[] matrices=array.Split();
            int dimension = 0;
            for (int i = 0; i < matrices.Length;i++)
            {
                if (matrices[i][0,0].DefeatBy == null)
                    dimension+=matrices[i].Dimension;
                else
                    dimension++;
            }

            TELRARATree tree = new TELRARATree(dimension);
            dimension = 0;
            for (int i = 0; i < matrices.Length; i++)
            {
                if (matrices[i][0, 0].DefeatBy == null)
                {
                    for (int r = 0; r < matrices[i].Dimension; r++)
                    {
                        for (int c = r; c < matrices[i].Dimension; c++)
                        {
                            object o = matrices[i][r, c];
                            if (o != null)
                            {
                                // dimension already counts the current row r, so adding the span
                                // length c - r puts the cell at the tree column for character c.
                                int col = dimension + c - r;
                                if (((Node)o).DefeatBy == null)
                                {
                                    MakeSemanticNode((Node)o, tree[dimension, col]);
                                }
                            }
                        }
                        dimension++;
                    }
                }
                else
                {
                    MakeSemanticNode(matrices[i][0, matrices[i].Dimension - 1], tree[dimension, dimension]);
                    dimension++;
                }

            }
            return tree;
        }

        /// <summary>
        /// Refuses defeated nodes, copies the node's Value to the position, and turns each word
        /// entry into a semantic node linked back to the position.
        /// </summary>
        private void MakeSemanticNode(Node node, SemanticPosition pos)
        {
            try
            {
                if (node.DefeatBy != null)
                    throw new Exception("Unexpected");
                pos.Value = node.Value;
                if (node.WordEntries != null)
                {
                    for (int i = 0; i < node.WordEntries.Length; i++)
                    {
                        if (node.WordEntries[i].Type != null && node.WordEntries[i].Type[0] == 'g')//过滤掉表示语态的词汇
                        {
                        }
                        else if (node.WordEntries[i].Type == "phrase")
                        {
                            Telvenex.Mind.SemanticNode semanticNode = null;
                            pos.SemanticNodes.Add(semanticNode);
                            semanticNode.Position = pos;

                        }
                        else
                        {
                            // Builds the semantic node from the shared knowledge set and the
                            // dictionary entry.
                            Telvenex.Mind.SemanticNode semanticNode = Dictionary.MakeSemanticNode(KnowledgeBase.Reference.KnowledgeSet, node.WordEntries[i], false);
                            pos.SemanticNodes.Add(semanticNode);
                            semanticNode.Position = pos;
                        }
                    }

                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Climbs the rule table by right-hand side. Each first matching rule's Left becomes the
        /// Parent conception of the current one, building a chain until no rule is found.
        /// </summary>
        private void MakeConceptionTransition(Conception c)
        {
            Conception con = c;
            while (true)
            {
                Semantics.Rule.RightToLeft r = Pyramid.Reference.RuleManager.FindRuleByRight(con.Value);
                if (r == null)
                    return;
                if (r.Rules.Count > 0)
                {
                    Semantics.Rule.SemanticRule rule = (Semantics.Rule.SemanticRule)r.Rules[0];
                    con.Parent = new Conception(rule.Left);
                    con = con.Parent;
                }
            }
        }

        /// <summary>
        /// Creates one diagonal node per character. LookupWords depends on every diagonal cell
        /// existing, because it reads and links them directly. An empty sentence gives a
        /// dimension-0 matrix.
        /// </summary>
        private DynamicMatrix MakeDynamicArray(string sentence)
        {
            DynamicMatrix array = new DynamicMatrix(sentence.Length);
            for (int i = 0; i < sentence.Length; i++)
            {
                Node node = new Node();
                node.Column = i;
                node.Row = i;
                node.Word = sentence.Substring(i, 1);
                array[i, i] = node;
            }
            return array;
        }

       

        /// <summary>
        /// This overload always includes phrases.
        /// </summary>
        private void LookupWords(string words, DynamicMatrix array, int size)
        {
            LookupWords(words, array, size, true);
        }
        
        /// <summary>
        /// 字典匹配算法
        /// </summary>
        private void LookupWords(string words, DynamicMatrix array, int size, bool includePhrase)
        {
                for (int i = 0; i < words.Length; i++)
                {
                    char character = words[i];
                    if (IsInterpunction(character))
                        continue;
                    CharWords charWords = Diactionary.GetCharWords(character);
                    if (charWords == null)
                        continue;
                    for (int j = 1; j <= charWords.MaxWordLength; j++)
                    {
                        if (i + j > words.Length)
                            break;
                        string word = words.Substring(i, j);
                        Pyramid.Word[] entries = charWords.GetWords(word, includePhrase);
                        if (entries != null && entries.Length > 0)
                        {
                            int col = i + j - 1;
                            Node node = null;
                            // A single-character match only attaches its entries to the existing
                            // diagonal node and creates no links.
                            if (col == i)
                            {
                                node = array[i, col];
                                node.WordEntries = entries;
                            }
                            else
                            {
                                node = new Node();
                                node.Row = i;
                                node.Column = col;
                                node.Word = word;
                                node.WordEntries = entries;
                                array[i, node.Column] = node;
                            }
                            // Each covered character gets a two-way Connection to the word, in
                            // increasing start order, which later passes read through Parents.
                            if (j >= 2)
                            {
                                for (int l = i; l < i + j; l++)
                                {
                                    Connection conn = new Connection();
                                    Node childNode = array[l, l];
                                    conn.Child = childNode;
                                    conn.Parent = node;
                                    childNode.Parents.Add(conn);
                                    node.Children.Add(conn);
                                }
                            }
                        }
                    }
                }
        }

        /// <summary>
        /// Only these full-width marks count as punctuation; ASCII punctuation is looked up like
        /// any other character.
        /// </summary>
        private bool IsInterpunction(char c)
        {
            char[] interpunctions = { '？', '，', '。', '、', '！' };
            for (int i = 0; i < interpunctions.Length; i++)
            {
                if (c == interpunctions[i])
                    return true;
            }
            return false;
        }

        private void RemoveCharacterWithoutAmbiguity(DynamicMatrix array)
        {
            for (int i = 0; i < array.Dimension; i++)
            {
                Node node = array[i, i];
                for (int j = i - 1; j >= 0; j--)
                {
                    Node pre = array[j, i];
                    if (pre==null)
                        continue;
                    ArrayList wordEntries = new ArrayList();
                }
            }
        }

        /// <summary>
        /// Marks the characters of a multi-character word as defeated by that word when none of
        /// them is shared with another word.
        /// </summary>
        private void Test(DynamicMatrix array)
        {
            IEnumerator e = array.Nodes.GetEnumerator();
            while (e.MoveNext())
            {
                Node node = (Node)((DictionaryEntry)e.Current).Value;
                if (node.Word.Length >= 2)
                {
                    bool ambuigouity = false;
                    for (int i = 0; i < node.Children.Count; i++)
                    {
                        if (((Connection)node.Children[i]).Child.Parents.Count>1)
                        {
                            ambuigouity = true;
                            break;
                        }
                    }
                    if (!ambuigouity)
                    {
                        for (int i = node.Children.Count - 1; i >= 0; i--)
                        {
                            Node child = ((Connection)node.Children[i]).Child;
                            child.DefeatBy = node;
                        }
                    }
                }
                if (node.Word.Length > 4)
                {

                }
            }
        }

        private void FindWordInScope(ArrayList words, int begin, int end)
        {
            for (int i = begin; i <= end; i++)
            {

            }
        }

        private void MakeWordsNet(DynamicMatrix array, int size)
        {
        }


    }

}
