/*
 * Holds one named knowledge set: an ontology graph, a pattern set, a dictionary, a lazily built
 * corpus and a memory store. The string constructor runs Load, which picks what to fill based on
 * the set name. Each insert or remove on the graph changes Ontology and, when Memory is set, also
 * changes Memory, writing the stored ids back onto the node or edge. The hierarchy builders climb
 * is-kind-of edges from a start node and collect every node they reach, keyed by value.
 * RecoverSemanticNode rebinds id-only Ego and Pattern references in a semantic node tree to the
 * real ontology nodes and patterns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

using Pyramid;

using KnowledgeBase.Corpus;
using KnowledgeBase.ConceptionLattice;
using KnowledgeBase.Pattern;
using Telvenex.Mind;
using Telvenex.Mind.Dictionary;
using Telvenex.Mind.Pattern;
using Semantics;
using Semantics.Base;
using SemanticNode = Telvenex.Mind.SemanticNode;

namespace KnowledgeBase
{
 public class KnowledgeSet
 {
  public string SetName;
  public Telvenex.Mind.IDictionary Dictionary;
  public ConceptionHierarchy ConceptionHierarchy;
  public SemanticPatternSet PatternSet;
  public Graph Ontology;
  public Graph LangaugeInstances;
  public Memory Memory;

  KnowledgeBase.Corpus.Corpus _corpus = null;
  /// <summary>
  /// The corpus is built on first read and is given this set, so Load and LoadNamedEntities can use
  /// it without creating it first.
  /// </summary>
  public KnowledgeBase.Corpus.Corpus Corpus
  {
   get
   {
    if (_corpus == null) _corpus = new KnowledgeBase.Corpus.Corpus(this);
    return _corpus;
   }
  }
  public PatternManager PatternManager;

  public Hashtable NamedEntities = new Hashtable();

  public KnowledgeSet(int domainid)
  {
   // Only PatternManager is set here: Memory stays null and Load does not run, so the insert and
   // remove methods skip every Memory call until the fields are assigned.
   PatternManager = new PatternManager(this);
  }

  public KnowledgeSet(string setname)
  {
   SetName = setname;

   // Both objects must exist before Load, which reads pattern sets through PatternManager and
   // writes Memory.Ontology.
   PatternManager = new PatternManager(this);
   Memory = new Memory(setname);

   Load();
  }

  /// <summary>
  /// Empties the named entities, ontology and pattern set in place; Dictionary, Corpus and Memory
  /// are left as they are.
  /// </summary>
  public void Clear()
  {
   NamedEntities.Clear();
   if (Ontology != null) Ontology.Clear();
   if (PatternSet != null) PatternSet.Clear();
  }

  public SemanticPatternSet GetPatternSet(string setname)
  {
   return PatternManager.GetPatternSet(setname);
  }

  public void Reload()
  {
   // For "语段分析", Load does not assign Ontology again, so after Reload the graph stays cleared.
   if (Ontology != null) Ontology.Clear();
   Load();
  }

  public virtual void Initialize()
  {
  }

  public virtual void Save()
  {
  }

  public virtual void Load()
  {
   // The set name chooses what is loaded. An unknown name falls to default, which looks up an
   // ontology named after the set. "语段分析" loads no ontology, so Ontology may stay null.
   switch (SetName)
   {
    case "订餐小秘书":
     Ontology = Reference.OntologyPool.GetOntology("Cilin");
     Context.ResolveRelationNodes(Ontology);
     PatternSet = PatternManager.GetPatternSet("语义模式");
     
     // The dictionary is filled from the ontology and phrases first and is assigned to Dictionary
     // only afterwards, so Dictionary never refers to a half-loaded instance.
     Dictionary dictionary = new Dictionary(this, null);
     dictionary.Initialize();
     dictionary.LoadOntology(Ontology);
     dictionary.LoadPhrases();

     Corpus.LoadCorpus("SourceId=10");

     Dictionary = dictionary;
     Memory.Ontology = "Cilin";
     break;
    case "Shell":
     Ontology = new Graph();
     Context.ResolveRelationNodes(Ontology);
     break;
    case "Treebank":
     Ontology = Reference.OntologyPool.GetOntology("Cilin");
     Context.ResolveRelationNodes(Ontology);
     Memory.Ontology = "Cilin";
     Dictionary = new Dictionary(this, "ChineseTreebank");
     ((Dictionary)Dictionary).LoadDictionary();

     PatternSet = PatternManager.GetPatternSet("Treebank");
     Corpus.LoadCorpus("SourceId=7 AND CTBArticleId>270");
     // Only the Treebank set fills NamedEntities.
     LoadNamedEntities();
     break;
    case "语段分析":
     PatternSet = new SemanticPatternSet(null, "语段分析");
     break;
    case "语句分析":
    default:
     Ontology= Reference.OntologyPool.GetOntology(SetName);
     Context.ResolveRelationNodes(Ontology);
     break;
   }
  }

  /// <summary>
  /// The named entities that the entity recognizer stored, by their text.
  /// </summary>
  void LoadNamedEntities()
  {
   System.Data.DataSet ds = new System.Data.DataSet();
   new Telvenex.Mind.DataAccess.CoBase().FillDataSet("[ChineseTreebank].[NamedEntity]", ds);
   for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
   {
    System.Data.DataRow row = ds.Tables[0].Rows[i];
    // The key is the row's text with trailing spaces trimmed, so rows that differ only in trailing
    // spaces share one key, and the later row overwrites the earlier one.
    NamedEntities[((string)row["Text"]).TrimEnd()] = Corpus.LoadSemanticNodeFromXml((string)row["Entity"]);
   }
  }

  /// <summary>
  /// Resolves the conception's value in the ontology and returns early if it is not found. For each
  /// parent edge typed IsKindOfNode, the super node gets a new Conception linked both ways, and the
  /// walk recurses into it. visited stops cycles and repeat visits. current.Parent is overwritten
  /// on each match, so it ends as the last kind-of parent found.
  /// </summary>
  void MakeConceptionHierarchy(Conception current, Hashtable visited)
  {
   current.Node = Ontology.ResolveNode(current.Value);
   if (current.Node == null) return;
   visited.Add(current.Node.Value, current.Node);
   for (int i = 0; i < current.Node.Parents.Count; i ++)
   {
    if (((Node)current.Node.Parents[i]).Ego == Ontology.IsKindOfNode)
    {
     Node node = current.Node.Parents[i].Incoming;
     if (visited[node.Value] == null)
     {
      Conception parent = new Conception(node.Value);
      parent.Node = node;

      current.SuperConceptions.Add(parent);
      parent.SubConceptions.Add(current);
      current.Parent = parent;

      MakeConceptionHierarchy(parent, visited);
     }
    }
   }
  }

  public Hashtable MakeConceptionHierarchy(Conception c)
  {
   Hashtable visited = new Hashtable();
   // Treebank skips the ontology walk: the result holds only a new Node carrying c's value, not a
   // node taken from the ontology.
   if (SetName == "Treebank")
   {
    Node node = new Node();
    node.Value = c.Value;
    visited.Add(c.Value, node);
   }
   else
   {
    MakeConceptionHierarchy(c, visited);
   }
   return visited;
  }

  public Hashtable MakeConceptionHierarchy(Node node)
  {
   Hashtable visited = new Hashtable();
   MakeConceptionHierarchy(node, visited);
   return visited;
  }

  /// <summary>
  /// Does the same climb as the Conception version but builds no Conceptions. For example, if A
  /// is-kind-of B and B is-kind-of C, starting from A gives {A, B, C}.
  /// </summary>
  void MakeConceptionHierarchy(Node node, Hashtable visited)
  {
   visited.Add(node.Value, node);
   for (int i = 0; i < node.Parents.Count; i ++)
   {
    if (((Node)node.Parents[i]).Ego == Ontology.IsKindOfNode)
    {
     Node parent = node.Parents[i].Incoming;
     if (visited[parent.Value] == null)
     {
      MakeConceptionHierarchy(parent, visited);
     }
    }
   }
  }

  public void RecoverSemanticNode(SemanticNode semanticnode)
  {
   RecoverSemanticNode(semanticnode, PatternSet);
  }

  /// <summary>
  /// Expects placeholders: an Ego that holds only an Id (Value null) and a Pattern that holds only
  /// a PatternId (Conception null). It throws if either is already bound. The Ego is replaced by
  /// the ontology node with that id, and a Default type is derived from the node's value. The
  /// Pattern is replaced by the pattern set's pattern and the type becomes Pattern. Children are
  /// handled recursively with the same pattern set.
  /// </summary>
  public void RecoverSemanticNode(SemanticNode semanticnode, SemanticPatternSet patternset)
  {
   if (((Node)semanticnode).Ego != null)
   {
    if (((Node)semanticnode).Ego.Value != null)
    {
     throw new Exception("SemanticNode '" + semanticnode + "' already has Ego '" + ((Node)semanticnode).Ego + "'");
    }
    ((Node)semanticnode).Ego = Ontology.ResolveNode(((Node)semanticnode).Ego.Id);
    if (semanticnode.Type == SliceType.Default)
    {
     semanticnode.Type = Utility.GetStringType(semanticnode.Value);
    }
   }
   if (semanticnode.Pattern != null)
   {
    if (semanticnode.Pattern.Conception != null)
    {
     throw new Exception("SemanticNode '" + semanticnode + "' already has Ego '" + semanticnode.Pattern + "'");
    }
    semanticnode.Pattern = patternset.GetPatternById(semanticnode.Pattern.PatternId);
    semanticnode.Type = SliceType.Pattern;
   }
   foreach (SemanticConnection sc in semanticnode.Children)
   {
    RecoverSemanticNode(sc.Child, patternset);
   }
  }

  public Node ResolveOrInsertNode(string value, string super)
  {
   // A missing super node throws before anything is stored, so a failed call leaves the graph
   // unchanged.
   Node supernode = Ontology.ResolveNode(super);
   if (supernode == null) throw new Exception("Super node '" + super + "' does not exist in knowledge set!");
   Node node = Ontology.ResolveNode(value);
   // A new node is stored in Memory before it is enrolled so that it carries its id, then it gets
   // an is-kind-of edge to the super node. An existing node is returned as it is, and its super is
   // not checked.
   if (node == null)
   {
    node = new Node(value);
    if (Memory != null) node.Id = Memory.StoreNode(node);
    Ontology.EnrollNode(node);
    Edge edge = Edge.ConnectNode(node, Ontology.IsKindOfNode, supernode);
    if (Memory != null) edge.Id = Memory.StoreRelation(edge);
    Ontology.EnrollEdge(edge);
    return node;
   }
   else return node;
  }

  public Node ResolveOrInsertNode(Node node)
  {
   // If the value already exists, the existing node is returned and the passed instance is never
   // enrolled; otherwise the passed instance itself is stored and enrolled.
   Node resnode = Ontology.ResolveNode(node.Value);
   if (resnode == null)
   {
    if (Memory != null) node.Id = Memory.StoreNode(node);
    Ontology.EnrollNode(node);
    return node;
   }
   else return resnode;
  }

  public Node ResolveOrInsertNode(string value)
  {
   Node node = Ontology.ResolveNode(value);
   if (node == null)
   {
    node = new Node(value);
    if (Memory != null) node.Id = Memory.StoreNode(node);
    Ontology.EnrollNode(node);
    return node;
   }
   else return node;
  }

  public void RemoveNode(Node node)
  {
   // Each edge touching the node is deleted from Memory, disconnected from its incoming node and
   // dropped from the ontology's edge table by id; only then is the node itself removed.
   IEnumerator<Edge> e = new GraphNodeEdgesEnumerator(Ontology, node);
   while (e.MoveNext())
   {
    if (Memory != null) Memory.RemoveEdge(e.Current.Id);
    e.Current.Incoming.DisconnectEdge(e.Current);
    Ontology.edgesHash.Remove(e.Current.Id);
   }
   if (Memory != null) Memory.RemoveNode(node.Id);
   Ontology.RemoveNode(node);
  }

  public void RemoveEdge(Edge edge)
  {
   if (Memory != null) Memory.RemoveEdge(edge.Id);
   Ontology.RemoveEdge(edge);
  }

  /// <summary>
  /// The name and value nodes are found or created by value without a super node. For example, (n,
  /// "color", "red") ensures nodes "color" and "red" exist, then gives the edge n -color-&gt; red.
  /// </summary>
  public Edge ResolveOrInsertAttribute(Node node, string attributename, string attributevalue)
  {
   Node nodeAttributeName = ResolveOrInsertNode(attributename);
   Node nodeAttributeValue = ResolveOrInsertNode(attributevalue);
   return ResolveOrInsertEdge(node, nodeAttributeName, nodeAttributeValue);
  }

  public Edge ResolveOrInsertEdge(Node node, Node typenode, Node valuenode)
  {
   // An existing outgoing edge with the same type and value is returned, so repeated calls add no
   // duplicate edges.
   Edge edge = node.GetEdge(typenode, Edge.EdgeDirection.Outgoing, valuenode);
   if (edge != null) return edge;
   edge = Edge.ConnectNode(node, typenode, valuenode);
   if (Memory != null) edge.Id = Memory.StoreRelation(edge);
   Ontology.EnrollEdge(edge);
   return edge;
  }
 }
}
