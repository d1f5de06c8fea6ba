/*
 * Holds a semantic network as Conception nodes and Connection links, keeping two views of the
 * nodes in step: the Conceptions list for ordered scans and the Entities table for lookup by Hash.
 * Most queries scan the Connections list and compare ends by reference, so a connection only
 * counts as touching a node if it holds that exact object. ResolveNode is the bridge between
 * networks: it maps a foreign node onto this network's node with the same Hash. MergeSN,
 * MergeConnection and ResolveConnection use it to carry nodes and links across. Snapshot, Minus
 * and RemoveSubSN copy or subtract whole networks.
 */
namespace Semantics.Base
{
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// SemanticNetwork 表示一个语义网络，由结点和连接构成
	/// </summary>
	public class SemanticNetwork
	{
		public void Clear()
		{
			this.Conceptions.Clear();
			this.Entities.Clear();
			this.PatternCorrespondents.Clear();
			this.Connections.Clear();
			this.ConnectionsHashtable.Clear();
		}
		public System.Collections.ArrayList Conceptions = new ArrayList();
		public Hashtable Entities = new Hashtable();
		public Hashtable PatternCorrespondents = new Hashtable();
		public ArrayList Connections = new ArrayList();
		public Hashtable ConnectionsHashtable = new Hashtable();
		/// <summary>
		/// Shallow copy: the new lists and tables hold the same Conception and Connection objects
		/// as this network, and ConnectionsHashtable is left empty.
		/// </summary>
		public SemanticNetwork Snapshot()
		{
			SemanticNetwork sn = new SemanticNetwork();
			sn.Conceptions.AddRange(this.Conceptions);
			sn.Connections.AddRange(this.Connections);
			IDictionaryEnumerator e = this.Entities.GetEnumerator();
			while (e.MoveNext())
			{
				sn.Entities.Add(e.Key, e.Value);
			}
			e = this.PatternCorrespondents.GetEnumerator();
			while (e.MoveNext())
			{
				sn.PatternCorrespondents.Add(e.Key, e.Value);
			}
			return sn;
		}
		/// <summary>
		/// Nodes are removed by Hash key, and the object removed from Conceptions is this network's
		/// own node, not the one held by minus. ArrayList.Remove drops only the first Equals match
		/// for each connection.
		/// </summary>
		public void Minus(SemanticNetwork minus)
		{
			IDictionaryEnumerator e = minus.Entities.GetEnumerator();
			while (e.MoveNext())
			{
				// delete nodes
				object o = this.Entities[e.Key];
				if (o != null)
				{
					this.Conceptions.Remove(o);
					this.Entities.Remove(e.Key);
				}
			}

			e = minus.ConnectionsHashtable.GetEnumerator();
			while (e.MoveNext())
			{
				this.Connections.Remove(e.Value);
			}
			for (int i = 0; i < minus.Connections.Count; i++)
			{
				this.Connections.Remove(minus.Connections[i]);
			}
		}
		/// <summary>
		/// Returns true only when no node with the same Hash was present. AddConception calls
		/// Hashtable.Add, which throws on a duplicate key, so callers that may repeat a node should
		/// come through here.
		/// </summary>
		public bool EnrollNode(Conception node)
		{			
			if (this.Entities[node.Hash] == null)
			{
				this.AddConception(node);
				return true;
			}
			else
				return false;
		}
		public void AddConception(Conception conception)
		{
			this.Conceptions.Add(conception);
			Entities.Add(conception.Hash, conception);
		}
		public void RemoveNode(Conception node)
		{
			this.Conceptions.Remove(node);
			Entities.Remove(node.Hash);
		}
		public Connection MergeConnection(Connection src)
		{
			Conception outgoingNode = this.ResolveNode(src.Outgoing);
			Conception incomingNode = this.ResolveNode(src.Incoming);
			Connection con = new Connection(src.Value, outgoingNode, incomingNode);
			con.IsAccepted = src.IsAccepted;
			con.SourceId = src.SourceId;
			this.Connections.Add(con);
			return con;
		}
		/// <summary>
		/// The connection is appended without any duplicate check, and neither end is registered as
		/// a node.
		/// </summary>
		public Connection AddConnection(Conception outgoing, Conception incoming, string value)
		{
			Connection con = new Connection(value, outgoing, incoming);
			EnrollConnection(con);
			return con;
		}
		/// <summary>
		/// 建立两个Conception之间的关系
		/// </summary>
		/// <param name="outgoinghash">起始点的Hash值</param>
		/// <param name="incominghash">终点的Hash值</param>
		/// <param name="value">两点之间的关系</param>
		/// <returns></returns>
		public Connection AddConnection(string outgoinghash, string incominghash, string value)
		{
			// A Hash not present in Entities yields null, and the connection is still added with
			// that null end.
			Conception outgoing = (Conception)this.Entities[outgoinghash];
			Conception incoming = (Conception)this.Entities[incominghash];
			Connection con = new Connection(value, outgoing, incoming);			
			EnrollConnection(con);
			return con;
		}
		/// <summary>
		/// If a node with the same Hash already exists, it is not added again, and the connection
		/// keeps pointing at its own end objects rather than the existing ones.
		/// </summary>
		public void EnrollConnectionWithEnd(Connection con)
		{
			// 如果没有登记，那么登记进去
			if (this.ResolveNode(con.Outgoing) == null)
				this.AddConception(con.Outgoing);
			if (this.ResolveNode(con.Incoming) == null)
				this.AddConception(con.Incoming);
			EnrollConnection(con);
		}
		public void EnrollConnection(Connection connection)
		{
			this.Connections.Add(connection);
		}
		/// <summary>
		/// Both ends are first mapped to this network's nodes by Hash. Because the comparison is by
		/// reference, a candidate only matches if it links those exact resolved objects and has an
		/// equal Value.
		/// </summary>
		public Connection ResolveConnection(Connection con)
		{
			Conception target = this.ResolveNode(con.Outgoing);
			Conception incoming = this.ResolveNode(con.Incoming);
			for (int i = 0; i < this.Connections.Count; i++)
			{
				Connection cn = (Connection)Connections[i];
				if (cn.Outgoing == target
					&& cn.Incoming == incoming
					&& cn.Value == con.Value)
					return cn;
			}
			return null;
		}
		/// <summary>
		/// 在本网络中找到和refer对应的结点
		/// </summary>
		/// <param name="refer"></param>
		/// <returns></returns>
		public Conception ResolveNode(Conception refer)
		{
			Conception result = (Conception)(Entities[refer.Hash]);
			if(result==null)
			    return null;
			return result;
		}
		/// <summary>
		/// 在网络中是否有和conception相匹配的结点
		/// </summary>
		/// <param name="conception">要匹配的结点</param>
		/// <returns></returns>
		public Conception FindConception(Conception conception)
		{
			IEnumerator ie = Entities.GetEnumerator();
			while (ie.MoveNext())
			{			
			}
			for (int i=0;i<Conceptions.Count; i++)
			{
				Conception target = (Conception)Conceptions[i];
				if (IsMatch(target, conception))
				    return target;
			}
			return null;
		}
		/// <summary>
		/// The target may carry extra attributes, but every attribute of the template must exist on
		/// it with a recursively matching value. For example, a template 苹果{颜色=红} matches a target
		/// 苹果{颜色=红, 大小=大}, but not a target 苹果 that has no 颜色 attribute.
		/// </summary>
		private bool IsMatch(Conception target, Conception template)
		{
			if(target.Value != template.Value)
				return false;

			foreach( ConceptionAttribute attr in template.Attributes)
			{
				ConceptionAttribute tarAttr = target.Attributes[attr.Name];
				if(tarAttr == null)
					return false;
				if(!IsMatch(tarAttr.Value, attr.Value))
					return false;
			}

			return true;
		}
		/// <summary>
		/// 获得结点c的相连连接
		/// </summary>
		/// <param name="c"></param>
		/// <returns></returns>
		public ArrayList GetConceptionConnections(Conception c)
		{
			ArrayList list = new ArrayList();
			for(int i=0;i<this.Connections.Count;i++)
			{
				Connection con= (Connection)(this.Connections[i]);
				if (con.Incoming == c)
					list.Add(con);
				if (con.Outgoing == c)
					list.Add(con);
			}

			return list;
		}
		/// <summary>
		/// Follows only connections whose outgoing end is root. Each one is copied into targetSN,
		/// and the search recurses into an incoming end only if targetSN lacks it yet. That check
		/// stops cycles, but root itself is never added by this method.
		/// </summary>
		public void GetConceptionTree(SemanticNetwork targetSN, Conception root)
		{
			ArrayList list = this.GetConceptionConnections(root, false);
			for (int i=0;i<list.Count;i++)
			{
				Connection c = (Connection)list[i];
				targetSN.EnrollConnection(c);
				if (targetSN.ResolveNode(c.Incoming) == null)
				{
					targetSN.AddConception(c.Incoming);
					this.GetConceptionTree(targetSN, c.Incoming);
				}
			}
		}
		/// <summary>
		/// Ends are tested with Is(c.Value) rather than by reference, so links to any node of that
		/// kind are moved. The loop runs backwards so that RemoveAt does not shift entries not yet
		/// visited, and the returned list is therefore in reverse order.
		/// </summary>
		public List<Connection> MoveConceptionConnections(Conception c)
		{
			List<Connection> list = new List<Connection>();
			for (int i = this.Connections.Count - 1; i >= 0; i--)
			{
				Connection con = (Connection)this.Connections[i];
				if (con.Incoming.Is(c.Value) || con.Outgoing.Is(c.Value))
				{
					Connections.RemoveAt(i);
					list.Add(con);
				}
			}

			return list;
		}
		/// <summary>
		/// 获得结点c作为开始或结尾的Connection
		/// </summary>
		/// <param name="c"></param>
		/// <param name="InOut"></param>
		/// <returns></returns>
		public ArrayList GetConceptionConnections(Conception c, bool InOut)
		{
			ArrayList list = new ArrayList();
			for (int i=0;i<this.Connections.Count;i++)
			{
				Connection con= (Connection)(this.Connections[i]);
				if (InOut)
				{
					if (con.Incoming == c)
						list.Add(con);
				}
				else
				{
					if (con.Outgoing == c)
						list.Add(con);
				}				
			}

			return list;
		}		
		public ArrayList GetConceptionConnections(Conception c, bool InOut,string relationship)
		{
			ArrayList list = new ArrayList();
			for (int i=0;i<this.Connections.Count;i++)
			{
				Connection con= (Connection)(this.Connections[i]);
				if (InOut)
				{
					if (con.Incoming == c && con.Value==relationship)
						list.Add(con);
				}
				else
				{
					if (con.Outgoing == c && con.Value==relationship)
						list.Add(con);
				}				
			}

			return list;
		}
	
