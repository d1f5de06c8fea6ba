namespace KnowledgeBase.Pattern
{
	using System;
	using System.Data;
	using System.Web;
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using System.Windows.Forms;
	using System.Data.SqlClient;

	using Telvenex.Mind.DataAccess;
	using Pyramid;
	using Telvenex.Mind;
	using Reference = KnowledgeBase.Reference;

	public sealed class CoSNPattern : CoBase
	{
		private KnowledgeSet KnowledgeSet;
		private SqlCommand sqlSelectCommand1;
		private SqlCommand sqlInsertCommand1;
		private SqlCommand sqlUpdateCommand1;
		private SqlCommand sqlDeleteCommand1;
		private SqlDataAdapter sqlAdapterSNEdge;
		private SqlConnection sqlConnection1;

		public CoSNPattern ()
		{
		}

		/// <summary>
		/// Load the nodes and edges of a pattern from relational database into the graph.
		/// </summary>
		/// <param name="patternid"></param>
		/// <param name="sn"></param>
		public void LoadFromDatabase (int patternid, Graph sn)
		{
			CoBase co = new CoBase ();
			DataSet ds = new DataSet ();
			// The pattern id is an int, so concatenating it into the filter cannot inject text;
			// only this pattern's nodes come back.
			co.FillDataSetWithCondition ("[Pattern].[PatternNode]", "PatternId=" + patternid, ds);
			for (int i = 0; i < ds.Tables [0].Rows.Count; i ++)
			{
				DataRow newRow = ds.Tables [0].Rows [i];
				Node node = new Node ();
				node.Id = (int) newRow ["NodeId"];
				// The columns are fixed-width NChar, so values come back space-padded and are
				// trimmed before use.
				node.Value = ((string) newRow ["Conception"]).Trim ();
				// Text is nullable in the table; a DBNull leaves node.Text at its default.
				object text = newRow ["Text"];
				if (!(text is DBNull))
					node.Text = ((string)text).Trim();

				// Every node must be enrolled before the edge loop runs, because edges find their
				// endpoints by NodeId through ResolveNode.
				sn.EnrollNode (node);
			}
			
			DataSet dsSNEdge = new DataSet ();
			int size2 = co.FillDataSetWithCondition ("[Pattern].[PatternEdge]", "PatternId=" + patternid, dsSNEdge);
			for (int i = 0; i < dsSNEdge.Tables [0].Rows.Count; i ++)
			{
				DataRow newRow = dsSNEdge.Tables [0].Rows [i];
				Edge sne = new Edge ();
				sne.Outgoing = sn.ResolveNode ((int) newRow ["OutId"]);
				sne.Incoming = sn.ResolveNode ((int) newRow ["InId"]);
				// The edge label is taken from the ontology by the relation name that
				// StoreRelation writes, not from the graph being built.
				sne.Ego = Reference.KnowledgeSet.Ontology.ResolveNode (((string) newRow ["Relation"]).Trim ());
				sn.EnrollEdge (sne);
			}
		}

		SqlCommand sqlInsertPattern;
		CoConceptions coConceptions = new CoConceptions ();

		/// <summary>
		/// Returns the pattern node's new id; the node keeps its own Id (it may be a node of the
		/// loaded ontology), so the pattern's edges are stored by the returned ids.
		/// </summary>
		public int StoreConception (int patternid, Node conception)
		{
			return InsertConception (patternid, null, conception.Value, conception.Text);
		}

		public void StoreConceptionHierarchy (Node instance, Node category)
		{
			/* 概念结构表 */
			DataRow rowConceptions = this.coConceptions.GetConception (instance.Text);
			if (rowConceptions == null)
			{
				this.coConceptions.AddConception (instance.Text, category.Value);
			}
			else if (((string) rowConceptions ["Parent"]).TrimEnd () != category.Value)
			{
				this.coConceptions.UpdateConceptionParent (instance.Text, category.Value);
			}

			/* 词典 */
			Word [] arrWords = Reference.Dictionary.GetWords (instance.Text);
			// With no dictionary words, the hierarchy change above is kept and the dictionary is
			// left untouched.
			if (arrWords.Length == 0)
				return;

			int depth = - 1;
			int proper = - 1;
			for (int i = 0; i < arrWords.Length; i ++)
			{
				Conception con = new Conception (arrWords [i].Conception);
				Reference.KnowledgeSet.MakeConceptionHierarchy (con);
				// Words whose conception shares no ancestor with the category are passed over.
				Conception ortho = Reference.ConceptionHierarchy.FindCommonAncestor (new Conception (category), con);
				if (ortho == null)
					continue;

				int d = con.Generation - ortho.Generation;
				// The first candidate is always taken; later ones replace it only when strictly
				// shallower, so ties keep the earliest word.
				if (depth == - 1)
				{
					depth = d;
					proper = i;
				}
				else if (d < depth)
				{
					depth = d;
					proper = i;
				}
			}
			if (proper == - 1)
				throw new Exception ("Unexpected!");
			Word word = arrWords [proper];
			// The word is rewritten only when it points elsewhere; the old conception is passed so
			// the existing entry can be found.
			if (word.Conception != instance.Text)
			{
				string oldCon = word.Conception;
				word.Conception = instance.Text;
				Reference.Dictionary.ModifyWord (word.Text, oldCon, word);
			}
		}

		public void StoreRelation (int patternid, Edge connection, Dictionary<Node, int> ids)
		{
			this.InsertRelation (patternid, ids [connection.Outgoing], ids [connection.Incoming], connection.Value);
		}

		#region Read/Write from Database

		/// <summary>
		/// Load a specified pattern.
		/// </summary>
		/// <param name="patternid"></param>
		/// <returns></returns>
		public Graph LoadSNPattern (int patternid)
		{
			Graph sn = new Graph ();
			LoadFromDatabase (patternid, sn);
			return sn;
		}

		/// <summary>
		/// Store a pattern into database.
		/// </summary>
		/// <param name="label"></param>
		/// <param name="sn"></param>
		public void SaveSNPattern (string label, Graph sn)
		{
			// Insert order matters: the pattern row gives the id, all nodes are stored next so
			// each gets its pattern node id, and only then are edges stored using those ids.
			int patternid = InsertPattern (label, null);

			Dictionary<Node, int> ids = new Dictionary<Node, int> ();
			for (int i = 0; i < sn.Nodes.Count; i ++)
			{
				ids [sn.Nodes [i]] = this.StoreConception (patternid, sn.Nodes [i]);
			}

			// Each edge is stored once, from the node whose OutEdges list holds it.
			for (int i = 0; i < sn.Nodes.Count; i ++)
			{
				for (int j = 0; j < sn.Nodes [i].OutEdges.Count; j ++)
				{
					StoreRelation (patternid, sn.Nodes [i].OutEdges [j], ids);
				}
			}
		}

		/// <summary>
		/// Deletes the patterns (ids separated by commas, e.g. "3,7,12"), each with its nodes and
		/// edges.
		/// </summary>
		public void DeleteSNPatterns (string idlist)
		{
			foreach (string id in idlist.Split (','))
			{
				SqlCommand command = new SqlCommand ("DELETE FROM [Pattern].[PatternEdge] WHERE PatternId=@Id;" +
					"DELETE FROM [Pattern].[PatternNode] WHERE PatternId=@Id;" +
					"DELETE FROM [Pattern].[SNPattern] WHERE SNPatternId=@Id", Connection);
				command.Parameters.Add ("@Id", SqlDbType.Int).Value = Convert.ToInt32 (id);
				try
				{
					Connection.Open ();
					command.ExecuteNonQuery ();
				}
				finally
				{
					Connection.Close ();
				}
			}
		}

		/// <summary>
		/// Insert a pattern into [Pattern].[SNPattern].
		/// </summary>
		/// <param name="label"></param>
		/// <param name="text"></param>
		/// <returns></returns>
		private int InsertPattern (string label, string text)
		{
			// The command is built once per instance and reused; only parameter values change
			// between calls.
			if (this.sqlInsertPattern == null)
			{
				// Create the Insert Command object
				this.sqlInsertPattern = new SqlCommand ();
				// Set the Insert Command object attributes...
				this.sqlInsertPattern.CommandText = "INSERT INTO [Pattern].[SNPattern] (Label, Text) VALUES(@Label, @Text);SET @PatternId=@@IDENTITY" ;
				// Add the Insert Parameters

				this.sqlInsertPattern.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
																										new System.Data.SqlClient.SqlParameter("@PatternId", System.Data.SqlDbType.Int, 0, "PatternId"),
			                                                                         new System.Data.SqlClient.SqlParameter("@Label", System.Data.SqlDbType.NChar, 0, "Label"),
			                                                                         new System.Data.SqlClient.SqlParameter("@Text", System.Data.SqlDbType.NChar, 0, "Text")});
				// Set the Insert Command Connection object refernces...
                this.sqlInsertPattern.Connection = this.Connection;
			}

			// Because this query will be called continually using the same
			// parameter, it's a good idea to set your parameter.Direction = ParmeterDirection.Output.
			// IMO, a query should never be called continually, but
			// we're using it to get the PK for the row.  In other words, if your
			// query is returning the PK of the row, this kind of resembles a
			// stored procedure that uses...
			// INSERT MyTable Title
			// VALUES (@Title)
			// SELECT @TitleID=@@Identity
			this.sqlInsertPattern.Parameters ["@PatternId"].Direction = ParameterDirection.Output;

			// Set Parameters
			this.sqlInsertPattern.Parameters ["@Label"].Value = label;
			// A null text is sent as DBNull, since a null Value on a SqlParameter is not sent as
			// SQL NULL.
			if (text == null)
				this.sqlInsertPattern.Parameters ["@Text"].Value = DBNull.Value;
			else
				this.sqlInsertPattern.Parameters ["@Text"].Value = text;

			try
			{
				// Open connection and execute insert
				this.sqlInsertPattern.Connection.Open();
				this.sqlInsertPattern.ExecuteNonQuery();

				// The output parameter is filled only after ExecuteNonQuery completes, so it is
				// read there.
				return (int) this.sqlInsertPattern.Parameters ["@PatternId"].Value;
			}
			catch (Exception err)
			{
				throw err;
			}
			finally
			{
				// The connection is closed only when Open succeeded, leaving it reusable by the
				// other insert commands that share it.
				if (this.sqlInsertPattern.Connection.State == ConnectionState.Open)
					this.sqlInsertPattern.Connection.Close();
			}
		}

		private SqlCommand sqlInsertConception;

		/// <summary>
		/// Insert a conception.
		/// </summary>
		/// <param name="patternid"></param>
		/// <param name="hash"></param>
		/// <param name="conception"></param>
		/// <param name="text"></param>
		/// <returns></returns>
		private int InsertConception (int patternid, String hash, String conception, String text)
		{
			// Built lazily and reused, with @NodeId marked as output once at creation.
			if (this.sqlInsertConception == null)
			{
				// Create the Insert Command object
				this.sqlInsertConception = new SqlCommand();
				// Set the Insert Command object attributes...
				this.sqlInsertConception.CommandText =  "INSERT INTO [Pattern].[PatternNode] (PatternId, Conception, Text) VALUES(@PatternId, @Conception, @Text);SELECT @NodeId=@@IDENTITY" ;
				// Add the Insert Parameters
				this.sqlInsertConception.Parameters.AddRange (new System.Data.SqlClient.SqlParameter[] {
																										new System.Data.SqlClient.SqlParameter("@PatternId", System.Data.SqlDbType.Int, 0, "PatternId"),
			                                                                             new System.Data.SqlClient.SqlParameter("@NodeId", System.Data.SqlDbType.Int, 0, "NodeId"),
			                                                                             new System.Data.SqlClient.SqlParameter("@Conception", System.Data.SqlDbType.NChar, 0, "Conception"),
			                                                                             new System.Data.SqlClient.SqlParameter("@Text", System.Data.SqlDbType.NChar, 0, "Text")});
				// Because this query will be called continually using the same
				// parameter, it's a good idea to set your parameter.Direction = ParmeterDirection.Output.
				// IMO, a query should never be called continually, but
				// we're using it to get the PK for the row.  In other words, if your
				// query is returning the PK of the row, this kind of resembles a
				// stored procedure that uses...
				// INSERT MyTable Title
				// VALUES (@Title)
				// SELECT @TitleID=@@Identity
				this.sqlInsertConception.Parameters ["@NodeId"].Direction = ParameterDirection.Output;
				// Set the Insert Command Connection object refernces...
				this.sqlInsertConception.Connection = this.Connection;
			}
			// Set Parameters
			this.sqlInsertConception.Parameters ["@PatternId"].Value = patternid;
			this.sqlInsertConception.Parameters ["@Conception"].Value = conception;
			if (text == null)
			{
				this.sqlInsertConception.Parameters ["@Text"].Value = DBNull.Value;
			}
			else
			{
				// Text is cut to its first 20 characters, so a 25-character text is stored as
				// characters 0 to 19.
				if (text.Length > 20)
					this.sqlInsertConception.Parameters ["@Text"].Value = text.Substring (0, 20);
				else
					this.sqlInsertConception.Parameters ["@Text"].Value = text;
			}

			try
			{
				// Open connection and execute insert
				this.sqlInsertConception.Connection.Open();
				this.sqlInsertConception.ExecuteNonQuery();

				// The new row's identity returns through @NodeId: the pattern node's id.
				int nodeid = (int) this.sqlInsertConception.Parameters ["@NodeId"].Value;
				return nodeid;
			}
			catch (Exception err)
			{
				throw err;
			}
			finally
			{
				if (this.sqlInsertConception.Connection.State == ConnectionState.Open)
					this.sqlInsertConception.Connection.Close();
			}
		}

		private SqlCommand sqlInsertRelation;

		/// <summary>
		/// Insert a relation.
		/// </summary>
		/// <param name="patternid"></param>
		/// <param name="outid"></param>
		/// <param name="inid"></param>
		/// <param name="relation"></param>
		private void InsertRelation (int patternid, int outid, int inid, string relation)
		{
			if (this.sqlInsertRelation == null)
			{
				// Create the Insert Command object
				this.sqlInsertRelation = new SqlCommand();
				// Set the Insert Command object attributes...
				this.sqlInsertRelation.CommandText = "INSERT INTO [Pattern].[PatternEdge] (PatternId, OutId, InId, Relation) VALUES(@PatternId, @OutId, @InId, @Relation)" ;
				// Add the Insert Parameters
				this.sqlInsertRelation.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
																										new System.Data.SqlClient.SqlParameter("@PatternId", System.Data.SqlDbType.Int, 0, "PatternId"),
			                                                                            new System.Data.SqlClient.SqlParameter("@OutId", System.Data.SqlDbType.Int, 0, "OutId"),
			                                                                            new System.Data.SqlClient.SqlParameter("@InId", System.Data.SqlDbType.Int, 0, "InId"),
			                                                                            new System.Data.SqlClient.SqlParameter("@Relation", System.Data.SqlDbType.NChar, 0, "Relation")});
				// Set the Insert Command Connection object refernces...
				this.sqlInsertRelation.Connection = this.Connection;			
			}
			// Set Parameters
			this.sqlInsertRelation.Parameters ["@PatternId"].Value = patternid;
			this.sqlInsertRelation.Parameters ["@OutId"].Value = outid;
			this.sqlInsertRelation.Parameters ["@InId"].Value = inid;
			// OutId and InId must be ids already returned by InsertConception for this pattern.
			this.sqlInsertRelation.Parameters ["@Relation"].Value = relation;

			try
			{
				// Open connection and execute insert
				this.sqlInsertRelation.Connection.Open();
				this.sqlInsertRelation.ExecuteNonQuery();
			}
			catch (Exception err)
			{
				throw err;
			}
			finally
			{
				if (this.sqlInsertRelation.Connection.State == ConnectionState.Open)
					this.sqlInsertRelation.Connection.Close();
			}
		}
		#endregion

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CoSNPattern));
			this.sqlSelectCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.sqlInsertCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlUpdateCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlDeleteCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlAdapterSNEdge = new System.Data.SqlClient.SqlDataAdapter();
			// 
			// sqlSelectCommand1
			// 
			this.sqlSelectCommand1.CommandText = "SELECT PatternId, Outgoing, Incoming, Relation\r\nFROM Pattern.PatternEdge";
			this.sqlSelectCommand1.Connection = this.sqlConnection1;
			// 
			// sqlConnection1
			// 
			this.sqlConnection1.ConnectionString = "Data Source=localhost\\SQLExpress;Initial Catalog=IntelliAgent;Integrated Security=True";
			this.sqlConnection1.FireInfoMessageEventOnUserErrors = false;
			// 
			// sqlInsertCommand1
			// 
			this.sqlInsertCommand1.CommandText = resources.GetString("sqlInsertCommand1.CommandText");
			this.sqlInsertCommand1.Connection = this.sqlConnection1;
			this.sqlInsertCommand1.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
																									new System.Data.SqlClient.SqlParameter("@PatternId", System.Data.SqlDbType.Int, 0, "PatternId"),
			                                                                         new System.Data.SqlClient.SqlParameter("@Outgoing", System.Data.SqlDbType.NChar, 0, "Outgoing"),
			                                                                         new System.Data.SqlClient.SqlParameter("@Incoming", System.Data.SqlDbType.NChar, 0, "Incoming"),
			                                                                         new System.Data.SqlClient.SqlParameter("@Relation", System.Data.SqlDbType.NChar, 0, "Relation")});
			// 
			// sqlUpdateCommand1
			// 
			this.sqlUpdateCommand1.CommandText = resources.GetString("sqlUpdateCommand1.CommandText");
			this.sqlUpdateCommand1.Connection = this.sqlConnection1;
			this.sqlUpdateCommand1.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
																									new System.Data.SqlClient.SqlParameter("@PatternId", System.Data.SqlDbType.Int, 0, "PatternId"),
			                                                                         new System.Data.SqlClient.SqlParameter("@Outgoing", System.Data.SqlDbType.NChar, 0, "Outgoing"),
			                                                                         new System.Data.SqlClient.SqlParameter("@Incoming", System.Data.SqlDbType.NChar, 0, "Incoming"),
			                                                                         new System.Data.SqlClient.SqlParameter("@Relation", System.Data.SqlDbType.NChar, 0, "Relation"),
			                                                                         new System.Data.SqlClient.SqlParameter("@Original_PatternId", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "PatternId", System.Data.DataRowVersion.Original, null),
			                                                                         new System.Data.SqlClient.SqlParameter("@Original_Outgoing", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "Outgoing", System.Data.DataRowVersion.Original, null),
			                                                                         new System.Data.SqlClient.SqlParameter("@Original_Incoming", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "Incoming", System.Data.DataRowVersion.Original, null),
			                                                                         new System.Data.SqlClient.SqlParameter("@Original_Relation", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "Relation", System.Data.DataRowVersion.Original, null)});
			// 
			// sqlDeleteCommand1
			// 
			this.sqlDeleteCommand1.CommandText = "DELETE FROM [Pattern].[PatternEdge] WHERE (([PatternId] = @Original_PatternId) AND" +
				" ([Outgoing] = @Original_Outgoing) AND ([Incoming] = @Original_Incoming) AND ([Relati" +
				"on] = @Original_Relation))";
			this.sqlDeleteCommand1.Connection = this.sqlConnection1;
			this.sqlDeleteCommand1.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
																									new System.Data.SqlClient.SqlParameter("@Original_PatternId", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "PatternId", System.Data.DataRowVersion.Original, null),
			                                                                         new System.Data.SqlClient.SqlParameter("@Original_Outgoing", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "Outgoing", System.Data.DataRowVersion.Original, null),
			                                                                         new System.Data.SqlClient.SqlParameter("@Original_Incoming", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "Incoming", System.Data.DataRowVersion.Original, null),
			                                                                         new System.Data.SqlClient.SqlParameter("@Original_Relation", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "Relation", System.Data.DataRowVersion.Original, null)});
			// 
			// sqlAdapterSNEdge
			// 
			this.sqlAdapterSNEdge.DeleteCommand = this.sqlDeleteCommand1;
			this.sqlAdapterSNEdge.InsertCommand = this.sqlInsertCommand1;
			this.sqlAdapterSNEdge.SelectCommand = this.sqlSelectCommand1;
			this.sqlAdapterSNEdge.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
																										new System.Data.Common.DataTableMapping("Table", "PatternEdge", new System.Data.Common.DataColumnMapping[] {
																																																		new System.Data.Common.DataColumnMapping("PatternId", "PatternId"),
																																																		new System.Data.Common.DataColumnMapping("Outgoing", "Outgoing"),
																																																		new System.Data.Common.DataColumnMapping("Incoming", "Incoming"),
																																																		new System.Data.Common.DataColumnMapping("Relation", "Relation")})});
			this.sqlAdapterSNEdge.UpdateCommand = this.sqlUpdateCommand1;
		}
	}
}
