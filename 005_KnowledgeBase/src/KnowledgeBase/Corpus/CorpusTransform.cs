/*
 * Normalizes Chinese treebank parse trees and links treebank words and labels to ontology nodes.
 * Transform reshapes a tree with WashNode, relabels it with Simplify from the PatternRoleDetail
 * table, and then sets positions starting from 0. MapOntology works separately: it walks a tree
 * bottom-up and attaches to each label the ontology node found through the CTB POS map.
 * ResolveWordNode and ResolveWords give treebank words an ontology node, and NR words are sent
 * through place, organization and person categories. The KnowledgeSet from the constructor and two
 * lazily built hashtables filled by the same CTB call are shared by all of these.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using Telvenex.Mind;
using Telvenex.Mind.DataAccess;
using Telvenex.Mind.Pattern;

namespace KnowledgeBase.Corpus
{
    /// <summary>
    /// 语料树库规范化器。
    /// 为语料树库中的每个词语结点赋予一个本体从属对象，
    /// 以便在后续的操作中，通过 .Node 直接获得其本体从属结点。
    /// </summary>
    public class CorpusTransform : Pyramid.Graph, ICorpus
    {
        /// <summary>
        /// Every ontology, CTB map and pattern-set lookup in this class goes through the knowledge
        /// set stored here.
        /// </summary>
        public CorpusTransform(KnowledgeSet knowledgeset)
        {
            KnowledgeSet = knowledgeset;
        }

        /// <summary>
        /// 对语料树库语义结点进行规范化。
        /// </summary>
        /// <param name="original">原结点。</param>
        /// <returns>返回规范化后的结点。</returns>
        public SemanticNode Transform(SemanticNode original)
        {
            // WashNode may return a different node than it was given: a root with one child is
            // replaced by that child. The result is therefore reassigned before Simplify runs on
            // it.
            original = WashNode(original);
            Simplify(original);
            // Positions are set only after washing and simplifying, so they are computed on the
            // final shape of the tree.
            original.SetAbsolutePos(0);
            return original;
        }

        /// <summary>
        /// 语料库的标记词库。
        /// </summary>
        private Hashtable _ontomap;

        /// <summary>
        /// 语料库的标记名与本体结点的映射表。
        /// </summary>
        private Hashtable OntoMap
        {
            get
            {
                // Built on first access by the same CTB call that fills POSConceptionHashtable,
                // but cached in its own field.
                if (_ontomap == null)
                    _ontomap = new CTB(KnowledgeSet).GetPOSConceptionHashtable();
                return _ontomap;
            }
        }

        /// <summary>
        /// 为语料树库中从属给与本体的词语结点赋予相应的本体结点。
        /// </summary>
        /// <param name="word">词语结点。</param>
        /// <param name="poslabel">词性标签。</param>
        /// <returns></returns>
        public Pyramid.Node ResolveWordNode(string word, string poslabel)
        {
            Pyramid.Node node = null;
            // A label that starts with '[' is a bracketed ontology feature and is resolved
            // directly by name. An empty poslabel fails here with an index exception.
            if (poslabel[0] == '[')
            {//从属于本体的PosNode处理
                // 用户输入的POS标签总是去除括号的，但从属特征[...]中的括号必须加上
                node = KnowledgeSet.Ontology.ResolveNode(poslabel);
            }
            else //非本体POS的节点
            {
                // On this branch the result can be null directly, because ResolveEntityWord
                // returns null when nothing matches.
                if (poslabel == "NR") //人名
                    return ResolveEntityWord(word);
                //预制的pos tag 与本体结点的映射转换 
                node = ResolvePOSNode(poslabel);
            }

            // Any other label without an ontology node stops the whole resolution with an
            // exception instead of returning null.
            if (node == null)
                throw new Exception(poslabel + " has no Node in Ontology");

            //对于叶结点只要word值相同即可
            if (node.Children.Count == 0)
            {
                // A leaf ontology node matches only when its value equals the word. Otherwise the
                // search widens to the category under the node's parent.
                if (node.Value == word)
                    return node;
            }

            //查到待处理词语所属的上层节点的子节点，用于限定搜索范围
            Pyramid.Node searchrange = node.Parent;
            //在限定范围内查找本体结点
            List<Pyramid.Node> nodes = KnowledgeSet.Ontology.ResolveNodeInCategory(word, searchrange);
            // When several ontology nodes match, the first one returned is taken; a word that the
            // ontology does not hold yet becomes a kind of its tag's node.
            if (nodes.Count > 0)
                return nodes[0];
            else
                return KnowledgeSet.ResolveOrInsertNode(word, node.Value);
        }

        /// <summary>
        /// 预制的pos tag 与本体结点的映射转换 
        /// </summary>
        private Pyramid.Node ResolvePOSNode(string pos)
        {
            // Filled on the first POS lookup and reused by every later call.
            if (POSConceptionHashtable == null)
                POSConceptionHashtable = new CTB(KnowledgeSet).GetPOSConceptionHashtable();
            // A tag missing from the map yields null, which ResolveWordNode turns into an
            // exception.
            return (Pyramid.Node)POSConceptionHashtable[pos];
        }

        /// <summary>
        /// Tries categories in a fixed order and stops at the first that yields matches. The order
        /// is: the word under [空间], the word without a trailing 市 under [空间], the word under 组织机构,
        /// and the word under [人]. If none of these match and PersonNameRecognizer accepts the word
        /// as a Chinese name, the generic [人名] node is returned. Example: a word ending in 市 that
        /// the ontology holds only without that character is found on the second try.
        /// </summary>
        private Pyramid.Node ResolveEntityWord(string word)
        {
            List<Pyramid.Node> nodes = KnowledgeSet.Ontology.ResolveNodeInCategory(word, "[空间]");
            // The last character is read only after the first search fails; an empty word would
            // throw here.
            if (nodes.Count == 0 && word[word.Length - 1] == '市')
                nodes = KnowledgeSet.Ontology.ResolveNodeInCategory(word.Substring(0, word.Length - 1), "[空间]");
            if (nodes.Count == 0)
                nodes = KnowledgeSet.Ontology.ResolveNodeInCategory(word, "组织机构");
            if (nodes.Count == 0)
                nodes = KnowledgeSet.Ontology.ResolveNodeInCategory(word, "[人]");
            if (nodes.Count == 0)
            {
                if (PersonNameRecognizer.IsChineseName(word))
                    return KnowledgeSet.Ontology.ResolveNode("[人名]");
            }

            if (nodes.Count > 0)
                return nodes[0];

            // Null means that no category matched and the name test also failed.
            return null;
        }

        /// <summary>
        /// 规范化语料库中未用本体词语。
        /// </summary>
        public void ResolveWords()
        {
            try
            {
                // 将树库词表装入ontology词典，为启用本体词义的PoS赋上本体DIC节点
                Pyramid.Graph cilin = Reference.OntologyPool.GetOntology("Cilin");

                DataSet dswords = new DataSet();
                CoBase coWords = new CoBase();
                // Only rows with no NodeId and the NR tag are loaded, so every row takes the NR
                // path of ResolveWordNode.
                coWords.FillDataSetWithCondition("[ChineseTreebank].[Words]", "(NodeId IS NULL) AND (Conception='NR')", dswords);
                int n = 0;
                List<Pyramid.Word> words = new List<Pyramid.Word>();
                for (int i = 0; i < dswords.Tables[0].Rows.Count; ++i)
                {
                    DataRow item = dswords.Tables[0].Rows[i];

                    // Trailing whitespace is trimmed from both columns before the lookup and
                    // before the update condition is built.
                    Pyramid.Word word = new Pyramid.WordEntry(((string)item["Word"]).TrimEnd(), null);
                    word.Conception = ((string)item["Conception"]).TrimEnd();
                    Pyramid.Node n1 = ResolveWordNode(word.Text, word.Conception);
                    // A word that cannot be resolved keeps a null NodeId and is selected again on
                    // a later run.
                    if (n1 != null)
                    {
                        // The condition matches rows by word and tag text, with single quotes
                        // doubled. Every row with the same pair therefore receives the same
                        // NodeId.
                        bool s = coWords.UpdateField("[ChineseTreebank].[Words]", "NodeId=" + n1.Id,
                            "Word='" + word.Text.Replace("'", "''") + "' AND Conception='" + word.Conception.Replace("'", "''") + "'");
                        word.Node = n1;
                        ++n;
                    }
                }
            }
            catch (Exception exp)
            {
                // Any exception, including the throw in ResolveWordNode, ends the loop and is
                // shown in a message box. Updates already made before the failure are not undone
                // here.
                System.Windows.Forms.MessageBox.Show(exp.ToString());
            }
        }

        /// <summary>
        /// 在数据访问层中为语义结点实施本体映射。
        /// </summary>
        public Pyramid.Node MapOntology(SemanticNode semanticnode)
        {
            //递归处理所有子结点
            foreach (SemanticConnection sc in semanticnode.Children)
                MapOntology(sc.Child);
            // Works post-order: all children are mapped first, then this node. Only this node's
            // own ontology node is returned; the results for the children are discarded.
            return MapOntologyOfSingleSemanticNode(semanticnode);
        }

        /// <summary>
        /// 为单个语义结点作本体映射。
        /// </summary>
        /// <param name="semanticnode"></param>
        /// <returns></returns>
        public Pyramid.Node MapOntologyOfSingleSemanticNode(SemanticNode semanticnode)
        {
            // A label with a function tag that the POS map does not list (NP_SBJ) maps as its
            // category (NP); any other unmapped label throws.
            Pyramid.Node node = (Pyramid.Node)OntoMap[semanticnode.Conception.Value];
            // IndexOf > 0 needs at least one character before the underscore, so a label that
            // starts with '_' is not split.
            int functiontag = semanticnode.Conception.Value.IndexOf('_');
            if (node == null && functiontag > 0)
                node = (Pyramid.Node)OntoMap[semanticnode.Conception.Value.Substring(0, functiontag)];
            if (node == null)
            {
                throw new Exception("标记'" + semanticnode.Conception.Value + "'没有映射的本体节点!");
            }

            //当前结点的属性名称继承第一个父结点
            if (semanticnode.Parents.Count == 1)
            {
                // Only a node with exactly one parent updates its incoming connection. The
                // connection's attribute is renamed only while it still equals the raw label, so
                // an attribute set to anything else is kept.
                SemanticConnection sc = semanticnode.Parents[0];
                sc.Node = node;
                if (sc.Attribute == semanticnode.Conception.Value)
                    sc.Attribute = node.Value;
            }

            // Value, Text and NodeConception all become the ontology node's value, so the raw
            // treebank label is gone after mapping.
            semanticnode.Conception.Node = node;
            semanticnode.Conception.Value = node.Value;
            semanticnode.Conception.Text = node.Value;
            semanticnode.NodeConception = node.Value;
            return node;
        }

        /// <summary>
        /// 清洗语义结点，缩减子语义结点个数为1的那些冗余结点。
        /// </summary>
        /// <param name="original"></param>
        /// <returns></returns>
        public SemanticNode WashNode(SemanticNode original)
        {
            // Repeats while the node has exactly one child, collapsing chains of single-child
            // nodes.
            while (original.Children.Count == 1)
            {
                if (original.Parents.Count == 0)
                {//根结点
                    // The only child becomes the new root, and its parent links are cleared.
                    original = original.Children[0].Child;
                    original.Parents.Clear();
                }
                else
                {//非根结点
                    SemanticNode child = original.Children[0].Child;
                    if (child.Children.Count == 0)
                    {//可以缩减的子结点是否为叶结点
                        // Only the first parent's connection is redirected to the leaf, and it
                        // takes the leaf's label as its attribute. Returning here skips the
                        // empty-child cleanup below.
                        SemanticConnection pscon = original.Parents[0];
                        child.Parents.Clear();
                        pscon.Attribute = child.Conception.Value;
                        pscon.Child = child;
                        pscon.Conception = child.Conception;
                        child.Parents.Add(pscon);
                        return child;
                    }
                    else
                    {
                        // The child's connections move up into this node and the child is dropped,
                        // while this node keeps its own label. Then the loop checks again.
                        original.Children.Clear();
                        // Walking backwards and inserting at 0 keeps the order. For connections
                        // [a,b,c], c is inserted first, then b before it, then a, which gives
                        // [a,b,c].
                        for (int i = child.Children.Count - 1; i >= 0; i--)
                        {//创建从父结点到child的子结点的连接
                            SemanticConnection conn = child.Children[i];
                            conn.Parent = original;
                            original.Children.InsertAt(0, conn);
                            child.Children.RemoveAt(i);
                        }
                    }
                }
            }
    
            //清理标记为空的子结点
            SemanticConnection emptyconn = null;
            // Iterating backwards lets RemoveAt(i) run without shifting children that have not
            // been visited yet.
            for (int i = original.Children.Count - 1; i >= 0; i--)
            {
                SemanticNode child = original.Children[i].Child;
                if (child.Value.Length == 0)
                {
                    emptyconn = original.Children[i];
                    // Roles stay contiguous after a removal. For example, with roles 0,1,2 and the
                    // child at role 1 empty, the remaining children end up with roles 0 and 1.
                    for (int j = original.Children.Count - 1; j > i; j--)
                    {
                        original.Children[j].Role--;//固化结点的孩子节点的角色序号都要往前移
                    }
                    original.Children.RemoveAt(i);
                }
                else
                    WashNode(child);
            }

            // Reached only after at least one empty child was removed; a root is reduced as above,
            // to its only child.
            if (original.Children.Count == 1 && emptyconn != null && original.Parents.Count == 0)
                return WashNode(original);
            // A non-root left with one child is unlinked on both sides, and its former parent
            // connection now leads to that child. The unlinked node is still returned.
            if (original.Children.Count == 1 && emptyconn != null)
            {//只剩一个子结点并且删除过空值子结点，缩减它
                SemanticNode child = original.Children[0].Child;
                SemanticConnection pconn = original.Parents[0];
                original.Parents.Clear();
                original.Children.Clear();
                child.Parents.Clear();
                pconn.Child = child;
                child.Parents.Add(pconn);
            }
            return original;
        }

        /// <summary>
        /// 对当前语义结点进行简化处理。
        /// </summary>
        public void Simplify(SemanticNode original)
        {
            // Simplifies post-order, so each child is relabeled before its parent.
            foreach (SemanticConnection conn in original.Children)
            {
                Simplify(conn.Child);
            }

            try
            {
                if (original.Conception.Value.Length == 0)
                {//空结点
                    return;
                }
                KnowledgeBase.Pattern.PatternRoleDetail detail = (KnowledgeBase.Pattern.PatternRoleDetail)
                    KnowledgeBase.Pattern.PatternRoleDetail.PatternRoleDetailHashtable[original.Conception.Value];
                // A label without a detail entry is accepted on a leaf but throws on an inner
                // node.
                if (detail == null)
                {
                    if (original.Children.Count == 0)//叶子结点
                        return;
                    else
                        throw new Exception("Unepected,Label '" + original.Conception.Value + "' found no patternroledetail!");
                }
                // The label is replaced, so the node can no longer be looked up by its original
                // label.
                original.Conception.Value = detail.SimplifiedLabel;
                original.Conception.Text = detail.SimplifiedLabel;
                original.NodeConception = detail.SimplifiedLabel;
                if (detail.SemanticRole != null)
                {
                    // The semantic role is written onto the first incoming connection; a root has
                    // no connection to receive it.
                    if (original.Parents.Count > 0)
                        original.Parents[0].Attribute = detail.SemanticRole;
                }
                // The whole detail is kept on the node under the RoleDetail attribute.
                original.Attributes["RoleDetail"] = detail;
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        #region ICorpus 成员

        SemanticNode ICorpus.GetCorpusNode(int sentenceid)
        {
            // The sentence's tree is loaded by its id through the CoSentence instance that this
            // object holds.
            return cosentence.GetSentenceCorpusNode(sentenceid);
        }

        public void LearnPattern(SemanticNode semanticnode, int sentenceid)
        {
            // A new PatternLearner is created on each call, over the same knowledge set.
            new Pyramid.Learn.PatternLearner(KnowledgeSet).LearnPattern(semanticnode, sentenceid);
        }

        private Pyramid.Learn.PatternSplitter _patternsplitter;
        public Pyramid.Learn.PatternSplitter PatternSplitter
        {
            get
            {
                // Created once per instance, over the knowledge set's "Treebank" pattern set.
                if (_patternsplitter == null)
                    _patternsplitter = new Pyramid.Learn.PatternSplitter(KnowledgeSet.GetPatternSet("Treebank"));
                return _patternsplitter;
            }
        }
        #endregion

        #region 私有成员

        /// <summary>
        /// 知识集。
        /// </summary>
        private KnowledgeSet KnowledgeSet;

        /// <summary>
        /// 树库POS到语义本体的映射列表。
        /// </summary>
        private Hashtable POSConceptionHashtable;

        /// <summary>
        /// 句子对象类。
        /// </summary>
        private CoSentence cosentence = new CoSentence();


        #endregion

        #region 异常类
        public class NodeNoConceptionException : Exception
        {
            public NodeNoConceptionException(string message) : base(message) { }
        }
        #endregion
    }
}