		/// <summary>
		/// 获得与Concept相连的指定类型的Connection
		/// </summary>		
		/// <param name="c"></param>
		/// <param name="connectiontype"></param>
		/// <param name="InOut">true为Incoming</param>		
		/// <returns></returns>
		public Connection[] FindConnection(Conception c, string connectiontype,bool InOut,string peertype,bool updown)
		{
			ArrayList list = new ArrayList();
			for (int i=0; i < this.Connections.Count; i++)
			{				
				Connection con= (Connection)(this.Connections[i]);
				// 如果方向不对，不处理
				if ((InOut && con.Incoming != c) || 
					(!InOut && con.Outgoing != c))
					continue;

				if (!con.Is(connectiontype))
					continue;

				// 如果peer不对，不处理
				if (peertype != null)
				{
					Conception peer = con.GetOtherEnd(c);
					if (!peer.Is(peertype))
						continue;	
				}
				
				list.Add(con);
			}

			return (Connection[])list.ToArray(typeof(Connection));
		}
		/// <summary>
		/// 寻找和c同类的结点，搜索方向上是子类，还是父类
		/// </summary>
		/// <param name="c"></param>
		/// <returns></returns>
		public Conception[] FindNode(Conception c, bool updown)
		{
			ArrayList list = new ArrayList();
			for (int i=0; i < this.Conceptions.Count; i++)
			{
				Conception target = (Conception)Conceptions[i];
				if (target.Is(c.Value))
					list.Add(target);
			}

			return (Conception[])list.ToArray(typeof(Conception));
		}
		/// <summary>
		/// Nodes are merged before connections because MergeConnection resolves each end by Hash in
		/// this network. A connection whose end was never added would get a null end.
		/// </summary>
		public void MergeSN(SemanticNetwork srcSN)
		{
			for (int i=0;i<srcSN.Conceptions.Count;i++)
			{
				Conception cp = (Conception)srcSN.Conceptions[i];
				if (this.ResolveNode(cp) == null)
					this.AddConception(cp.Copy());
			}
			for (int i=0;i<srcSN.Connections.Count;i++)
			{
				Connection con = (Connection)srcSN.Connections[i];
				this.MergeConnection(con);
			}
		}
		/// <summary>
		/// After the sub-network's connections are removed, every node left with no connection is
		/// dropped, including nodes that had none before. The backward loop keeps indexes valid
		/// while RemoveNode shrinks Conceptions.
		/// </summary>
		public void RemoveSubSN(SemanticNetwork subSN)
		{
			for (int i=subSN.Connections.Count-1;i>=0;i--)
			{
				this.Connections.Remove(subSN.Connections[i]);
			}

			for (int i=this.Conceptions.Count-1;i>=0;i--)
			{
				Conception cp = (Conception)this.Conceptions[i];
				if (this.GetConceptionConnections(cp).Count == 0)
					this.RemoveNode(cp);
			}
		}
	}
}
