/*
 * Stores conceptions and the connections between them. Conceptions keeps insertion order, and
 * Entities indexes the same objects by Hash; AddConception and RemoveNode keep the two in step.
 * Connections is a plain list. Lookups resolve an endpoint to this network's own conception
 * through its Hash, then compare by reference. Merging, subtracting and snapshotting share these
 * objects rather than cloning them, except that MergeSN adds copies of conceptions it lacks.
 */
using System.Collections;
using System.Collections.Generic;

namespace Telvenex.Mind
{
	public class SemanticNetwork
	{
		public ArrayList Conceptions=new ArrayList();
		public Hashtable Entities=new Hashtable();
		public Hashtable PatternCorrespondents=new Hashtable();
		public ArrayList Connections=new ArrayList();
		public Hashtable ConnectionsHashtable=new Hashtable();
		
		public void Clear()
		{
			this.Conceptions.Clear();
			this.Entities.Clear();
			this.PatternCorrespondents.Clear();
			this.Connections.Clear();
			this.ConnectionsHashtable.Clear();
		}
		/// <summary>
		/// Shallow copy: the new lists and tables hold the same conception and connection objects,
		/// and ConnectionsHashtable is not copied.
		/// </summary>
		public SemanticNetwork Snapshot()
		{
			SemanticNetwork sn=new SemanticNetwork();
			sn.Conceptions.AddRange(this.Conceptions);
			sn.Connections.AddRange(this.Connections);
			IDictionaryEnumerator ide=this.Entities.GetEnumerator();
			while(ide.MoveNext())
			{
				sn.Entities.Add(ide.Key,ide.Value);
			}
			ide=this.PatternCorrespondents.GetEnumerator();
			while(ide.MoveNext())
			{
				sn.PatternCorrespondents.Add(ide.Key,ide.Value);
			}
			return sn;

		}
		/// <summary>
		/// Removes entities whose hashes appear in minus, then drops connections listed either in
		/// minus's hashtable or in its list.
		/// </summary>
		public void Minus(SemanticNetwork minus)
		{
			IDictionaryEnumerator ide=minus.Entities.GetEnumerator();
			while(ide.MoveNext())
			{
				object obj=this.Entities[ide.Key];
				if(obj!=null)
				{
					this.Conceptions.Remove(obj);
					this.Entities.Remove(ide.Key);
				}
			}
			ide=minus.ConnectionsHashtable.GetEnumerator();
			while(ide.MoveNext())
			{
				this.Connections.Remove(ide.Value);
			}
			for(int i=0;i<minus.Connections.Count;i++)
			{
				this.Connections.Remove(minus.Connections[i]);
			}
		}

		/// <summary>
		/// Deduplicates by Hash: a conception whose hash is already present is not added, and false
		/// is returned.
		/// </summary>
		public bool EnrollNode(Conception node)
		{
			if(this.Entities[node.Hash]==null)
			{
				this.AddConception(node);
				return true;
			}
			else
				return false;

		}

		/// <summary>
		/// Hashtable.Add throws on a duplicate Hash, so callers that may repeat a conception should
		/// go through EnrollNode.
		/// </summary>
		public void AddConception(Conception conception)
		{
			Conceptions.Add(conception);
			Entities.Add(conception.Hash,conception);
			
		}
		public void RemoveNode(Conception node)
		{
			Conceptions.Remove(node);
			Entities.Remove(node.Hash);
		}
		/// <summary>
		/// Rebinds both ends to this network's conceptions of the same Hash, so the ends must
		/// already be present or they become null; the copy is always appended.
		/// </summary>
		public Connection MergeConnection(Connection src)
		{
			Conception o=ResolveNode(src.Outgoing);
			Conception ic=ResolveNode(src.Incoming);
			Connection con=new Connection(src.Value,o,ic);
			con.IsAccepted=src.IsAccepted;
			con.SourceId=src.SourceId;
			Connections.Add(con);
			return con;
		}
		public Connection AddConnection(Conception outgoing,Conception incoming,string value)
		{
			Connection con=new Connection(value,outgoing,incoming);
			EnrollConnection(con);
			return con;
		}
		public Connection AddConnection(string outgoinghash,string incominghash,string value)
		{
			// A hash missing from Entities gives a null end, because the Hashtable indexer returns
			// null.
			Conception outgoing=(Conception) Entities[outgoinghash];
			Conception incoming=(Conception) Entities[incominghash];
			Connection con=new Connection(value,outgoing,incoming);
			EnrollConnection(con);
			return con;
		}

