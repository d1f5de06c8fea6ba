/*
 * Reads bracketed Chinese Treebank text one character at a time, builds a SemanticNode tree for
 * each complete bracket group, and stores each finished tree as a sentence through CoSentence.
 * Inport decodes a GB2312 file, takes an article id from the file name, subscribes the storing
 * handler once and passes the text to InportFromText. Proceed keeps the bracket depth, the node
 * being built and the label text across calls, and returns a tree only when the depth drops back
 * to zero. That tree is raised through SemanticNodeParsedEvent, whose handler writes the sentence,
 * its XML, its word segmentation and its source link.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Telvenex.Mind.DataAccess;
using Semantics.Base;
using System.Data;
using System.Threading;
using Pyramid;
using Telvenex.Mind;
using SemanticNode = Telvenex.Mind.SemanticNode;

namespace Semantics.Learn{
    class InporterChineseTreeBank{
        #region Event SemanticNodeParsedEvent
        /// <summary>
        /// Receives the root of one fully parsed tree, with bracket wrappers already removed.
        /// </summary>
        public delegate void SemanticNodeParsedEventHandler(SemanticNode node);

        public event SemanticNodeParsedEventHandler SemanticNodeParsedEvent;
        #endregion

        #region Parse Tree Bank

        /// <summary>
        /// Article id that goes into CTBSentenceSource; at -1 no source row is written. Inport sets
        /// it from the file name.
        /// </summary>
        int SourceArticleId=-1;

        #region Inport From Chinese TreeBank File

        /// <summary>
        /// Joins each word as Text/Type, separated by single spaces. Two words "A"/"NN" and
        /// "B"/"VV" give "A/NN B/VV". An empty list gives "".
        /// </summary>
        private string GetWordsSegmentation(List<Word> words)
        {
            string result = "";
            for (int i = 0; i < words.Count; ++i)
            {
                if (result.Length > 0)
                    result += " ";
                result+=words[i].Text+"/"+words[i].Type;
            }
            return result;
        }

        public void Inport(string filename)
        {
            // The whole file is read into memory at once and decoded as GB2312.
            FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
            byte[] bytes =  new byte[fs.Length];
            string name = Path.GetFileNameWithoutExtension(filename);
            int dotindex = name.LastIndexOf('_');
            // Takes the text after the last underscore, so "chtb_0123" gives 123. With no
            // underscore, LastIndexOf returns -1 and the whole name is used. Convert.ToInt32
            // throws on a suffix that is not numeric.
            string tempsourceid = name.Substring(dotindex + 1);
            SourceArticleId=Convert.ToInt32(tempsourceid);
            fs.Read(bytes, 0, (int)fs.Length);
            fs.Close();
            string content = Encoding.GetEncoding("gb2312").GetString(bytes);
            //maintaint the SourceArticleId
            this.SemanticNodeParsedEvent -= new SemanticNodeParsedEventHandler(InporterChineseTreeBank_SemanticNodeParsedEvent);
            // The handler is removed before it is added, so repeated Inport calls leave exactly
            // one subscription and each tree is stored once.
            this.SemanticNodeParsedEvent += new SemanticNodeParsedEventHandler(InporterChineseTreeBank_SemanticNodeParsedEvent);
            this.InportFromText(content);
        }

        void InporterChineseTreeBank_SemanticNodeParsedEvent(SemanticNode node)
        {
            try
            {
                XmlSemanticNode xmlnode = new XmlSemanticNode(node);
                int sentenceid = cosentence.InsertSentence(node.Value,7);
                List<Word> words=node.GetWords();
                string wordssegment = GetWordsSegmentation(words);
                this.cosentence.SaveSemanticTree(sentenceid, xmlnode.ToXml());
                // Single quotes are doubled because the segmentation is placed inside a quoted SQL
                // literal.
                cosentence.UpdateField("Sentence","WordsNumber="+words.Count+",WordsSegment='"+wordssegment.Replace("'", "''")+"'","SentenceId="+sentenceid);
                if(SourceArticleId!=-1)
                    cosentence.InsertRow(
                        "[ChineseTreebank].[CTBSentenceSource]",
                        "SentenceId, CTBArticleId",
                        sentenceid + "," + SourceArticleId);
                // Clears the parser state once a tree has been stored, so the next tree starts
                // fresh.
                this.phrase = "";
                this.currentNode = null;
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                //redundant sentence encountered
                if (e.Number == 2627)
                    return;
                throw;
            }
        }

        public void InportFromText(string text)
        {
            // The depth and the label text are reset so that a call starts outside any bracket.
            indent = 0;
            phrase = "";
            for (int i = 0; i < text.Length; ++i)
            {
                SemanticNode node = this.Proceed(text[i]);
                if (node != null)
                {
                    SemanticNodeParsedEvent(node);
                }
            }
        }

        int indent = 0;
        string phrase=null;

        SemanticNode currentNode = null;

        private SemanticNode Proceed(Char c)
        {
            switch (c)
            {
                case '\n':
                case '\r':
                // Line breaks and tabs are dropped. Spaces are kept, because the space separates a
                // leaf's tag from its word.
                case '\t': return null;
                default: break;
            }
            try
            {
                if (c == '(')
                {
                    // An opening bracket at depth 0 starts a new root. A deeper one attaches a
                    // child to the current node and descends into it.
                    if (indent == 0)
                    {
                        currentNode = new SemanticNode();
                        currentNode.Conception = new Conception();
                    }
                    else
                    {
                        SemanticNode child = new SemanticNode();
                        child.Conception = new Conception();
                        SemanticConnection connection = currentNode.AddChildNode(child);
                        currentNode = child;
                        Thread.Sleep(0);
                    }
                    indent++;
                }
                else if (c == ')')
                {
                    indent--;
                    Char[] splitor = new Char[]{' '};

                    // the outer brackets of a tree, "( (IP ...) )" or "((IP ...))", hold no label
                    if (this.currentNode.Conception.Value == null || this.currentNode.Conception.Value.Trim().Length == 0)
                    {
                        // The wrapper collected only whitespace or nothing, so its first child is
                        // returned as the real root. The depth is already 0 here.
                        return currentNode.Children[0].Child;
                    }
                    //Eliminate -,\r\n
                    this.currentNode.Conception.Value = 
                        this.currentNode.Conception.Value.Trim().Replace('-', '_');
                    currentNode.NodeConception = this.currentNode.Conception.Value;
                    if (this.currentNode.Parents.Count > 0)
                    {
                        // The connection to the parent carries the child's concept and label.
                        this.currentNode.Parents[0].Conception = this.currentNode.Conception;
                        this.currentNode.Parents[0].Attribute = this.currentNode.Conception.Value;
                    }
                    try
                    {
                        string[] items = this.currentNode.Conception.Value.Split(splitor);
                        // A leaf such as "NN word" splits into two parts. The tag stays as the
                        // concept and the word becomes the value.
                        if (items.Length == 2)
                        {
                            this.currentNode.Value = items[1];
                            this.currentNode.Conception.Value = items[0];
                            this.currentNode.NodeConception = this.currentNode.Conception.Value;
                            this.currentNode.Parents[0].Attribute = this.currentNode.Conception.Value;
                        }
                        else
                        {
                            this.currentNode.Value = null;
                            // Children are walked from last to first and each value is prepended,
                            // so the text reads in order. Children with the values "A" and "B"
                            // give "AB". Entries for empty categories, WHNP_1 and values starting
                            // with '*' are removed, and their text is not added.
                            for (int i = currentNode.Children.Count - 1; i >= 0; --i)
                            {
                                SemanticNode subnode = currentNode.Children[i].Child as SemanticNode;
                                if (subnode.Conception.Value == "_NONE_" || subnode.Conception.Value == "WHNP_1"
                                    || subnode.Value!=null&&subnode.Value[0]=='*')
                                {
                                    currentNode.Children.RemoveAt(i);
                                    continue;
                                }
                                this.currentNode.Value = subnode.Value + this.currentNode.Value;
                            }
                        }
                        this.phrase = "";
                        if (indent == 0)
                            return currentNode;
                        // Moves back up to the parent through the first parent connection.
                        currentNode = currentNode.Parents[0].Parent;
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                }
                else
                {
                    if (indent > 0)
                    {
                        // Text inside a bracket builds the current node's label, for example "NN
                        // word", until its closing bracket.
                        this.currentNode.Conception.Value += c;
                        phrase += c;
                    }

                }
                return null;
            }
            catch (Exception e)
            {
                // Any failure during parsing is rethrown with its message as
                // ParseTreebankException.
                throw new ParseTreebankException(e.Message, e);
            }
        }

        /// <summary>
        /// Passes the message to the base class. The wrapped exception is kept in this class's own
        /// InnerException field.
        /// </summary>
        public class ParseTreebankException : Exception
        {
            Exception InnerException;
            public ParseTreebankException(string message, Exception inner)
                : base(message)
            {
                InnerException = inner;
            }
        }
        /// <summary>
        /// This single data-access object receives every write made by the event handler.
        /// </summary>
        CoSentence cosentence = new CoSentence();
        #endregion
        #endregion
    }
}
