using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Collections;

using Telvenex.Mind;
using Telvenex.Mind.Dictionary;

using Pyramid;
using GTreeNode = Pyramid.Node;

using KnowledgeBase;
using Semantics;

namespace KnowledgeBase.Storage
{
    /// <summary>
    /// Snapshot of Reference.KnowledgeSet in a serializable form. Nodes are stored as objects,
    /// while edges are flattened to node ids and rebuilt by id in Read.
    /// </summary>
    [Serializable]
    public class KnowledgeStorage
    {
        private List<CharWords> CharWords;
        private List<SemanticPattern> SemanticPatterns;
        private string PatternType;
        private List<GTreeNode> Nodes;

        private List<EdgeDump> Edges;
        private List<string> CorpusSemanticNodes;
        private List<string> Caliberations;
        private Hashtable PatternPK;
        /// <summary>
        /// OutId is the source node, InId the target and RelId the relation node. Read reconnects
        /// them as source, relation, target.
        /// </summary>
        [Serializable]
        class EdgeDump
        {
            public int InId;
            public int OutId;
            public int RelId;
            public EdgeDump(Edge edge)
            {
                InId = edge.Incoming.Id;
                OutId = edge.Outgoing.Id;
                RelId = ((GTreeNode)edge).Ego.Id;
            }
        }

        