		public void EnrollConnectionWithEnd(Connection con)
		{
			if(ResolveNode(con.Outgoing)==null)
				AddConception(con.Outgoing);
			if(ResolveNode(con.Incoming)==null)
				AddConception(con.Incoming);
			EnrollConnection(con);

		}
		public void EnrollConnection(Connection connection)
		{
			Connections.Add(connection);
		}

		/// <summary>
		/// Finds an existing connection with the same Value whose ends are, by reference, this
		/// network's resolved ends.
		/// </summary>
		public Connection ResolveConnection(Connection con)
		{
			Conception o=ResolveNode(con.Outgoing);
			Conception i=ResolveNode(con.Incoming);
			for(int j=0;j<Connections.Count;j++)
			{
				Connection fact=(Connection) Connections[j];
				if(fact.Outgoing==o && fact.Incoming==i && fact.Value==con.Value)
					return fact;
			}
			return null;
		}
		public Conception ResolveNode(Conception refer)
		{
			object conception=Entities[refer.Hash];
			if(conception==null)
				return null;
			else
				return (Conception) conception;

		}
		public Conception FindConception(Conception conception)
		{
			for(int i=0;i<Conceptions.Count;i++)
			{
				Conception target=(Conception) Conceptions[i];
				if(IsMatch(target,conception))
					return target;
			}
			return null;
		}
		/// <summary>
		/// Recursive: every attribute of the template must exist on the target with a matching
		/// value, while extra target attributes are ignored.
		/// </summary>
		private bool IsMatch(Conception target,Conception template)
		{
			if(target.Value!=template.Value)
				return false;
			foreach(ConceptionAttribute ca in template.Attributes)
			{
				ConceptionAttribute tar=target.Attributes[ca.Name];
				if(tar==null)
					return false;
				if(!IsMatch(tar.Value,ca.Value))
					return false;
			}
			return true;
		}


		public List<Connection> MoveConceptionConnections(Conception c)
		{
			List<Connection> removedConnections=new List<Connection>();
			// Iterates backwards so that RemoveAt does not skip the element shifted into index i;
			// matching uses Is on the conception's Value, not reference equality.
			for(int i=Connections.Count-1;i>=0;i--)
			{
				Connection fact=(Connection) Connections[i];
                if (fact.Incoming.Is(c.Value) || fact.Outgoing.Is(c.Value))
				{
					Connections.RemoveAt(i);
					removedConnections.Add(fact);
				}
			}
			return removedConnections;
		}
		public ArrayList GetConceptionConnections(Conception c)
		{
			ArrayList connections=new ArrayList();
			for(int i=0;i<Connections.Count;i++)
			{
				Connection fact=(Connection) Connections[i];
				// A connection whose two ends are both c is added twice.
				if(fact.Incoming==c)
					connections.Add(fact);
				if(fact.Outgoing==c)
					connections.Add(fact);
			}
			return connections;
		}
		/// <summary>
		/// 得到概念的连接树
		/// </summary>
		/// <param name="targetSN">得到的连接树加入targetSN</param>
		/// <param name="root">连接树的起始概念</param>
		public void GetConceptionTree(SemanticNetwork targetSN,Conception root)
		{
			// Follows only outgoing connections, and recurses only into a target not yet in
			// targetSN, which stops on cycles; the root itself is not added.
			ArrayList connections=GetConceptionConnections(root,false);
			for(int i=0;i<connections.Count;i++)
			{
				Connection connection=(Connection) connections[i];
				targetSN.EnrollConnection(connection);
				if(targetSN.ResolveNode(connection.Incoming)==null)
				{
					targetSN.AddConception(connection.Incoming);
					GetConceptionTree(targetSN,connection.Incoming);
				}
			}
		}
		public ArrayList GetConceptionConnections(Conception c,bool InOut)
		{
			ArrayList connections=new ArrayList();
			for(int i=0;i<Connections.Count;i++)
			{
				Connection fact=(Connection) Connections[i];
				if(InOut)
				{
					if(fact.Incoming==c)
						connections.Add(fact);
				}
				else
				{
					if(fact.Outgoing==c)
						connections.Add(fact);

				}
			}
			return connections;
		}
		
