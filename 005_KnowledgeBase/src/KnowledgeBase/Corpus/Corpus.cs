/*
 * Loads an annotated corpus from the SentenceView database view into memory and connects it to the
 * KnowledgeSet's pattern and ontology graphs. LoadCorpus reads sentence text, parses each
 * sentence's semantic tree from XML and applies any calibration XML found on the same row. Each
 * parsed tree is then walked recursively: every node enrolled is registered by instance id, and
 * each pattern-bearing one is linked to its pattern and, where the pattern has a graph grammar, to
 * collocation edges between the senses of its role fillers. LoadSemanticNodes builds trees from
 * flat rows instead, and relies on CorpusSentencehashtable already holding the sentence text. The
 * three sorted lists are the shared state, and Clear empties them without touching the
 * KnowledgeSet graphs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Xml;
using System.Data.SqlClient;

using Pyramid;
using Semantics;

namespace KnowledgeBase.Corpus
{
    public class Corpus
    {
        /// <summary>
        /// Supplies the pattern set and ontology that loaded trees, calibrations and collocations
        /// are connected into.
        /// </summary>
        KnowledgeSet KnowledgeSet;
        /// <summary>
        /// Root node of each sentence's tree, keyed by SentenceId; Add throws if a sentence id
        /// arrives twice, whether from XML in LoadCorpus or from a full-span row in
        /// RetrieveSemanticNode.
        /// </summary>
        public SortedList<int, Telvenex.Mind.SemanticNode> CorpusSemanticNodes = new SortedList<int, Telvenex.Mind.SemanticNode>();
        /// <summary>
        /// Sentence text keyed by SentenceId with trailing whitespace trimmed; RetrieveSemanticNode
        /// slices node values out of it, so it must be filled first.
        /// </summary>
        public SortedList<int, string> CorpusSentencehashtable = new SortedList<int, string>();
        /// <summary>
        /// Every enrolled node keyed by its InstanceId; enrolling an id twice throws, and
        /// LoadSemanticNodes uses it to find parents by id.
        /// </summary>
        public SortedList<long, Telvenex.Mind.SemanticNode> SemanticNodesHashtable = new SortedList<long, Telvenex.Mind.SemanticNode>();

        public Corpus(KnowledgeSet knowledgeset)
        {
            this.KnowledgeSet = knowledgeset;

        }

        /// <summary>
        /// Empties only the in-memory lists; edges and InstanceNumber counts already added to the
        /// KnowledgeSet stay as they are.
        /// </summary>
        public void Clear()
        {
            CorpusSentencehashtable.Clear();
            CorpusSemanticNodes.Clear();
            SemanticNodesHashtable.Clear();
        }


        /// <summary>
        /// Returns the raw Caliber XML of every SourceId 10 row that has one, in the order the
        /// query returns them, without parsing or applying it; rows with a null Caliber are
        /// skipped, so an empty list means no such rows.
        /// </summary>
        public List<string> PrepareCaliberations() 
        {
            List<string> CaliberationXMLs = new List<string>();
            DataTable table = new DataTable();
            String condition = "SourceId=10";
            SqlDataAdapter reader = new SqlDataAdapter(new SqlCommand("SELECT SentenceId, Sentence, SemanticTree, Caliber, RevisedTree" +
                " FROM SentenceView WHERE " + condition, new Telvenex.Mind.DataAccess.CoBase().Connection));

            reader.Fill(table);

            for (int i = 0; i < table.Rows.Count; i++)
            {
                
                DataRow line = table.Rows[i];                
                
                if (!line.IsNull("Caliber"))
                {
                    string x = (string)line["Caliber"];

                    CaliberationXMLs.Add(x);
                }
            }

            return CaliberationXMLs;
        }

        /// <summary>
        /// The condition text becomes the WHERE clause as given. Each row must carry a SentenceId
        /// not loaded before, since both sorted lists use Add and throw on duplicates.
        /// </summary>
        public void LoadCorpus(string condition)
        {
            DataTable table = new DataTable();
            SqlDataAdapter reader = new SqlDataAdapter(new SqlCommand("SELECT SentenceId, Sentence, SemanticTree, Caliber, RevisedTree" + 
                " FROM SentenceView WHERE " + condition, new Telvenex.Mind.DataAccess.CoBase().Connection));

            reader.Fill(table);

            for (int i = 0; i < table.Rows.Count; i++)
            {
                DataRow line = table.Rows[i];
                CorpusSentencehashtable.Add((int)line["SentenceId"], ((String)line["Sentence"]).TrimEnd());

                string xml = null;
                
                // A RevisedTree takes precedence over the SemanticTree; a row with neither keeps
                // its sentence text but gets no tree and no enrolled instances.
                if (!line.IsNull("RevisedTree"))
                    xml = (string)line["RevisedTree"];
                else if (!line.IsNull("SemanticTree"))
                    xml = (string)line["SemanticTree"];

                if (xml != null)
                {
                    Telvenex.Mind.SemanticNode rootnode = LoadSemanticNodeFromXml(xml);
                    // The id is set after parsing and before the Add and the enrolling, so the
                    // root is keyed by its sentence in CorpusSemanticNodes.
                    rootnode.SentenceId = (int)line["SentenceId"];
                    CorpusSemanticNodes.Add(rootnode.SentenceId, rootnode);
                    EnrollSemanticInstance(rootnode, true);
                }

                // Caliber XML is handled independently of the tree and is applied even when the
                // row has no tree.
                if (!line.IsNull("Caliber"))
                {
                    xml = (string)line["Caliber"];
                    XmlToCaliberation(xml);
                }
            }
        }

        /// <summary>
        /// Parses the tree, calls SetAbsolutePos(0) on the root, then lets the KnowledgeSet recover
        /// the node before it is returned; callers set SentenceId and enroll it afterwards.
        /// </summary>
        public Telvenex.Mind.SemanticNode LoadSemanticNodeFromXml(string xml)
        {
            Telvenex.Mind.SemanticNode rootnode = Telvenex.Mind.XmlSemanticNode.FromXml(xml);
            rootnode.SetAbsolutePos(0);            

            this.KnowledgeSet.RecoverSemanticNode(rootnode);

            return rootnode;
        }

        /// <summary>
        /// Expects a Training root whose Caliberation children calibrate winner roles against loser
        /// roles through ApplyCaliberation and whose WSDConditions children add disambiguation
        /// edges from pattern roles to ontology senses; children with other names are ignored.
        /// </summary>
        public void XmlToCaliberation(string xml)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities referenced by the
            // XML.
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            XmlNode doc_node = doc.ChildNodes[0];
            // Only checked in debug builds; in release a root with another name is walked the same
            // way.
            Debug.Assert(doc_node.Name == "Training");

            for (int i = 0; i < doc_node.ChildNodes.Count; i++) 
            {
                if (doc_node.ChildNodes[i].Name == "Caliberation")
                {
                    for (int j = 0; j < doc_node.ChildNodes[i].ChildNodes.Count; j++)
                    {
                        XmlNode node = doc_node.ChildNodes[i].ChildNodes[j];

                        if (node.Name == "WinnerSemanticNode")
                        {
                            long instanceid = System.Convert.ToInt64(node.Attributes["InstanceId"].Value);
                            int patternid = System.Convert.ToInt32(node.Attributes["PatternId"].Value);
                            Telvenex.Mind.SemanticPattern winnerpattern = this.KnowledgeSet.PatternSet.GetPatternById(patternid);
                            if (winnerpattern == null)
                                continue;   // a pattern deleted since the calibration

                            for (int k = 0; k < node.ChildNodes.Count; k++) 
                            {
                                XmlNode node_connection = node.ChildNodes[k];
                                if (node_connection.Name == "WinnerConnection")
                                {
                                    int winnerroleindex = System.Convert.ToInt32(node_connection.Attributes["Role"].Value);
                                    // The Role attribute is an index into the winner pattern's
                                    // Roles list, and the loser's Role indexes the loser pattern's
                                    // list in the same way.
                                    Semantics.Base.SemanticRole winnerrole = winnerpattern.Roles[winnerroleindex];

                                    for (int k2 = 0; k2 < node_connection.ChildNodes.Count; k2++) // foreach (loserconnection)
                                    {
                                        XmlNode node_connectioncomplement = node_connection.ChildNodes[k2];
                                        if (node_connectioncomplement.Name == "LoserConnection")
                                        {
                                            int loserpatternid = System.Convert.ToInt32(node_connectioncomplement.Attributes["PatternId"].Value);
                                            Telvenex.Mind.SemanticPattern loserpattern = this.KnowledgeSet.PatternSet.GetPatternById(loserpatternid);
                                            if (loserpattern == null)
                                                continue;

                                            int loserroleindex = System.Convert.ToInt32(node_connectioncomplement.Attributes["Role"].Value);
                            
                                            // Each loser role under a winner connection is
                                            // calibrated against that winner role; a winner or
                                            // loser whose pattern is no longer in the set is
                                            // passed over, while role indexes and attributes
                                            // must exist, since missing ones throw.
                                            this.KnowledgeSet.PatternSet.ApplyCaliberation(winnerrole, loserpattern.Roles[loserroleindex], null);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if (doc_node.ChildNodes[i].Name == "WSDConditions")
                {
                    for (int j = 0; j < doc_node.ChildNodes[i].ChildNodes.Count; j++)
                    {
                        XmlNode node = doc_node.ChildNodes[i].ChildNodes[j];
                        
                        if (node.Name == "WSDCase")
                        {
                            // The SenseId alone resolves the ontology node; the Sense text is only
                            // compared in debug builds.
                            int senseid = System.Convert.ToInt32(node.Attributes["SenseId"].Value);
                            Node sense = this.KnowledgeSet.Ontology.ResolveNode(senseid);
                            Debug.Assert(sense.Value == node.Attributes["Sense"].Value);

                            int patternid = System.Convert.ToInt32(node.Attributes["PatternId"].Value);
                            Telvenex.Mind.SemanticPattern pattern = this.KnowledgeSet.PatternSet.GetPatternById(patternid);
                            int roleindex = System.Convert.ToInt32(node.Attributes["Role"].Value);
                            Semantics.Base.SemanticRole role = pattern.Roles[roleindex];

                            // The Disambiguate edge is added only when the role has none to this
                            // sense yet, so applying the same WSD case twice leaves a single edge.
                            Edge wsdedge = role.GetEdge(Context.SpecialNodes.RelationNodeDisambiguate, Edge.EdgeDirection.Out, sense);
                            if (wsdedge == null)
                            {
                                Edge.ConnectNode(role, Context.SpecialNodes.RelationNodeDisambiguate, sense);
                            }
                        }
                    }
                }                  
            }
        }

        /// <summary>
        /// Recursively enrolls (true) or unenrolls (false) a tree: the node itself first, then each
        /// child whose Pattern is set; children without a pattern are neither registered nor
        /// descended into. The collocation constraint step runs for both values of the flag.
        /// </summary>
        public void EnrollSemanticInstance(Telvenex.Mind.SemanticNode semanticnode, bool trueenroll_falseunenrole)
        {
            EnrollSingleSemanticInstance(semanticnode, trueenroll_falseunenrole);

            if (semanticnode.Pattern != null)
            {
                // Only a node with exactly one parent, where that parent has a pattern, gets a
                // Constrain edge; roots and nodes with several parents are passed over.
                if ((semanticnode.Parents.Count == 1) && (semanticnode.Parents[0].Parent.Pattern != null))
                    EnrollPatternCollocation(semanticnode);
            }

            foreach (Telvenex.Mind.SemanticConnection connection in semanticnode.Children)
            {
                if (connection.Child.Pattern != null)
                    EnrollSemanticInstance(connection.Child, trueenroll_falseunenrole);
            }
        }

        /// <summary>
        /// Links the node's pattern, with a Constrain edge, to the parent pattern's role it fills,
        /// chosen by the first parent connection's Role index; the edge is added only if absent, so
        /// repeated instances of the same pairing yield one edge.
        /// </summary>
        private void EnrollPatternCollocation(Telvenex.Mind.SemanticNode semanticnode)
        {
            Telvenex.Mind.SemanticConnection connection = semanticnode.Parents[0];
            Telvenex.Mind.SemanticPattern parent = connection.Parent.Pattern;
            Semantics.Base.SemanticRole role = parent.Roles[connection.Role];
            if (semanticnode.Pattern.GetEdge(Context.SpecialNodes.RelationNodeConstrain, Edge.EdgeDirection.Out, role) == null)
                Edge.ConnectNode(semanticnode.Pattern, Context.SpecialNodes.RelationNodeConstrain, role);
        }

        private void EnrollSingleSemanticInstance(Telvenex.Mind.SemanticNode instance, bool trueenroll_falseunenrole)
        {
            // Enrolling throws on a duplicate InstanceId before anything is changed, so that call
            // adds nothing for the node.
            if (trueenroll_falseunenrole)
            {
                if (SemanticNodesHashtable.ContainsKey(instance.InstanceId))
                    throw new Exception("Instance '' already exists!");

                SemanticNodesHashtable.Add(instance.InstanceId, instance);

                if (instance.Pattern != null) // connecting tree node
                {
                    Edge.ConnectNode(instance, Context.SpecialNodes.RelationNodeInstance_Pattern, instance.Pattern);
                    // InstanceNumber counts enrolled instances per pattern; unenrolling decrements
                    // it.
                    instance.Pattern.InstanceNumber++;

                    if ((instance.Pattern != null) && (instance.Pattern.GraphGrammar != null))
                        EnrollCollocation(instance);

                    // Each child that carries an Ego gets an ontology edge from its connection to
                    // that Ego, under the same Instance_Pattern relation.
                    foreach (Telvenex.Mind.SemanticConnection edge in instance.Children)
                    {
                        if (((Node)edge.Child).Ego != null)
                        {
                            this.KnowledgeSet.Ontology.EnrollEdge(new Edge(Context.SpecialNodes.RelationNodeInstance_Pattern, edge, ((Node)edge.Child).Ego));
                        }
                    }
                }
            }
            else
            {
                // Remove does nothing for an unknown id. Only the lookup entry, the pattern edge
                // and the count are undone; collocation, constraint and ontology edges added while
                // enrolling remain.
                SemanticNodesHashtable.Remove(instance.InstanceId);

                if (instance.Pattern != null) // connecting tree node
                {
                    Edge.DisconnectNode(instance, Context.SpecialNodes.RelationNodeInstance_Pattern, instance.Pattern);
                    instance.Pattern.InstanceNumber--;
                }
            }
        }

        /// <summary>
        /// For each edge constructor of the pattern's graph grammar, reads the senses of the
        /// children at its outgoing and incoming role indexes and records that this instance shows
        /// a collocation between them.
        /// </summary>
        private void EnrollCollocation(Telvenex.Mind.SemanticNode instance)
        {
            if (instance.Pattern.GraphGrammar.Edges == null)
                return;

            for (int i = 0; i < instance.Pattern.GraphGrammar.Edges.Count; i++)
            {
                Node element1 = null;
                Node element2 = null;

                Semantics.GraphGrammar.EdgeConstructor ec = instance.Pattern.GraphGrammar.Edges[i];

                try
                {
                    // Children are indexed by role index here, so a role index past the end of
                    // Children throws; only the undetermined-sense exception is caught, which
                    // skips that constructor.
                    Telvenex.Mind.SemanticNode element1SemanticNode = instance.Children[ec.Outgoing.ExplicitRole.RoleIndex].Child;
                    element1 = element1SemanticNode.Sense;
                    
                    Telvenex.Mind.SemanticNode rightrolenode = instance.Children[ec.Incoming.ExplicitRole.RoleIndex].Child;
                    element2 = rightrolenode.Sense;
                }
                catch(Telvenex.Mind.SemanticNode.SemanticNodeSenseCannotDeterminedExpcetion) 
                {
                    continue;
                }

                // A child without a sense yields null and the constructor is skipped.
                if ((element1 == null) || (element2 == null))
                    continue;

                // For Rrole relations no edge is added.
                if (ec.Relation.Type == Semantics.GraphGrammar.Element.ElementType.Rrole)
                {
                    Node constrainingsemantic = instance.Children[ec.Incoming.ExplicitRole.RoleIndex].Child.GrammarNode;
                }
                else
                {
                    // The collocation edge between two senses is shared: the first existing one is
                    // reused, otherwise one is created and enrolled, and each instance then gets
                    // its own Instance_Pattern edge pointing at it. For example, two instances
                    // pairing the same two senses produce one collocation edge and two instance
                    // edges.
                    Edge preedge = null;
                    IList<Edge> edges = KnowledgeSet.PatternSet.GetEdges(element1, Context.SpecialNodes.RelationNodeCollocation, element2);
                    if (edges != null)
                        preedge = edges[0];

                    if (preedge == null)
                    {
                        preedge = new Edge(Context.SpecialNodes.RelationNodeCollocation, element1, element2);
                        KnowledgeSet.PatternSet.EnrollEdge(preedge);
                    }

                    KnowledgeSet.PatternSet.EnrollEdge(new Edge(Context.SpecialNodes.RelationNodeInstance_Pattern, instance, preedge));
                }
            }
        }

        /// <summary>
        /// Builds trees from flat rows in two passes, nodes first and parent links second, so a
        /// parent row may come after its child. CorpusSentencehashtable must already hold each
        /// row's sentence.
        /// </summary>
        private void LoadSemanticNodes()
        {
            DataSet DataSet = new System.Data.DataSet();
            new Telvenex.Mind.DataAccess.CoBase().FillDataSet("ChineseTreebank.SemanticPatternSource", DataSet);

            // The first pass enrolls every row as an instance; rows whose PatternId resolves to no
            // pattern make RetrieveSemanticNode return null, and such rows are skipped.
            for (int i = 0; i < DataSet.Tables[0].Rows.Count; i++)
            {
                DataRow row = DataSet.Tables[0].Rows[i];

                Telvenex.Mind.SemanticNode semanticnode = RetrieveSemanticNode(row);
                if (semanticnode != null)
                    EnrollSemanticInstance(semanticnode, true);
            }

            // The second pass links a row only when both it and its ParentId were enrolled; rows
            // with a null ParentId stay roots.
            for (int i = 0; i < DataSet.Tables[0].Rows.Count; i++)
            {
                DataRow row = DataSet.Tables[0].Rows[i];

                Telvenex.Mind.SemanticNode instance;
                if (!SemanticNodesHashtable.TryGetValue((long)row["InstanceId"], out instance))
                    continue;

                if (!(row["ParentId"] is DBNull) && SemanticNodesHashtable.ContainsKey((long)row["ParentId"]))
                {
                    Telvenex.Mind.SemanticConnection edge = new Telvenex.Mind.SemanticConnection();
                    edge.Role = (int)row["Role"];
                    edge.Child = instance;
                    edge.Parent = SemanticNodesHashtable[(long)row["ParentId"]];
                    
                    instance.Parents.Add(edge);

					// Finds the first child with a greater role so Children stays ordered by role
					// and a new child goes after existing ones with an equal role. For example,
					// with child roles 0, 2, 5, a new role-2 child gets index 2 and lands before
					// the role-5 child.
					int index = 0;
					for (; index < edge.Parent.Children.Count; index++)
						if (edge.Parent.Children[index].Role > edge.Role)
							break;
                    
                    edge.Parent.Children.InsertAt(index, edge);
                }
            }
        }

        /// <summary>
        /// Builds one node from a row, slicing its text from the sentence by the Start and Length
        /// columns, which are read as 16-bit values. Returns null when PatternId names no pattern
        /// in the set.
        /// </summary>
        public Telvenex.Mind.SemanticNode RetrieveSemanticNode(System.Data.DataRow row)
        {
            Telvenex.Mind.SemanticNode node = new Telvenex.Mind.SemanticNode();

            node.SentenceId = (int)row["SentenceId"];           
            // The indexer throws if the sentence was not loaded.
            string sentence = (string)CorpusSentencehashtable[node.SentenceId];
            int start = (short)row["Start"];
            int length = (short)row["Length"];
            node.Value = sentence.Substring(start, length);
            node.AbsolutePos = start;
            // A node whose Start is 0 and whose length equals the sentence length is registered as
            // that sentence's root. For example, in a 10-character sentence Start 0 Length 10 is a
            // root while Start 0 Length 4 is not.
            if ((node.Start == 0) && (length == sentence.Length))
            {
                CorpusSemanticNodes.Add(node.SentenceId, node);
            }

            if (!(row["Label"] is DBNull))
            {
                node.Conception = new Telvenex.Mind.Conception();
                node.Conception.Value = ((string)row["Label"]).TrimEnd();
            }

            // An ontology node id is expected only together with a Label; the assert checks that
            // in debug builds.
            if (!(row["NodeId"] is DBNull))
            {
                Debug.Assert(node.Conception != null);
                node.Ego = this.KnowledgeSet.Ontology.ResolveNode((int)row["NodeId"]);
            }

            if (!(row["PatternId"] is DBNull))
            {
                node.Pattern = this.KnowledgeSet.PatternSet.GetPatternById((int)row["PatternId"]);
                if (node.Pattern == null)
                    return null;
                // A pattern's Conception replaces any Conception built from the Label.
                node.Conception = new Telvenex.Mind.Conception(node.Pattern.Conception);
            }

            return node;
        }

    }
}
