/*
 * Stores a semantic graph of nodes and edges in SQL tables under a schema named by Ontology, and
 * rebuilds the graph from them. LoadGraphFromDatabase reads the Nodes table, then the Edges table,
 * into a Graph. It registers word nodes in the dictionary and hangs parentless nodes under the
 * root. The store methods insert rows through parameterized commands, which are built on first use
 * and then reused, and each call opens and closes the Connection. Other methods flip acceptance
 * flags, move or delete rows, and log provenance rows, treating duplicate-key errors as already
 * recorded.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using Telvenex.Mind;
using Telvenex.Mind.DataAccess;

namespace Pyramid
{
	/// <summary>
	/// Answers ISourceControl visibility queries: nodes report visible without a lookup, and edges
	/// ask a stored procedure.
	/// </summary>
	public sealed class Memory : CoBase, ISourceControl
	{
		private KnowledgeBase.KnowledgeSet KnowledgeSet;
		private SqlCommand sqlSelectCommand1;
		private SqlCommand sqlInsertCommand1;
		private SqlCommand sqlUpdateCommand1;
		private SqlCommand sqlDeleteCommand1;
		/// <summary>
		/// Wired by InitializeComponent to select, insert, update and delete rows of the
		/// SemanticNetwork table.
		/// </summary>
		private SqlDataAdapter sqlAdapterSemanticNetwork;
		private SqlConnection sqlConnection1;
		/// <summary>
		/// Built on the first InsertNode call and reused afterwards, so its table name holds the
		/// Ontology value current at that moment.
		/// </summary>
		private SqlCommand sqlInsertConception;
		private SqlCommand sqlIsNodeVisible;
		private SqlCommand sqlIsEdgeVisible;
		private SqlCommand sqlInsertRelation;
   
		/// <summary>
		/// Schema name that is bracketed into every table and procedure name; change it before the
		/// first insert or visibility call, or cached commands keep the old schema.
		/// </summary>
		public string Ontology = "Knowledge";
		int DomainId = 1;
		/// <summary>
		/// Holds conception-to-parent rows read and written by StoreConceptionHierarchy.
		/// </summary>
		CoConceptions coConceptions = new CoConceptions();

		public Memory()
		{
		}

		public Memory(int domainid)
		{
			DomainId = domainid;
		}
		public Memory(string ontology)
		{
			Ontology = ontology;
		}

		/// <summary>
		/// The node type comes from scanning the trimmed conception: if every character is a digit,
		/// '~' or '.', it becomes a quantity. For example "12.5" becomes a Quantity, "3~7" a
		/// QuantityRange (it contains '~'), and "red" a plain Node. An empty string also passes the
		/// scan and becomes a Quantity. A null IsWord leaves the node's default, and a null Text
		/// leaves Text unset.
		/// </summary>
		private Node RetrieveNode(DataRow row)
		{
			Node N = null;
			string conception = ((string)row["Conception"]).Trim();
			int i;
			for(i=0; i<conception.Length; i++)
			{
				if(!Char.IsDigit(conception[i]) && (conception[i]!='~') && (conception[i] != '.'))
					break;
			}
			if(i == conception.Length)
			{
				int j = conception.IndexOf('~');
				if(j == -1)
					N = new Quantity(conception);
				else
					N = new QuantityRange(conception);
			}
			else
				N = new Node();
			N.Value = conception;
			N.Id = (int)row["NodeId"];
			N.IsAccepted = (bool)row["IsAccepted"];
			N.SourceId = (int)row["SourceId"];
			if(!(row["IsWord"] is DBNull))
				N.IsWord = (bool)row["IsWord"];
			object obj = row["Text"];
			if(!(obj is DBNull))
				N.Text = ((string)obj).Trim();
			return N;
		}
		/// <summary>
		/// Node rows load in NodeId order and edge rows in EdgeId order. Nodes must all be enrolled
		/// first, because each edge resolves its three endpoints by id. An edge naming an unknown
		/// node id aborts the load with an exception. The Tag column is optional and is copied only
		/// when the Nodes table has it.
		/// </summary>
		public void LoadGraphFromDatabase(Graph graph)
		{
			CoBase coSemanticNetwork = new CoBase();
			DataSet dsNodes = new DataSet();
			int nr = coSemanticNetwork.FillDataSetByConditionAndSort("["+Ontology+"].[Nodes]",null,"NodeId",dsNodes);
			bool hastag = dsNodes.Tables[0].Columns["Tag"]!=null;
			for(int i=0; i<dsNodes.Tables[0].Rows.Count; i++)
			{
				DataRow dr = dsNodes.Tables[0].Rows[i];
				Node N = RetrieveNode(dr);
				graph.EnrollNode(N);
				if(hastag)
					N.Tag = dr["Tag"];
				if(N.IsWord)
				{
					// A word node is registered in the dictionary under its text and conception,
					// and the word is linked back to the node.
					Word W = KnowledgeBase.Reference.Dictionary.InsertWord(N.Text, N.Value, null, 0,  0, null);
					W.Node = N;
				}
			}
			// Runs after every node is enrolled and before any edge is connected; the closing loop
			// relies on IsKindOfNode and RootNode, which this step resolves.
			graph.ResolveSpecialNodes();

			DataSet dsEdges = new DataSet();
			nr = coSemanticNetwork.FillDataSetByConditionAndSort("["+Ontology+"].[Edges]",null,"EdgeId",dsEdges);
			for(int i=0; i<dsEdges.Tables[0].Rows.Count; i++)
			{
				DataRow dr = dsEdges.Tables[0].Rows[i];
				Node outgoing = graph.ResolveNode((int)dr["OutId"]);
				Node incoming = graph.ResolveNode((int)dr["InId"]);
				Node relation = graph.ResolveNode((int)dr["RelationId"]);
				if(outgoing==null || incoming==null || relation==null)
					throw new Exception("Invalid Edge!");
				Edge E = Edge.ConnectNode(outgoing, relation, incoming);
				E.Id = (int)dr["EdgeId"];
				graph.EnrollEdge(E);
				E.SourceId = (int)dr["SourceId"];
				E.IsAccepted = (bool)dr["IsAccepted"];
			}
			// Starts at index 1, so Nodes[0] is never attached. Any other node still without a
			// Parent after all edges are connected gets an in-memory is-kind-of edge to RootNode,
			// and that edge is not written to the database.
			for(int i=1; i<graph.Nodes.Count; i++)
			{
				if(graph.Nodes[i].Parent==null)
				{
					Edge E = Edge.ConnectNode(graph.Nodes[i], graph.IsKindOfNode, graph.RootNode);
					graph.EnrollEdge(E);
				}
			}
		}
		public int StoreNode(Node node)
		{
			return StoreNode(node, -1);
		}
		/// <summary>
		/// Returns the identity of the inserted row; the node's own Id is not assigned here.
		/// </summary>
		public int StoreNode(Node conception, int wordsid)
		{
			int nodeId = InsertNode(conception.Value, conception.Text, conception.SourceId, wordsid);
			return nodeId;
		}
		/// <summary>
		/// Makes the stored parent of instance equal to category by adding or updating its
		/// CoConceptions row, with the stored value compared after trimming trailing whitespace. It
		/// then picks, among dictionary words spelled like instance, the one whose conception lies
		/// closest below a common ancestor with category. For example, Generation 5 under a common
		/// ancestor at 3 gives distance 2. Ties keep the earlier word. It throws if no word shares
		/// an ancestor, and returns early if no words exist.
		/// </summary>
		public void StoreConceptionHierarchy(Conception instance, Conception category)
		{
			DataRow dr = coConceptions.GetConception(instance.Text);
			if(dr == null)
			{
				this.coConceptions.AddConception(instance.Text, category.Value);
			}
			else
			{
				string parent = ((string)dr["Parent"]).TrimEnd();
				if(parent != category.Value)
				{
					this.coConceptions.UpdateConceptionParent(instance.Text, category.Value);
				}
			}

			Word[] words = KnowledgeBase.Reference.Dictionary.GetWords(instance.Text);
			if(words.Length == 0)
				return;
			int shortest = -1;
			int index = -1;
			for(int i=0; i<words.Length; i++)
			{
				Conception c = new Conception(words[i].Conception);
				KnowledgeSet.MakeConceptionHierarchy(c);
				Conception common = KnowledgeBase.Reference.ConceptionHierarchy.FindCommonAncestor(category, c);
				if(common == null)
					continue;
				int distance = c.Generation-common.Generation;
				if(shortest == -1)
				{
					shortest = distance;
					index = i;
				}
				else if(distance < shortest)
				{
					shortest = distance;
					index = i;
				}
			}
			if(index == -1)
				throw new Exception("Unexpected!");
			// The winning word is re-pointed to instance, and ModifyWord receives its old
			// conception so the dictionary can locate the entry.
			if(words[index].Conception != instance.Text)
			{
				string conception = words[index].Conception;
				words[index].Conception = instance.Text;
				KnowledgeBase.Reference.Dictionary.ModifyWord(words[index].Text, conception, words[index]);
			}
		}
		/// <summary>
		/// Stores the relation with wordsid -1, as StoreNode(Node) does for nodes.
		/// </summary>
		public int StoreRelation(Edge connection)
		{
			return StoreRelation(connection, -1);
		}
		/// <summary>
		/// The outgoing, incoming and relation nodes must already carry database ids; the new
		/// EdgeId is written back onto the edge.
		/// </summary>
		public int StoreRelation(Edge connection, int wordsid)
		{
			int edgeId = InsertRelation(connection.Outgoing.Id, connection.Incoming.Id, connection.Ego.Id, connection.SourceId, wordsid);
			connection.Id = edgeId;
			return edgeId;
		}
		/// <summary>
		/// Only the database row's InId changes; the in-memory edge keeps its old incoming node.
		/// Returns the result of UpdateField.
		/// </summary>
		public bool MoveNode(Edge edge, Node destination)
		{
			bool res = UpdateField("["+Ontology+"].[Edges]", "InId="+destination.Id, "EdgeId="+edge.Id);
			return res;
		}
		private int InsertNode(string conception, string text, int sourceid,int wordsid)
		{
			if(sqlInsertConception == null)
			{
				sqlInsertConception = new SqlCommand();
				sqlInsertConception.CommandText = "INSERT INTO ["+Ontology+"].[Nodes] (SourceId, Conception, Text, IsAccepted) VALUES(@SourceId, @Conception, @Text, 0);SELECT @NodeId=@@IDENTITY";
				sqlInsertConception.Parameters.AddRange(new SqlParameter[] {
															   new SqlParameter("@NodeId", SqlDbType.Int, 0, "NodeId"),
															   new SqlParameter("@SourceId", SqlDbType.Int, 0, "SourceId"),
															   new SqlParameter("@Conception", SqlDbType.NChar, 0, "Conception"),
															   new SqlParameter("@Text", SqlDbType.NChar, 0, "Text")});
				sqlInsertConception.Connection = Connection;
				sqlInsertConception.Parameters["@NodeId"].Direction = System.Data.ParameterDirection.Output;
			}
			sqlInsertConception.Parameters["@SourceId"].Value = sourceid;
			sqlInsertConception.Parameters["@Conception"].Value = conception;
			if(text==null)
				sqlInsertConception.Parameters["@Text"].Value = DBNull.Value;
			else
			{
				if(text.Length>20)
					sqlInsertConception.Parameters["@Text"].Value = text.Substring(0, 20);
				else
					sqlInsertConception.Parameters["@Text"].Value = text;
			}
			// The connection is opened per call and closed in finally only if it is still open, so
			// a failed Open skips the Close.
			try
			{
				sqlInsertConception.Connection.Open();
				sqlInsertConception.ExecuteNonQuery();
				int nodeId = (int)sqlInsertConception.Parameters["@NodeId"].Value;
				return nodeId;
			}
			catch(Exception e)
			{
				throw e;
			}
			finally
			{
				if (sqlInsertConception.Connection.State == ConnectionState.Open) 
					sqlInsertConception.Connection.Close();
			}
		}
		/// <summary>
		/// Deletes only the Nodes row; edges referring to it are not touched here.
		/// </summary>
		public void RemoveNode(int nodeid)
		{
			ExecuteSql("DELETE FROM ["+Ontology+"].[Nodes] WHERE NodeId="+nodeid);
		}
		public void RemoveEdge(int edgeid)
		{
			ExecuteSql("DELETE FROM ["+Ontology+"].[Edges] WHERE EdgeId="+edgeid);
		}
		/// <summary>
		/// The flag is written as 1 or 0 and then mirrored on the node; if ExecuteSql throws, the
		/// object keeps its old value.
		/// </summary>
		public void AcceptNode(Node node, bool accept)
		{
			string accepted = (accept)?"1":"0";
			ExecuteSql("UPDATE ["+Ontology+"].[Nodes] SET IsAccepted = "+accepted+"WHERE NodeId="+node.Id);
			node.IsAccepted = accept;
		}
		public void AcceptEdge(Edge edge, bool accept)
		{
			string accepted = (accept)?"1":"0";
			ExecuteSql("UPDATE ["+Ontology+"].[Edges] SET IsAccepted = "+accepted+"WHERE EdgeId="+edge.Id);
			edge.IsAccepted = accept;
		}
		/// <summary>
		/// Error 2627 is SQL Server's unique-key violation, so recording the same pair twice
		/// returns quietly; other SQL errors propagate. InDate comes from the server clock.
		/// </summary>
		public void RecordNodeSource(int nodeid, int sourceid, int wordsid)
		{
			try
			{
				ExecuteSql("INSERT INTO ["+Ontology+"].[NodeSource] (NodeId, SourceId, WordsId, InDate, IsRejected) VALUES("+nodeid+","+sourceid+","+wordsid+",getdate(), 0)");
			}
			catch(SqlException e)
			{
				if(e.Number == 2627)
					return;
				throw e;
			}
		}
		/// <summary>
		/// Returns true for any node and source without querying.
		/// </summary>
		bool ISourceControl.IsNodeVisible(int nodeid, int sourceid)
		{
			return true;
		}
		public void RecordEdgeSource(int edgeid, int sourceid, int wordsid)
		{
			try
			{
				ExecuteSql("INSERT INTO ["+Ontology+"].[EdgeSource] (EdgeId, SourceId, WordsId, InDate, IsRejected) VALUES("+edgeid+","+sourceid+","+wordsid+",getdate(), 0)");
			}
			catch(SqlException e)
			{
				if(e.Number == 2627)
					return;
				throw e;
			}
		}
		bool ISourceControl.IsEdgeVisible(int edgeid, int sourceid)
		{
			if(sqlIsEdgeVisible == null)
			{
				sqlIsEdgeVisible = new SqlCommand("["+Ontology+"].[IsEdgeVisible]", Connection);
				sqlIsEdgeVisible.CommandType = System.Data.CommandType.StoredProcedure;
				sqlIsEdgeVisible.Parameters.AddRange(new SqlParameter[] {
															 new SqlParameter("@EdgeId", SqlDbType.Int, 0, "EdgeId"),
															 new SqlParameter("@SourceId", SqlDbType.Int, 0, "SourceId"),
															 new SqlParameter("@Visible", SqlDbType.Bit, 0, "@Visible")});
				sqlIsEdgeVisible.Parameters["@Visible"].Direction = System.Data.ParameterDirection.Output;
			}
			sqlIsEdgeVisible.Parameters["@EdgeId"].Value = edgeid;
			sqlIsEdgeVisible.Parameters["@SourceId"].Value = sourceid;
			try
			{
				sqlIsEdgeVisible.Connection.Open();
				sqlIsEdgeVisible.ExecuteNonQuery();
				bool res = (bool)sqlIsEdgeVisible.Parameters["@Visible"].Value;
				return res;
			}
			catch(Exception e)
			{
				throw e;
			}
			finally
			{
				if (sqlIsEdgeVisible.Connection.State == ConnectionState.Open) 
					sqlIsEdgeVisible.Connection.Close();
			}
		}
		private int InsertRelation(int outid, int inid, int relationid, int sourceid, int wordsid)
		{
			if(sqlInsertRelation == null)
			{
				sqlInsertRelation = new SqlCommand();
				sqlInsertRelation.CommandText = "INSERT INTO ["+Ontology+"].[Edges] (SourceId, OutId, InId, RelationId, IsAccepted) VALUES(@SourceId, @OutId, @InId, @RelationId, 0);SELECT @EdgeId=@@IDENTITY";
				sqlInsertRelation.Parameters.AddRange(new SqlParameter[] {
															   new SqlParameter("@EdgeId", SqlDbType.Int, 0, "EdgeId"),
															   new SqlParameter("@SourceId", SqlDbType.Int, 0, "SourceId"),
															   new SqlParameter("@OutId", SqlDbType.Int, 0, "OutId"),
															   new SqlParameter("@InId", SqlDbType.Int, 0, "InId"),
															   new SqlParameter("@RelationId", SqlDbType.Int, 0, "RelationId")});
				sqlInsertRelation.Connection = Connection;
				sqlInsertRelation.Parameters["@EdgeId"].Direction = System.Data.ParameterDirection.Output;
			}
			sqlInsertRelation.Parameters["@SourceId"].Value = sourceid;
			sqlInsertRelation.Parameters["@OutId"].Value = outid;
			sqlInsertRelation.Parameters["@InId"].Value = inid;
			sqlInsertRelation.Parameters["@RelationId"].Value = relationid;
			try
			{
				sqlInsertRelation.Connection.Open();
				sqlInsertRelation.ExecuteNonQuery();
				int edgeid = (int)sqlInsertRelation.Parameters["@EdgeId"].Value;
				return edgeid;
			}
			catch(Exception e)
			{
				throw e;
			}
			finally
			{
				if (sqlInsertRelation.Connection.State == ConnectionState.Open) 
					sqlInsertRelation.Connection.Close();
			}
		}
		/// <summary>
		/// Builds adapter commands over the SemanticNetwork table using the Ontology value current
		/// at call time. The insert and update SQL text comes from the class's resources.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Memory));
			this.sqlSelectCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlInsertCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlUpdateCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlDeleteCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlAdapterSemanticNetwork = new System.Data.SqlClient.SqlDataAdapter();
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
	
			this.sqlSelectCommand1.CommandText = "SELECT ["+Ontology+"].[SemanticNetwork].*\r\nFROM ["+Ontology+"].[SemanticNetwork]";
			this.sqlSelectCommand1.Connection = this.sqlConnection1;

			this.sqlInsertCommand1.CommandText = ((string)(resources.GetObject("sqlInsertCommand1.CommandText")));
			this.sqlInsertCommand1.Connection = this.sqlConnection1;
			this.sqlInsertCommand1.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
																									new System.Data.SqlClient.SqlParameter("@Outgoing", System.Data.SqlDbType.NChar, 0, "Outgoing"),
																									new System.Data.SqlClient.SqlParameter("@Incoming", System.Data.SqlDbType.NChar, 0, "Incoming"),
																									new System.Data.SqlClient.SqlParameter("@Relation", System.Data.SqlDbType.NChar, 0, "Relation")});

			this.sqlUpdateCommand1.CommandText = ((string)(resources.GetObject("sqlUpdateCommand1.CommandText")));
			this.sqlUpdateCommand1.Connection = this.sqlConnection1;
			this.sqlUpdateCommand1.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
																									new System.Data.SqlClient.SqlParameter("@Outgoing", System.Data.SqlDbType.NChar, 0, "Outgoing"),
																									new System.Data.SqlClient.SqlParameter("@Incoming", System.Data.SqlDbType.NChar, 0, "Incoming"),
																									new System.Data.SqlClient.SqlParameter("@Relation", System.Data.SqlDbType.NChar, 0, "Relation"),
																									new System.Data.SqlClient.SqlParameter("@Original_Outgoing", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Outgoing", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@Original_Incoming", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Incoming", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@Original_Relation", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Relation", System.Data.DataRowVersion.Original, null)});

			this.sqlDeleteCommand1.CommandText = "DELETE FROM ["+Ontology+"].[SemanticNetwork] WHERE (([Outgoing] = @Original_Outgoing) AND ([Incoming] = @Original_Incoming) AND ([Relation] = @Original_Relation))";
			this.sqlDeleteCommand1.Connection = this.sqlConnection1;
			this.sqlDeleteCommand1.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
																									new System.Data.SqlClient.SqlParameter("@Original_Outgoing", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Outgoing", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@Original_Incoming", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Incoming", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@Original_Relation", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Relation", System.Data.DataRowVersion.Original, null)});
			// 
			// sqlAdapterSemanticNetwork
			// 
			this.sqlAdapterSemanticNetwork.DeleteCommand = this.sqlDeleteCommand1;
			this.sqlAdapterSemanticNetwork.InsertCommand = this.sqlInsertCommand1;
			this.sqlAdapterSemanticNetwork.SelectCommand = this.sqlSelectCommand1;
			this.sqlAdapterSemanticNetwork.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
																												new System.Data.Common.DataTableMapping("Table", "["+Ontology+"].[SemanticNetwork", new System.Data.Common.DataColumnMapping[] {
																																																	   new System.Data.Common.DataColumnMapping("Outgoing", "Outgoing"),
																																																	   new System.Data.Common.DataColumnMapping("Incoming", "Incoming"),
																																																	   new System.Data.Common.DataColumnMapping("Relation", "Relation")})});
			this.sqlAdapterSemanticNetwork.UpdateCommand = this.sqlUpdateCommand1;
			// 
			// sqlConnection1
			// 
			this.sqlConnection1.ConnectionString = @"Data Source=localhost\SQLExpress;Initial Catalog=IntelliAgent;Integrated Security=True";
			this.sqlConnection1.FireInfoMessageEventOnUserErrors = false;
		}
	}
}
