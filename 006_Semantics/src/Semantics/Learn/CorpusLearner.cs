/*
 * Learns from a parsed corpus tree by walking it bottom-up. Leaves get an ontology class chosen by
 * the type of their first character, then an ontology mapping. Inner nodes are mapped after all
 * their children and get a stored pattern. As side effects, new words and patterns are written to
 * the dictionary and pattern storage.
 */
using System;
using System.Collections.Generic;
using Semantics.Base;
using KnowledgeBase.Corpus;
using Pyramid;
using Telvenex.Mind;

namespace Semantics.Learn
{
    /// <summary>
    /// 从标准的语料中学习形成新的知识或调整已有知识
    /// </summary>
    class CorpusLearner
    {
        protected KnowledgeBase.KnowledgeSet KnowledgeSet;

        public CorpusLearner(KnowledgeBase.KnowledgeSet knowledgeset)
        {
            this.KnowledgeSet = knowledgeset;
        }

        private Telvenex.Mind.DataAccess.CoSentence cosentence = new Telvenex.Mind.DataAccess.CoSentence();

        // 它只负责结构学习，单词信息无论是有还是没有都可以，而且可能是不正确的    泛化优于准确
        public void LearnInstance(Telvenex.Mind.SemanticNode node)
        {
            this.LearnInstance(node, null);
        }

        // 这是一个递归的学习过程，首先学习最底层的（单词），然后是短语（较少作为学习样本），最后是句子
        private void LearnInstance(Telvenex.Mind.SemanticNode instance, Telvenex.Mind.SemanticNode parentnode)
        {
            // A leaf is classed by its first character only, so an empty Value throws
            // IndexOutOfRangeException.
            if (instance.Children.Count == 0)
            {
                SliceType type = Semantics.Base.Utility.GetCharType(instance.Value[0]);
                switch (type)
                {
                    case SliceType.ENGLISH:
                    case SliceType.CHINESE:
                        instance.Class = this.ResolveOrCreateWord(instance);
                        break;
                    case SliceType.WYSIWYG:
                        // Punctuation must match exactly one node in the [标点] category; zero or
                        // several matches stop learning with an exception.
                        List<Node> list = this.KnowledgeSet.Ontology.ResolveNodeInCategory(instance.Value, "[标点]");
                        if (list.Count != 1)
                            throw new Exception("标点'" + instance.Value + "'没有有效的本体节点!");
                        instance.Class = list[0];
                        break;
                    case SliceType.DIGIT:
                        instance.Class = this.KnowledgeSet.Ontology.ResolveNode("[数字]");
                        break;
                    default:
                        // Any other character type is rejected outright.
                        throw new ArgumentOutOfRangeException();
                }

                // The mapping result is used only as a fallback, e.g. when the word entry has no
                // node yet and Class is still null.
                Node resNode = new CorpusTransform(this.KnowledgeSet).MapOntology(instance);
                if (instance.Class == null)
                    instance.Class = resNode;
            }
            else
            {
                // Children are learned first so their classes and patterns exist before this node
                // is mapped and its pattern is analysed.
                for (int i = 0; i < instance.Children.Count; i++)
                    this.LearnInstance(instance.Children[i].Child, instance);

                new CorpusTransform(this.KnowledgeSet).MapOntologyOfSingleSemanticNode(instance);
                instance.Pattern = this.ResolveOrCreatePattern(instance);
            }
        }

        /// <summary>
        /// Looks the analysed pattern up by conception and conception sequence. If none exists, it
        /// is marked "Treebank", inserted into storage to get its id, and enrolled in memory.
        /// Otherwise the stored pattern is returned and the freshly analysed one, with its
        /// ConceptionNode, is dropped.
        /// </summary>
        private Telvenex.Mind.SemanticPattern ResolveOrCreatePattern(Telvenex.Mind.SemanticNode semanticnode)
        {
            Telvenex.Mind.SemanticPattern pattern0 = this.KnowledgeSet.PatternSet.AnalyzePattern(semanticnode);
            // the phrase's conception was mapped to its ontology node before
            pattern0.ConceptionNode = semanticnode.Conception.Node;
            Telvenex.Mind.SemanticPattern pattern1 = this.KnowledgeSet.PatternSet.GetPattern(pattern0.Conception, pattern0.ConceptionSequence);

            if (pattern1 == null)
            {
                pattern0.PatternLevel = "Treebank";
                pattern0.PatternId = this.KnowledgeSet.PatternSet.coSemanticPattern.InsertPattern(pattern0);
                this.KnowledgeSet.PatternSet.EnrollPattern(pattern0);
                return pattern0;
            }
            else
                return pattern1;
        }

        private Pyramid.Node ResolveOrCreateWord(Telvenex.Mind.SemanticNode wordnode)
        {
            // Entries are keyed by word text plus conception value; a missing entry is inserted at
            // once, without a node.
            Pyramid.WordEntry entry = (Pyramid.WordEntry)this.KnowledgeSet.Dictionary.GetWord(wordnode.Value, wordnode.Conception.Value);

            if (entry == null)
            {
                entry = new Pyramid.WordEntry();
                entry.Text = wordnode.Value;
                entry.Conception = wordnode.Conception.Value;
                this.KnowledgeSet.Dictionary.InsertWord(entry);
            }

            // A new or stored entry can lack a node; resolution is retried on each encounter and
            // the row is updated only once a node is found.
            if (entry.Node == null)
            {
                entry.Node = new CorpusTransform(this.KnowledgeSet).ResolveWordNode(wordnode.Value, wordnode.Conception.Value);
                // Arguments are table, SET clause and WHERE clause; text and conception are
                // quote-escaped before being placed in the WHERE clause.
                if (entry.Node != null)
                    this.KnowledgeSet.PatternSet.coSemanticPattern.UpdateField("[ChineseTreebank].[Words]", "NodeId=" + entry.Node.Id, "Word='" + EscapeSql(entry.Text) + "' AND Conception='" + EscapeSql(entry.Conception) + "'");
            }
            return entry.Node;
        }

        /// <summary>
        /// Doubles every single quote for a SQL string literal, e.g. a'b becomes a''b; null is
        /// returned as null.
        /// </summary>
        private static string EscapeSql(string text)
        {
            return text == null ? null : text.Replace("'", "''");
        }

    }
}