		public ArrayList GetConceptionConnections(Conception c,bool InOut,string relationship)
		{
			ArrayList connections=new ArrayList();
			for(int i=0;i<Connections.Count;i++)
			{
				Connection fact=(Connection) Connections[i];
				if(InOut)
				{
					if(fact.Incoming==c && fact.Value==relationship)
						connections.Add(fact);
				}
				else
				{
					if(fact.Outgoing==c && fact.Value==relationship)
						connections.Add(fact);

				}
			}
			return connections;
		}
		/// <summary>
		/// 搜索和指定概念、方向、关系相关联的连接线,指定相关的概念及方向
		/// </summary>
		/// <param name="c">指定的概念</param>
		/// <param name="InOut">true:指定的概念是被连接的，false:指定的概念是连接者</param>
		/// <param name="connectiontype">指定的关系</param>
		/// <param name="peertype">指定的被连接的概念,null时不限制</param>
		public Connection[] FindConnection(Conception c,string connectiontype,bool InOut,string peertype,bool updown)
		{
			ArrayList connections=new ArrayList();
			for(int i=0;i<Connections.Count;i++)
			{
				Connection fact=(Connection) Connections[i];
				// InOut chooses whether c must be the incoming or the outgoing end, and a null
				// peertype skips the check on the other end.
				if(InOut && fact.Incoming!=c)
					continue;
				if(!InOut && fact.Outgoing!=c)
					continue;
				if(!fact.Is(connectiontype))
					continue;
				if(peertype!=null)
				{
					Conception target=fact.GetOtherEnd(c);
					if(target.Is(peertype)==false)
						continue;
				}
				connections.Add(fact);
			}
			return (Connection []) connections.ToArray(typeof(Connection));
		}
		/// <summary>
		/// 在概念空间中搜索,返回和指定概念相同value的概念。
		/// </summary>
		/// <param name="c">指定的概念</param>
		public Conception[] FindNode(Conception c,bool updown)
		{
			ArrayList conceptions=new ArrayList();
			for(int i=0;i<Conceptions.Count;i++)
			{
				Conception fact=(Conception) Conceptions[i];
				if(fact.Is(c.Value))
				{
					conceptions.Add(fact);
				}
			}
			return (Conception []) conceptions.ToArray(typeof(Conception));
		}

		/// <summary>
		/// 把一个语义网络合并到本语义网络
		/// </summary>
		/// <param name="srcSN">被合并的语义网络</param>
		public void MergeSN(SemanticNetwork srcSN)
		{
			//合并所有的点，只是把点加入，但是不合并连线
			for(int i=0;i<srcSN.Conceptions.Count;i++)
			{
				Conception srcNode=(Conception) srcSN.Conceptions[i];
				if(ResolveNode(srcNode)==null)
				{
					AddConception(srcNode.Copy());
				}
			}
			//合并所有的连线
			for(int i=0;i<srcSN.Connections.Count;i++)
			{
				Connection srcFact=(Connection) srcSN.Connections[i];
				MergeConnection(srcFact);
			}
		}
		/// <summary>
		/// 从语义网络中删除子语义网络
		/// </summary>
		/// <param name="subSN"></param>
		public void RemoveSubSN(SemanticNetwork subSN)
		{
			for(int i=subSN.Connections.Count-1;i>=0;i--)
			{
				// Connections are removed first so that the pruning below sees the reduced set;
				// any conception left with no connections is removed, including ones that never
				// came from subSN.
				Connections.Remove(subSN.Connections[i]);
			}
			for(int i=Conceptions.Count-1;i>=0;i--)
			{
				Conception c=(Conception) Conceptions[i];
				//孤立无依的节点就是冗余的知识
				if(GetConceptionConnections(c).Count==0)
					RemoveNode(c);
			}
			
		}

	}
}
