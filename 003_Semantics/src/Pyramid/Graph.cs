/*
 * Keeps a directed graph whose edges name their relation by a node, with several lookups kept side
 * by side: the Nodes list, id hashes for nodes and edges, a word dictionary from each Value to
 * every node sharing it, and two indexes from node id to relation-node id to edges. EnrollNode and
 * EnrollEdge fill these, giving id-0 items negative ids, and raise NodeEvent or EdgeEvent;
 * RemoveNode and RemoveEdge undo them. CutNode, MoveNodeEdges and ReplaceNode edit the nodes' own
 * edge lists and leave some of these lookups as they are, so keeping them in step falls to the
 * caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Telvenex.Mind;
using Semantics;
using MindObject = Semantics.Base.MindObject;
namespace Pyramid
{
	// a grap is just the description of a networked directed graph.
	public class Graph : MindObject, Semantics.IDictionary, System.Message.IGraph
	{
		public Graph Ontology;
		public string Name;
		private Node _IsKindOfNode;
		/// <summary>
		/// Used by Match, and through it by FindNode(Node, bool) and FindEdges; those throw while
		/// it is unset.
		/// </summary>
		public IMatcher Matcher;
		public static IGraphMatcher GraphMatcher;
		/// <summary>
		/// RootNode, WildNode and IsKindOfNode are filled from fixed labels by ResolveSpecialNodes.
		/// </summary>
		public Node RootNode;
		public Node WildNode;
		/// <summary>
		/// A locally set node wins; otherwise the lookup repeats through each Ontology in turn
		/// until one answers or the chain ends in null.
		/// </summary>
		public Node IsKindOfNode
		{
			get
			{
				if (_IsKindOfNode != null) return _IsKindOfNode;
				else if (Ontology != null) return Ontology.IsKindOfNode;
				else return null;
			}
			set
			{
				_IsKindOfNode = value;
			}

		}

		/// <summary>
		/// Nodes in enrolment order; EnrollNode stores each node's position here in Node.Index.
		/// </summary>
		public List<Node> Nodes=new List<Node>(); 
		/// <summary>
		/// Lowest node id seen so far, never above zero; fresh ids are taken one below it, so from
		/// 0 the first two fresh nodes get -1 and -2, and enrolling a node with id -5 makes the
		/// next fresh id -6.
		/// </summary>
		public int MaxNodeId=0;
		/// <summary>
		/// Id to node; Hashtable.Add in EnrollNode throws on a repeated id.
		/// </summary>
		public Hashtable NodesHash=new Hashtable();
		public Hashtable edgesHash=new Hashtable();
		/// <summary>
		/// Holds only nodes that EnrollNode gave a fresh id.
		/// </summary>
		public Hashtable NewNodesHash=new Hashtable();
		/// <summary>
		/// Counts down like MaxNodeId, but moves only when an edge arrives with id 0.
		/// </summary>
		public int MaxEdgeId=0;
		/// <summary>
		/// Node id to relation-node id to the edges leaving that node through that relation;
		/// InEdgeIndexs holds the same for arriving edges. RemoveEdge drops lists and per-node maps
		/// once they empty.
		/// </summary>
		private SortedList<int,SortedList<int,List<Edge>>> OutEdgeIndexs=new SortedList<int,SortedList<int,List<Edge>>>();
		private SortedList<int,SortedList<int,List<Edge>>> InEdgeIndexs=new SortedList<int,SortedList<int,List<Edge>>>();
		public Graph()
		{
		}
		public Graph(IMatcher matcher):this()
		{
			Matcher = matcher;
		}
		public Graph(string name):this()
		{
			Name = name;
		}
		/// <summary>
		/// Created once and handed out on every read of Edges, so all callers share one cursor.
		/// </summary>
		private EdgeEnumerator edgesenumerator;
		/// <summary>
		/// The enumerator has no position until Reset or GetEnumerator runs, which is why GetEdge
		/// and GetAttribute call Reset first; edgesHash must not change during a walk, as Hashtable
		/// enumerators fail after a change.
		/// </summary>
		public IEnumerator<Edge> Edges
		{
			get
			{
				if(edgesenumerator==null) edgesenumerator=new EdgeEnumerator(edgesHash);
				return edgesenumerator;
			}
		}

		/// <summary>
		/// MaxNodeId, MaxEdgeId and NewNodesHash are kept, so ids handed out after Clear keep
		/// counting down from before.
		/// </summary>
		public void Clear()
		{
			Dictionary.Clear();
			NodesHash.Clear();
			edgesHash.Clear();
			Nodes.Clear();
			OutEdgeIndexs.Clear();
			InEdgeIndexs.Clear();
		}
		public SortedDictionary<string,WordSlice> Dictionary=new SortedDictionary<string,WordSlice>() ;

		public delegate void NodeEventHandler(Graph sender, GraphNodeEventType eventtype, Node node);
		public enum GraphNodeEventType
		{
			Add,
			Remove,
			Changed
		}
		public delegate void EdgeEventHandler(Graph sender, GraphEdgeEventType eventtype, Edge edge);
		public enum GraphEdgeEventType
		{
			Add,
			Remove
		}
		public event EdgeEventHandler EdgeEvent;
		/// <summary>
		/// Backing delegate for NodeEvent; EnrollNode and RemoveNode invoke it directly.
		/// </summary>
		private NodeEventHandler t;
		public event NodeEventHandler NodeEvent
		{
			// Synchronized locks on the graph instance while a handler is added or removed.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				t += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				t -= value;
			}
		}
		/// <summary>
		/// Appends the node, gives it a fresh negative id when its id is 0, registers it by id and,
		/// if it has a Value, in the word dictionary, then raises NodeEvent with Add. A repeated
		/// non-zero id makes NodesHash.Add throw.
		/// </summary>
		public Node EnrollNode(Node node)
		{
			node.Index=Nodes.Count;
			if(node.Id==0)
			{
				MaxNodeId--;
				node.Id=MaxNodeId;
				NewNodesHash.Add(node.Id,node);
			}
			// Keeps MaxNodeId at the lowest id seen, so later fresh ids stay below loaded negative
			// ids.
			if(node.Id<MaxNodeId)
				MaxNodeId=node.Id;
			Nodes.Add(node);
			NodesHash.Add(node.Id,node);
			if(node.Value!=null)
				AddDictNode(node);
			if(t!=null)
				t(this, GraphNodeEventType.Add, node);
			return node;
		}
		/// <summary>
		/// Needs the dictionary to hold these labels already; a missing label yields null, and for
		/// a label shared by several nodes the first enrolled is taken. A null IsKindOfNode still
		/// lets the getter fall back to Ontology.
		/// </summary>
		public void ResolveSpecialNodes()
		{
			this.RootNode=this.ResolveNode("[概念]");
			this.IsKindOfNode = this.ResolveNode("是一种");
            WildNode = this.ResolveNode("什么");
		}
		/// <summary>
		/// The relation is the node of the label's word, which the edge's index needs.
		/// </summary>
		public Edge EnrollEdge(int outid,string label,int inid)
		{
			Edge edge=new Edge();
			edge.Value=label;
			edge.Outgoing=(Node)NodesHash[outid];
			edge.Incoming=(Node)NodesHash[inid];
			// The relation node is the first dictionary node carrying the label.
			edge.Ego=ResolveNode(label);
			if(edge.Ego==null)
				throw new Exception("Found no node of relation="+label);
			EnrollEdge(edge);
			return edge;
		}
		/// <summary>
		/// Looks up both endpoints and the relation node by id in NodesHash and throws naming the
		/// missing id before anything is indexed.
		/// </summary>
		public Edge EnrollEdge(int outid,int relationid,int inid)
		{
			Edge e=new Edge();
			e.Outgoing=(Node)NodesHash[outid];
			e.Incoming=(Node)NodesHash[inid];
			e.Ego=(Node)NodesHash[relationid];
			if(e.Outgoing==null)
				throw new Exception("Found no node of outid="+outid);
			if(e.Incoming==null)
				throw new Exception("Found no node of inid="+inid);
			if(e.Ego==null)
				throw new Exception("Found no node of relationid="+relationid);
			EnrollEdge(e);
			return e;
		}
		public bool IsEmpty()
		{
			// Counts edges only; a graph holding nodes but no edges reports empty.
			return edgesHash.Count==0;
		}
		public bool IsHierarchyRelation(Edge edge)
		{
			// Reference comparison with IsKindOfNode, which may come from Ontology.
			return edge.Ego==IsKindOfNode;
		}
		public bool IsHierarchyRelation(string relation)
		{
            // Same label that ResolveSpecialNodes resolves into IsKindOfNode.
            if (relation == "是一种") return true;

			else
			return false;
		}
		/// <summary>
		/// Each dictionary entry collects every node sharing one Value, in enrolment order; the
		/// loop compares references and skips a node already present. A null Value would make
		/// ContainsKey throw, which is why EnrollNode checks it first.
		/// </summary>
		public void AddDictNode(Node node)
		{
			WordSlice slice=null;
			if(Dictionary.ContainsKey(node.Value))
				slice=Dictionary[node.Value] as WordSlice;
			else
			{
				slice=new WordSlice();
				slice.Value = node.Value;
				Dictionary[node.Value]=slice;
			}
			for (int i = 0; i < slice.Count; i++)
			{
				if (slice[i] == node) return;
			}
			slice.Add(node);
		}
		#region IDictionary Members

		void Semantics.IDictionary.InsertWord(string word, string wordtype)
		{
			// The category word must name exactly one node: none throws here, several throw below
			// with each candidate's "H" text listed.
			if (!Dictionary.ContainsKey(wordtype)) throw new DictionaryException("找不到词'" + wordtype + "'!");
			WordSlice nodes = Dictionary[wordtype];
			if (nodes.Count > 1)
			{
				string msg = "词'" + wordtype + "'有歧义:\r\n";
				for (int i = 0; i < nodes.Count; i++)
				{
					msg += nodes[i].ToString("H") + "\r\n";
				}
				throw new DictionaryException(msg);
				
			}
			Node node=nodes[0];
			// An empty list means the word is not yet under this category; the same word under
			// another category is allowed.
			List<Node> newNodes=this.ResolveNodeInCategory(word, node);
			Node newNode=null;
			if(newNodes!=null&&newNodes.Count>0)
				throw new DictionaryException(" word '"+word+"'already exists in '"+wordtype+"'!");
			newNode=new Node(word);
			this.EnrollNode(newNode);
			// Links through the static Edge.ConnectNode, not this graph's ConnectNode, which also
			// passes the edge to EnrollEdge.
			Edge.ConnectNode(newNode, IsKindOfNode, node);
		}

		/// <summary>
		/// Takes out each node of the word under the category, with its edges.
		/// </summary>
		void Semantics.IDictionary.DeleteWord(string word, string wordtype)
		{
			// Throws if the category label has no dictionary node.
			List<Node> nodes = this.ResolveNodeInCategory(word, wordtype);
			for (int i = 0; i < nodes.Count; i++)
			{
				IEnumerator<Edge> edges = new Pyramid.NodeEdgeEnumerator(nodes[i]);
				while (edges.MoveNext())
				{
					// RemoveEdge finds the index buckets through the edge's endpoints and relation
					// node, so it runs before Disconnect.
					RemoveEdge(edges.Current);
					edges.Current.Disconnect();
				}
				RemoveNode(nodes[i]);
			}
		}

		#endregion
		/// <summary>
		/// Returns null only when the relation label has no dictionary node; otherwise EnrollEdge
		/// indexes the edge.
		/// </summary>
		public Edge AddEdge(Node outNode,string relation,Node inNode)
		{
			Edge edge=new Edge();
			edge.Outgoing=outNode;
			edge.Incoming=inNode;
			edge.Value=relation;
			edge.Ego=ResolveNode(relation);
			if(edge.Ego!=null&&EnrollEdge(edge))
				return edge;
			else
				return null;
		}
		/// <summary>
		/// Registers the edge by id, adds it to both relation indexes, creating missing buckets,
		/// then raises EdgeEvent; always returns true. GetEdges throws ArgumentNullException on a
		/// null relation or endpoint, and a repeated id makes edgesHash.Add throw.
		/// </summary>
		public bool EnrollEdge(Edge edge)
		{
			if(edge.Id==0)
			{
				MaxEdgeId--;
				edge.Id=MaxEdgeId;
			}
			edgesHash.Add(edge.Id,edge);
			// With true, GetEdges returns the stored list itself, so adding to it updates the
			// index.
			List<Edge> inlist=GetEdges(edge.Incoming,edge.Ego,Edge.EdgeDirection.Incoming,true);
			inlist.Add(edge);

			List<Edge> outlist=GetEdges(edge.Outgoing,edge.Ego,Edge.EdgeDirection.Outgoing,true);
			outlist.Add(edge);
			if(EdgeEvent!=null)
				EdgeEvent(this, GraphEdgeEventType.Add, edge);
			return true;
		}
		/// <summary>
		/// Connects the two nodes through the relation and enrolls the new edge.
		/// </summary>
		public Edge ConnectNode(Node outgoing,Node relation,Node incoming)
		{
			Edge edge=Edge.ConnectNode(outgoing,relation,incoming);
			EnrollEdge(edge);
			return edge;
		}
		/// <summary>
		/// Sets or overwrites the id entry only; the relation indexes and EdgeEvent are untouched.
		/// </summary>
		public void HashEdge(Edge e)
		{
			edgesHash[e.Id]=e;
		}
		/// <summary>
		/// Only removes edges from neighbours' edge lists; the edge hash and the relation
		/// indexes are left unchanged.
		/// </summary>
		public void CutNode(Node c)//表示图中删除节点
		{
			int i=0;
			// The node's own InEdges and OutEdges are read, not cleared, so the cut node still
			// points at its neighbours.
			for(;i<c.InEdges.Count;i++)
			{
				c.InEdges[i].Outgoing.OutEdges.Remove(c.InEdges[i]);
			}
			for(i=0;i<c.OutEdges.Count;i++)//表示removed掉所有与指出节点所连的边，即所去掉一点的入度与出度.
			{
				c.OutEdges[i].Incoming.InEdges.Remove(c.OutEdges[i]);
			}
            if(Nodes.Contains(c))
			    Nodes.Remove(c);
			NodesHash.Remove(c.Id);
		}
		/// <summary>
		/// Takes the node's out- and in-edges still in edgesHash out of it (the Hashtable indexer
		/// gives null for a missing id, filtering edges already taken), appends all Parents edges
		/// and unlinks parents and children on both sides. Relation indexes are not updated.
		/// </summary>
		public List<Edge> MoveNodeEdges(Node n)//表示从关系边的哈希表中remove掉所有与该节点所连的边。并重新组成关系边的哈希表的key,value。
		{
			List<Edge> list=new List<Edge>();
			int i=0;
			for(;i<n.OutEdges.Count;i++)
			{
				Edge e=n.OutEdges[i];
				if(edgesHash[e.Id]!=null)
				{
					list.Add(e);
					edgesHash.Remove(e.Id);
				}
			}
			for(i=0;i<n.InEdges.Count;i++)
			{
				Edge e=n.InEdges[i];
				if(edgesHash[e.Id]!=null)
				{
					list.Add(e);
					edgesHash.Remove(e.Id);
				}
			}
			list.AddRange(n.Parents);
			// Walks backwards so RemoveAt does not shift entries still to visit; a Parents edge
			// has this node as Outgoing, so the other side is the Incoming node's Children.
			for(i=n.Parents.Count-1;i>=0;i--)
			{
				n.Parents[i].Incoming.Children.Remove(n.Parents[i]);
				n.Parents.RemoveAt(i);
			}
			for(i=n.Children.Count-1;i>=0;i--)
			{
				n.Children[i].Outgoing.Parents.Remove(n.Children[i]);
				n.Children.RemoveAt(i);
			}
			return list;
		}
		/// <summary>
		/// Only collects edges of one side whose Value equals the label exactly, InOut true picking
		/// in-edges; nothing is removed.
		/// </summary>
		public List<Edge> MoveNodeEdges(Node c,string connectiontype,bool InOut,string peertype,bool updown)
		{
			List<Edge> list=new List<Edge>();
			List<Edge> edges=null;
			if(InOut) edges=c.InEdges;
			else edges=c.OutEdges;
			for(int i=0;i<edges.Count;i++)
			{
				Edge edge=edges[i] ;
				if(edge.Value==connectiontype)
				{
					list.Add(edge);
				}
			}
			return list;
		}
		public List<Node> FindNode(Node pattern,bool updown)
		{
			// Tests every node with Match, so it throws while Matcher is unset.
			List<Node> nodes=new List<Node>();
			for(int i=0;i<Nodes.Count;i++)
			{
				var node = Nodes[i];
				if(Match(node,pattern)) 
					nodes.Add(node);
			}
			return nodes;
		}
		public List<Node> FindNode(string value)
		{
			List<Node> nodes=new List<Node>();
			for(int i=0;i<Nodes.Count;i++)
			{
				Node node=Nodes[i];
				if(node.Value==value) 
					nodes.Add(node);
			}
			return nodes;
		}
		public Node ResolveNode(Node src)
		{
			// Candidates are the dictionary nodes sharing src's Value, with src acting as the
			// pattern in MatchNodes; none gives null, exactly one is returned, two or more throw.
			List<Node> nodes = Dictionary.ContainsKey(src.Value) ? Dictionary[src.Value] as List<Node> : null;
			if(nodes==null)
				return null;
			List<Node> nodelist=new System.Collections.Generic.List<Node>();
			for (int i = 0; i < nodes.Count; i++)
			{
				if (MatchNodes(src, nodes[i]))
					nodelist.Add(nodes[i]);
			}
            if (nodelist.Count==0) return null;
            else if (nodelist.Count == 1) return nodelist[0];
            
            else throw new Exception("More than one node matched! More handling is needed!");
		}
        


		public bool MatchNodes(Node src,Node dest)
		{
			return MatchNodes(src, dest, 0);
		}
		/// <summary>
		/// Each out-edge of src whose relation node does not satisfy the Is test below must be met
		/// by an out-edge of dest with the same Value and a recursively matching target; extra dest
		/// edges are ignored. E.g. src colour-&gt;red matches dest with colour-&gt;red and
		/// size-&gt;big, not the other way round.
		/// </summary>
		private bool MatchNodes(Node src,Node dest,int depth)
		{
			// Throws past 20 levels so cyclic edges cannot recurse without end.
			if(depth>20)
				throw new Exception("Dead iteration cycle!");
			int i=0;
			if(src.Value!=dest.Value)
				return false;
			while(i<src.OutEdges.Count)
			{
				Edge edge=src.OutEdges[i];
				if(edge.Ego!=null&&edge.Ego.Is("关系"))
				{
				}
				else
				{
					int j=0;
					for(;j<dest.OutEdges.Count;j++)
					{
						Edge dedge=dest.OutEdges[j];
						if(dedge.Value==edge.Value && MatchNodes(edge.Incoming, dedge.Incoming, depth+1))
							break;
					}
					// j at the end means no dest edge matched this src edge.
					if(j==dest.OutEdges.Count)
					{
						return false;
					}
				}
				i++;
			}
			return true;
		}
		public Node ResolveNode(int nodeid)
		{
			return (Node) NodesHash[nodeid];
		}
		public Node ResolveNode(string label)
		{
			// Gives the earliest enrolled node for the label; RemoveNode drops a slice once it
			// empties, so nodes[0] exists.
			if(Dictionary.ContainsKey(label))
			{
				List<Node> nodes=Dictionary[label];
				return nodes[0];
			}
			else
				return null;
		}
		public List<Node> ResolveNodeInCategory(string label, string category)
		{
			Node cat=ResolveNode(category);
			if(cat==null)
				throw new Exception("Category '"+category+"' is not found in Ontology!");
			return ResolveNodeInCategory(label, cat);
		}
		public List<Node> ResolveNodeInCategory(string label,Node category)
		{
			// Returns an empty list, not null, for an unknown label; membership is decided by
			// Node.Is against the category node.
			List<Node> nodelist=new System.Collections.Generic.List<Node>();
			if(!Dictionary.ContainsKey(label))
				return nodelist ;
			List<Node> nodes=Dictionary[label];
			for(int i=0;i<nodes.Count;i++)
			{
				if(nodes[i].Is(category))
					nodelist.Add(nodes[i]);
			}
			return nodelist;
		}
		/// <summary>
		/// Drops the node from the list, id hash and its dictionary slice, deleting the slice once
		/// empty, then raises NodeEvent with Remove. Edges are left alone, so DeleteWord removes
		/// them first. A Value missing from the dictionary makes the indexer throw.
		/// </summary>
		public void RemoveNode(Node node)
		{
			Nodes.Remove(node);
			NodesHash.Remove(node.Id);
			List<Node> indiclist=Dictionary[node.Value];
			indiclist.Remove(node);
			if(indiclist.Count==0)
				Dictionary.Remove(node.Value);
			if(t!=null)
				t(this, GraphNodeEventType.Remove, node);
		}
		/// <summary>
		/// Moves in-edges, out-edges and parent edges to newNode and points each edge at it.
		/// Walking backwards and inserting at 0 keeps their order ahead of newNode's own: InEdges
		/// [e1,e2] onto [x] become [e1,e2,x]. Children, hashes and relation indexes are not
		/// touched.
		/// </summary>
		public void ReplaceNode(Node previousNode,Node newNode)
		{
			for(int i=previousNode.InEdges.Count-1;i>=0;i--)
			{
				newNode.InEdges.Insert(0,previousNode.InEdges[i] );
				previousNode.InEdges[i].Incoming=newNode;
			}
			previousNode.InEdges.Clear();
			for(int i=previousNode.OutEdges.Count-1;i>=0;i--)
			{
				Edge edge = previousNode.OutEdges[i];
				newNode.OutEdges.Insert(0,edge );
				edge.Outgoing=newNode;
			}
			previousNode.OutEdges.Clear();
			for(int i=previousNode.Parents.Count-1;i>=0;i--)
			{
				Edge edge=previousNode.Parents[i];
				newNode.Parents.Insert(0,edge );
				edge.Outgoing=newNode;
			}
			previousNode.Parents.Clear();

		}
		
		/// <summary>
		/// Any direction other than Outgoing reads InEdgeIndexs. Returns null, not an empty
		/// enumerator, when the node has no indexed edges there.
		/// </summary>
		public NodeEdgeEnumerator GetNodeEdgeEnumerator(Node node,Edge.EdgeDirection direction)
		{
			if(direction==Edge.EdgeDirection.Outgoing)
			{
				if(OutEdgeIndexs.ContainsKey(node.Id))
				{
					SortedList<int,List<Edge>> uppersortedList=OutEdgeIndexs[node.Id];
					return new NodeEdgeEnumerator(uppersortedList.GetEnumerator());
				}
				else
					return null;
			}
			else
			{
				if(InEdgeIndexs.ContainsKey(node.Id))
				{
					SortedList<int,List<Edge>> uppersortedList=InEdgeIndexs[node.Id];
					return new NodeEdgeEnumerator(uppersortedList.GetEnumerator());
				}	
				else
					return null;
			}
	
		}

		public List<Edge> GetEdges(Node node,Node edgetype,Edge.EdgeDirection direction)
		{
			return GetEdges(node, edgetype, direction, false);
		}
		/// <summary>
		/// Two-level lookup in the chosen index, node id then relation-node id. With false a
		/// missing level gives null; with true missing levels are created, so the result is the
		/// stored list, never null.
		/// </summary>
		public List<Edge> GetEdges(Node node,Node edgetype,Edge.EdgeDirection direction,bool ifNotExistThenCreateOne)
		{
			if(node==null||edgetype==null)
				throw new ArgumentNullException();
		
			SortedList<int,SortedList<int,List<Edge>>> edgeindex=null;
			if(direction==Edge.EdgeDirection.Incoming)
				edgeindex=InEdgeIndexs;
			else
				edgeindex=OutEdgeIndexs;

			
			SortedList<int,List<Edge>> validnodedic=null;
			if(edgeindex.ContainsKey(node.Id))
				validnodedic=edgeindex[node.Id];
			else
			{
				if(ifNotExistThenCreateOne)
				{
					validnodedic=new SortedList<int,List<Edge>>();
					edgeindex.Add(node.Id,validnodedic);
				}
				else
					return null;
			}
			
			List<Edge> validnodelist=null;
			if(validnodedic.ContainsKey(edgetype.Id))
				validnodelist=validnodedic[edgetype.Id];
			else
			{
				if(ifNotExistThenCreateOne)
				{
					validnodelist=new System.Collections.Generic.List<Edge>();
					validnodedic.Add(edgetype.Id,validnodelist);
				}
				else
					return null;
			}
			return validnodelist;
		}
		/// <summary>
		/// Yields relation-id/list pairs in ascending relation id; null for an unindexed node or an
		/// unknown direction.
		/// </summary>
		public IEnumerator<KeyValuePair<int,System.Collections.Generic.List<Edge>>> GetEdgeListsEnumerator(Node node,Edge.EdgeDirection direction)
		{
			if(direction==Edge.EdgeDirection.Outgoing)
			{
				if(OutEdgeIndexs.ContainsKey(node.Id))
				{
					SortedList<int,List<Edge>> uppersortedList=OutEdgeIndexs[node.Id];
					return uppersortedList.GetEnumerator();
				}
				else
					return null;
			}
			else if(direction==Edge.EdgeDirection.Incoming)
			{
				if(InEdgeIndexs.ContainsKey(node.Id))
				{
					SortedList<int,List<Edge>> uppersortedList=InEdgeIndexs[node.Id];
					return uppersortedList.GetEnumerator();
				}
				else
					return null;
			}
			else
				return null;
		}
		/// <summary>
		/// Filters the outgoing bucket by target reference; returns null rather than an empty list
		/// when nothing matches.
		/// </summary>
		public List<Edge> GetEdges(Node outgoing,Node relation,Node incoming)
		{
			List<Edge> outgoingedges=GetEdges(outgoing,relation,Edge.EdgeDirection.Outgoing);
			if(outgoingedges==null)
				return null;
			List<Edge> selectededges=new System.Collections.Generic.List<Edge>();
			for(int i=0;i<outgoingedges.Count;i++)
			{
				if(incoming==outgoingedges[i].Incoming)
					selectededges.Add(outgoingedges[i]);
			}
			if(selectededges.Count>0)
				return selectededges;
			else 
				return null;
		}
		/// <summary>
		/// Linear scan over every edge in edgesHash; Reset comes first because the shared
		/// enumerator starts without a position.
		/// </summary>
		public Edge GetEdge(Node subjective,Node predictive)
		{
			Edges.Reset();
			while(Edges.MoveNext())
			{
				if(Edges.Current.Outgoing==subjective
					&& Edges.Current.Ego==predictive)
					return Edges.Current;
			}
			return null;
		}
		/// <summary>
		/// Same scan, matching edges whose relation node's Value is the fixed label tested here and
		/// whose target Is the named attribute.
		/// </summary>
		public Edge GetAttribute(Node node,string attributename)
		{
			Edges.Reset();
			while(Edges.MoveNext())
			{
				if(Edges.Current.Outgoing==node
					&& Edges.Current.Ego.Value=="属性"
					&& Edges.Current.Incoming.Is(attributename))
					return Edges.Current;
			}
			return null;
		}
		/// <summary>
		/// Removes the edge from edgesHash and both indexes, pruning each emptied inner list and
		/// then each emptied per-node map, so GetNodeEdgeEnumerator returns null for a node whose
		/// last edge went. An edge missing from an index is skipped there.
		/// </summary>
		public void RemoveEdge(Edge edge)
		{
			edgesHash.Remove(edge.Id);
			
			List<Edge> nodelist=GetEdges(edge.Outgoing,edge.Ego,Edge.EdgeDirection.Outgoing);
			if(nodelist!=null)
			{
				nodelist.Remove(edge);
				if(nodelist.Count==0)
				{
					SortedList<int,List<Edge>> uppersortedList=OutEdgeIndexs[edge.Outgoing.Id];
					uppersortedList.Remove(edge.Ego.Id);
					if(uppersortedList.Count==0)
						OutEdgeIndexs.Remove(edge.Outgoing.Id);
				}
			}

			List<Edge> innodelist=GetEdges(edge.Incoming,edge.Ego,Edge.EdgeDirection.Incoming);
			if(innodelist!=null)
			{
				innodelist.Remove(edge);
				if(innodelist.Count==0)
				{
					SortedList<int,List<Edge>> uppersortedList=InEdgeIndexs[edge.Incoming.Id];
					uppersortedList.Remove(edge.Ego.Id);
					if(uppersortedList.Count==0)
						InEdgeIndexs.Remove(edge.Incoming.Id);
				}
			}
			if(EdgeEvent!=null)
				EdgeEvent(this, GraphEdgeEventType.Remove, edge);
		}

		#region resolve edge
		public Edge ResolveEdge(Edge edge, bool isparent)
		{
			return ResolveEdge(edge.Outgoing, edge.Value, edge.Incoming, isparent);
		}
		public Edge ResolveEdge(Node outNode, string relation, Node inNode)
		{
			return ResolveEdge(outNode, relation, inNode, false);
		}
		public Edge ResolveEdge(Node outNode, string relation, Node inNode, bool isparent)
		{
			List<Edge> edges = outNode.OutEdges;
			// isparent searches Parents instead of OutEdges; the first edge matching Value and
			// target reference wins.
			if (isparent) edges = outNode.Parents;
			for (int i = 0; i < edges.Count; i++)
			{
				Edge edge = edges[i];
				if (edge.Value == relation && edge.Incoming == inNode) return edge;
			}
			return null;
		}

		#endregion
		#region transitive
		public bool IsTransitive(Node relationtype)
		{
			// Transitive when the relation node has an outgoing edge under
			// Context.SpecialNodes.RelationNodeAttribute pointing at SpecialNodeTransitive.
			List<Edge> edges=relationtype.GetEdges(Context.SpecialNodes.RelationNodeAttribute,Edge.EdgeDirection.Outgoing,false);
			if(edges!=null)
			{
				for(int i=0;i<edges.Count;i++)
				{
					if(edges[i].Incoming==Context.SpecialNodes.SpecialNodeTransitive)
					{
						return true;
					}
				}
			}
			return false;
		}
		#endregion
		/// <summary>
		/// InOut true scans in-edges and tests each edge's Outgoing end against peer, false scans
		/// out-edges against Incoming; a null peer skips that test.
		/// </summary>
		public List<Edge> FindEdges(Node c,string connectiontype,bool InOut,Node peer,bool updown)
		{
			List<Edge> list=new List<Edge>();
			List<Edge> edges=null;
			if(InOut) edges=c.InEdges;
			else edges=c.OutEdges;
			for(int i=0;i<edges.Count;i++)
			{
				Edge edge=edges[i] ;
				if(!edge.Is(connectiontype))
					continue;
				if(peer!=null)
				{
					Node peeranother=null;
					if(InOut) peeranother=edge.Outgoing;
					else peeranother=edge.Incoming;
					if(!Match(peeranother,peer))
						continue;
				}
				list.Add(edge);
			}
			return list;
		}
		#region Matcher
		private bool Match(Node target,Node pattern)
		{
			// A node with an Ego is matched through that Ego.
			if (target.Ego != null) target = target.Ego;
			if (Matcher == null) throw new Exception("Matcher is not set for this graph!");
			return Matcher.Match(target, pattern);
		}
		private bool LabelMatch(string labelPattern,string labelTarget)
		{
			return false;
		}
		#endregion

		#region subgraph
		/// <summary>
		/// The copy shares the same Node and Edge objects and fills only Nodes, NodesHash and
		/// edgesHash; its dictionary and relation indexes stay empty. Passing it to RemoveSubgraph
		/// later removes each edge that existed when it was taken.
		/// </summary>
		public Graph Snapshot()
		{
			Graph subgraph=new Graph();
			subgraph.Nodes.AddRange(Nodes);
			IDictionaryEnumerator hashenum= NodesHash.GetEnumerator();
			while(hashenum.MoveNext())
			{
				subgraph.NodesHash.Add(hashenum.Key,hashenum.Value);
			}
			hashenum= edgesHash.GetEnumerator();
			while(hashenum.MoveNext())
			{
				subgraph.edgesHash.Add(hashenum.Key,hashenum.Value);
			}
			return subgraph;
		}
		/// <summary>
		/// Adds only nodes whose id is new here, resetting each added node's Index to its position
		/// in this graph; edges and dictionary entries are not merged.
		/// </summary>
		public void Merge(Graph srcgraph)
		{
			for(int i=0;i<srcgraph.Nodes.Count;i++)
			{
				Node n=srcgraph.Nodes[i];
				if(NodesHash[n.Id]==null)
				{
					n.Index=Nodes.Count;
					Nodes.Add(n);
					NodesHash.Add(n.Id,n);
				}
			}
		}
		/// <summary>
		/// Calls RemoveEdge here for each edge in the other graph's id hash; nodes stay.
		/// </summary>
		public void RemoveSubgraph(Graph subgraph)
		{
			System.Collections.IEnumerator e=subgraph.edgesHash.GetEnumerator();
			while(e.MoveNext())
			{
				Edge edge=(Edge)((DictionaryEntry)e.Current).Value;
				RemoveEdge(edge);
			}
		}
		#endregion
		#region priority
		/// <summary>
		/// Tries left's ancestors first, so when both orders succeed the result comes from left.
		/// </summary>
		public Node FindCommonAncestor(Node left, Node right)
		{
			Node ancestor=	FindAncestorInNode(left,right);
			if(ancestor==null)
				ancestor = FindAncestorInNode(right, left);
			return ancestor;
		}
		/// <summary>
		/// Depth-first climb from target through its Parents edges, returning the first node,
		/// target included, that child Is. E.g. dog with parent mammal, child cat: cat is no dog
		/// but Is mammal, so mammal is returned; null when the climb runs out.
		/// </summary>
		public Node FindAncestorInNode(Node target, Node child)
		{
			if(child.Is(target))
				return target;
			else
			{
				for(int i=0;i<target.Parents.Count;i++)
				{
					Node foundNode=FindAncestorInNode(target.Parents[i].Incoming,child);
					if(foundNode!=null)
						return foundNode;
				}
				return null;
			}
		}
		/// <summary>
		/// Product of both Depth values to the node given by a^b; each level up halves, so two
		/// siblings one level below it score 0.5 * 0.5 = 0.25. Larger means closer, with 1 for the
		/// same node.
		/// </summary>
		public double SemanticDistance(Node a,Node b)
		{
			if(a==b) return 1;
			else
			{
				Node ancestorNode=a^b;
				return   Depth(a,ancestorNode)*Depth(b,ancestorNode);
			}
		}
		public double Depth(Node sub,Node super)
		{
			double depth=1;
			Node tempNode=sub;
			// Halves once per Parent step until super is reached: two steps give 0.25.
			while(tempNode!=super)
			{
				depth/=2;
                tempNode = tempNode.Parent;
			}
			return depth;
		}
		#endregion
		/// <summary>
		/// Turns one node's per-relation lists into a single edge sequence in ascending relation
		/// id, skipping empty lists.
		/// </summary>
		public class NodeEdgeEnumerator:IEnumerator<Edge>
		{
			private IEnumerator<KeyValuePair<int,List<Edge>>> Enumerator;
			private List<Edge> CurrentListEdge=null;
			private int CurrentIndex;
			
			
			public NodeEdgeEnumerator(IEnumerator<KeyValuePair<int, List<Edge>>> enumerator)
			{
				Enumerator=enumerator;
			}
			
			#region IEnumerator<Edge> Members

			Edge IEnumerator<Edge>.Current
			{
				get { return CurrentListEdge[CurrentIndex]; }
			}

			#endregion

			#region IEnumerator Members

			object IEnumerator.Current
			{
				get { return CurrentListEdge[CurrentIndex]; }
			}

			/// <summary>
			/// First call opens the first list; later calls step within it and, at its end, move to
			/// the next non-empty list. Lists [e1,e2], [], [e3] yield e1, e2, e3.
			/// </summary>
			bool IEnumerator.MoveNext()
			{
				if(CurrentListEdge==null)
				{
					if(!Enumerator.MoveNext())
						return false;
					CurrentListEdge=Enumerator.Current.Value;
					CurrentIndex=0;
					// An empty first list falls through: 0 < Count-1 fails, so the loop below
					// seeks the next non-empty list.
					if(CurrentIndex<CurrentListEdge.Count)
						return true;
				}
				if(CurrentIndex<CurrentListEdge.Count-1)
				{
					CurrentIndex++;
					return true;
				}
				while(Enumerator.MoveNext())
				{
					CurrentListEdge=Enumerator.Current.Value;
					if(CurrentListEdge.Count>0)
					{
						CurrentIndex=0;
						return true;
					}
				}
				return false;
			}

			/// <summary>
			/// Returns to the start state; Current is invalid until the next MoveNext.
			/// </summary>
			void IEnumerator.Reset()
			{
				Enumerator.Reset();
				CurrentListEdge=null;
				CurrentIndex=-1;
			}

			#endregion
			#region IDisposable Members

			void IDisposable.Dispose()
			{
			}

			#endregion
		}

		/// <summary>
		/// Walks edgesHash in Hashtable order, which has no defined sequence; Reset and
		/// GetEnumerator both start a fresh walk over the live table.
		/// </summary>
		public class EdgeEnumerator:IEnumerator<Edge>
		{
			private IDictionaryEnumerator baseEnum;

			protected IDictionaryEnumerator BaseEnum
			{
				get { return baseEnum; }
				set { baseEnum = value; }
			}

			#region IDisposable Members

			void IDisposable.Dispose()
			{
			}

			#endregion
			private Hashtable edgesHash;

			public EdgeEnumerator(Hashtable edgeshash)
			{
				edgesHash = edgeshash;
			}

			#region IEnumerator Members
			public virtual bool MoveNext()
			{
				return baseEnum.MoveNext();
			}

			object IEnumerator.Current
			{
				get { return baseEnum.Value; }
			}

			#endregion

			#region IEnumerator<Edge> Members

			Edge IEnumerator<Edge>.Current
			{
				// The Hashtable enumerator yields DictionaryEntry pairs, hence the unboxing to
				// reach the edge.
				get { return (Edge) ((DictionaryEntry) baseEnum.Current).Value; }
			}

            public void Reset()
            {
                baseEnum = edgesHash.GetEnumerator();
            }
			#endregion

			#region IEnumerable Members

			/// <summary>
			/// Also sets the enumerator this object advances, so a walk can begin here as well as
			/// with Reset.
			/// </summary>
			public IEnumerator GetEnumerator()
			{
				baseEnum = edgesHash.GetEnumerator();
				return baseEnum;
			}

			#endregion
		}
	}
}