        /// <summary>
        /// Requires Reference.KnowledgeSet with Ontology, PatternSet and Corpus set. Its Dictionary
        /// must be the concrete Dictionary type or the cast throws.
        /// </summary>
        private void Prepare()
        {
            KnowledgeSet ks = Reference.KnowledgeSet;
            Telvenex.Mind.Dictionary.Dictionary dict = (Telvenex.Mind.Dictionary.Dictionary)ks.Dictionary;
            CharWords = new List<CharWords>();
            CharWords.AddRange(dict.Characters);

            Nodes = new List<GTreeNode>();
            Nodes.AddRange(ks.Ontology.Nodes);
            Edges = new List<EdgeDump>();
            for (int i = 0; i < ks.Ontology.Nodes.Count; i++)
            {
                Node n = ks.Ontology.Nodes[i];
                // Nodes without typed edge lists contribute no edges.
                for (int j = 0; n.TypedOutEdgeLists != null && j < n.TypedOutEdgeLists.Values.Count; j++)
                {
                    List<Edge> edges = n.TypedOutEdgeLists.Values[j];
                    for (int k = 0; k < edges.Count; k++)
                    {
                        Edges.Add(new EdgeDump(edges[k]));
                    }
                }
            }
            // Dump Semantic Patterns
            SemanticPatterns = new List<SemanticPattern>();
            PatternType = ks.PatternSet.PatternType;
            foreach (DictionaryEntry de in ks.PatternSet.PatternIdHashtable)
            {
                SemanticPattern sp = (SemanticPattern)de.Value;
                SemanticPatterns.Add(sp);
            }

            // Taken from Reference.PatternManager, which is the knowledge set's own manager when
            // it has one.
            PatternPK = Reference.PatternManager.AllSemanticPatternSet.DumpPatternPK();
           
            CorpusSemanticNodes = new List<string>();
            for (int i = 0; i < ks.Corpus.CorpusSemanticNodes.Values.Count; i++)
            {
                // Corpus nodes are kept as XML strings and reloaded through the corpus in Read.
                CorpusSemanticNodes.Add(new XmlSemanticNode(ks.Corpus.CorpusSemanticNodes.Values[i]).ToXml());
            }
            Caliberations = ks.Corpus.PrepareCaliberations();
        }        
        public void Serialize()
        {
            Prepare();
            // Construct a BinaryFormatter and use it to serialize the data to the stream.
            BinaryFormatter formatter = new BinaryFormatter();
            // Fixed file name, relative to the current directory. FileMode.Create overwrites any
            // existing file.
            FileStream stream = new FileStream("Semantics.Storage.dll", FileMode.Create, FileAccess.Write);
            try
            {
                
                formatter.Serialize(stream, this);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                stream.Close();
            }
        }
        public static void Deserialize()
        {
            BinaryFormatter formatter = new BinaryFormatter();
            // Opens the same fixed name as Serialize. A missing file throws before anything is
            // replaced.
            FileStream stream = new FileStream("Semantics.Storage.dll", FileMode.Open);
            object o = formatter.Deserialize(stream);
            KnowledgeStorage ks = (KnowledgeStorage)o;
            stream.Close();
            ks.Read();
        }
        private void Read()
        {
            // Order matters here. All nodes are enrolled before special nodes are resolved and
            // before edges are connected, because edges find their nodes by id.
            Reference.KnowledgeSet = new KnowledgeSet(-1);
            Reference.KnowledgeSet.Ontology = new Graph();
            for (int i = 0; i < Nodes.Count; i++)
            {
                GTreeNode n = Nodes[i];
                Reference.KnowledgeSet.Ontology.EnrollNode(n);
            }
            Reference.KnowledgeSet.Ontology.ResolveSpecialNodes();
            for (int i = 0; i < Edges.Count; i++)
            {
                EdgeDump ed = Edges[i];
                GTreeNode srcNode = Reference.KnowledgeSet.Ontology.ResolveNode(ed.OutId);
                GTreeNode dstNode = Reference.KnowledgeSet.Ontology.ResolveNode(ed.InId);
                GTreeNode relNode = Reference.KnowledgeSet.Ontology.ResolveNode(ed.RelId);
                Edge.ConnectNode(srcNode, relNode, dstNode);
            }
            // Runs only after every edge is connected.
            Context.ResolveRelationNodes(Reference.KnowledgeSet.Ontology);

            // The dictionary comes back from the dumped words, whose nodes are the ones enrolled
            // above.
            Telvenex.Mind.Dictionary.Dictionary dict = new Telvenex.Mind.Dictionary.Dictionary();
            for (int i = 0; i < CharWords.Count; i++)
                foreach (Word word in CharWords[i].Words)
                    dict.InsertWord(word);
            Reference.KnowledgeSet.Dictionary = dict;

            // Reconstruct Semantic Patterns
            Reference.KnowledgeSet.PatternManager.Clear();
            for (int i = 0; i < SemanticPatterns.Count; i++)
            {
                SemanticPattern sp = SemanticPatterns[i];
                // Rebinds the pattern to the node enrolled above with the same Id.
                if (sp.ConceptionNode != null)
                    sp.ConceptionNode = Reference.KnowledgeSet.Ontology.ResolveNode(sp.ConceptionNode.Id);
                Reference.KnowledgeSet.PatternManager.EnrollPattern(sp);
            }

            Reference.KnowledgeSet.PatternSet = Reference.KnowledgeSet.PatternManager.GetDefaultPatternSet();
            // A set with no patterns parses by an empty set of its type.
            if (Reference.KnowledgeSet.PatternSet == null)
                Reference.KnowledgeSet.PatternSet = new Telvenex.Mind.Pattern.SemanticPatternSet(Reference.KnowledgeSet, PatternType);
            // Runs after the pattern set is assigned.
            Reference.KnowledgeSet.PatternManager.Analyze();

            for (int i = 0; i < CorpusSemanticNodes.Count; i++)
            {
                SemanticNode sn = Reference.KnowledgeSet.Corpus.LoadSemanticNodeFromXml(CorpusSemanticNodes[i]);
                Reference.KnowledgeSet.Corpus.CorpusSemanticNodes.Add(sn.SentenceId, sn);
                Reference.KnowledgeSet.Corpus.EnrollSemanticInstance(sn, true);
            }

            // A null list is tolerated and loads no calibrations.
            for (int i = 0; Caliberations != null && i < Caliberations.Count; i++)
            {
                Reference.KnowledgeSet.Corpus.XmlToCaliberation(Caliberations[i]);
            }	
        }
    }
}
