using System;
using System.Collections;
using System.Data;
using Pyramid;
using Telvenex.Mind;
using Telvenex.Mind.DataAccess;

namespace KnowledgeBase.Corpus
{
    /// <summary>
    /// The mentor of the remote annotation service (RemotableMentor): the sentences of the loaded
    /// knowledge set's corpus with their trees as XML, and new words under the categories of its ontology.
    /// </summary>
    public class CorpusMentor : IMentor
    {
        private CoSentence cosentence = new CoSentence();

        /// <summary>
        /// The set that the program has loaded at the time of the call.
        /// </summary>
        private KnowledgeSet KnowledgeSet
        {
            get { return KnowledgeBase.Reference.KnowledgeSet; }
        }

        /// <summary>
        /// Stores the corrected tree of the sentence and puts it in the corpus in place of the old
        /// one; a sentence that is not in the corpus or a tree that does not parse is refused and nothing is stored.
        /// </summary>
        public void SaveSemanticNode(int sentenceid, string xmlsemanticnode)
        {
            Corpus corpus = KnowledgeSet.Corpus;
            if (!corpus.CorpusSentencehashtable.ContainsKey(sentenceid))
                throw new Exception("Sentence " + sentenceid + " is not in the corpus!");
            SemanticNode node = corpus.LoadSemanticNodeFromXml(xmlsemanticnode);
            cosentence.SaveRevisedTree(sentenceid, xmlsemanticnode);
            if (corpus.CorpusSemanticNodes.ContainsKey(sentenceid))
                corpus.EnrollSemanticInstance(corpus.CorpusSemanticNodes[sentenceid], false);
            node.SentenceId = sentenceid;
            corpus.CorpusSemanticNodes[sentenceid] = node;
            corpus.EnrollSemanticInstance(node, true);
        }

        /// <summary>
        /// The XML of the sentence's tree, or null when the sentence has none or is unknown.
        /// </summary>
        public string GetSemanticNode(int sentenceid)
        {
            SemanticNode node;
            if (KnowledgeSet.Corpus.CorpusSemanticNodes.TryGetValue(sentenceid, out node))
                return new XmlSemanticNode(node).ToXml();
            DsSentenceView.SentenceViewRow row = cosentence.GetSentenceViewRow(sentenceid);
            if (row == null)
                return null;
            if (!row.IsNull("RevisedTree"))
                return (string)row["RevisedTree"];
            return row.IsNull("SemanticTree") ? null : (string)row["SemanticTree"];
        }

        /// <summary>
        /// The corpus sentences as entries of sentence id and text.
        /// </summary>
        public ArrayList GetCorpusSentences()
        {
            ArrayList sentences = new ArrayList();
            foreach (System.Collections.Generic.KeyValuePair<int, string> sentence in KnowledgeSet.Corpus.CorpusSentencehashtable)
                sentences.Add(new DictionaryEntry(sentence.Key, sentence.Value));
            return sentences;
        }

        /// <summary>
        /// Puts the word under the category node: a new node of the ontology with an is-kind-of
        /// edge to the category, stored through the set's memory.
        /// </summary>
        public void CreateNode(string word, int categoryid)
        {
            Graph ontology = KnowledgeSet.Ontology;
            Node category = ontology.ResolveNode(categoryid);
            if (category == null)
                throw new Exception("Category " + categoryid + " is not in the ontology!");
            Node node = new Node(word);
            node.Text = word;
            if (KnowledgeSet.Memory != null)
                node.Id = KnowledgeSet.Memory.StoreNode(node);
            ontology.EnrollNode(node);
            Edge edge = Edge.ConnectNode(node, ontology.IsKindOfNode, category);
            if (KnowledgeSet.Memory != null)
                edge.Id = KnowledgeSet.Memory.StoreRelation(edge);
            ontology.EnrollEdge(edge);
        }

        /// <summary>
        /// The nodes that are a kind of the node, as entries of node id and value.
        /// </summary>
        public ArrayList GetSubCategories(int nodeid)
        {
            ArrayList categories = new ArrayList();
            Node node = KnowledgeSet.Ontology.ResolveNode(nodeid);
            if (node == null)
                return categories;
            foreach (Edge edge in node.Children)
                categories.Add(new DictionaryEntry(edge.Outgoing.Id, edge.Outgoing.Value));
            return categories;
        }
    }
}
