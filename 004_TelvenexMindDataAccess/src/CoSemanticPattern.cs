/*
 * Reads and writes semantic patterns, and the source rows that record where patterns occur, in a
 * SQL Server database through ADO.NET commands held by one component. A single SqlConnection is
 * shared by the designer-built select command and by commands created lazily on first use. Each
 * cached command keeps its SQL text and parameter list, and its values are reset on every call.
 * Most methods open that connection, execute and close it in a finally block, so calls must run
 * one at a time and find the connection closed. The pattern table name given to the constructor
 * replaces the view name in the select text and is spliced into the insert, update and delete
 * text. Source rows are saved as upserts, where an existence check by InstanceId chooses between
 * update and insert.
 */
namespace Telvenex.Mind.DataAccess
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Data.OleDb;
	using System.ComponentModel;

	using Telvenex.Mind;
	using Telvenex.Mind.Config;
	using XmlSemanticPattern = Semantics.Base.XmlSemanticPattern;
	using EOSConfiguration = Semantics.Base.Config.EOSConfiguration;

	/// <summary>
	/// Uniform access to semantic pattern data in the database
	/// 
	/// </summary>
	public class CoSemanticPattern : CoBase
	{
		/// <summary>
		/// Table that DeletePattern and SavePatternCoreRole read at each call. InsertPattern and
		/// SavePattern copy it into their command text only when they first build the command, so
		/// changing it later does not reach those cached commands.
		/// </summary>
		public string PatternTableName;

		#region Declarations
		/// <summary>
		/// Built on the first InsertPattern call and reused afterwards. Only its connection,
		/// transaction and parameter values change between calls.
		/// </summary>
		private System.Data.SqlClient.SqlCommand sqlInsertPattern;
		private System.Data.SqlClient.SqlCommand sqlSavePattern;
		private System.Data.SqlClient.SqlCommand sqlSavePatternAttributes;
		private System.Data.SqlClient.SqlCommand sqlGetSemanticPatternSourceId;
		private System.Data.SqlClient.SqlCommand sqlUpdateSemanticPatternSource;
		private System.Data.SqlClient.SqlCommand sqlSaveSemanticPatternSource;
		private System.Data.SqlClient.SqlCommand sqlSaveSemanticPatternFrameSource;
		/// <summary>
		/// Base SELECT whose FROM target the string constructor rewrites. GetPatterns copies its
		/// text and appends a WHERE clause to the copy, so this command itself is never filtered.
		/// </summary>
		private System.Data.SqlClient.SqlCommand sqlSelectCommand1;
		/// <summary>
		/// Shared by every command created in this class. Each method calls Open on it, and Open
		/// throws on an already open connection, so one call must finish and close it before the
		/// next starts.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1;
		/// <summary>
		/// Maps the source table "Table" to the DataTable "SemanticPatternView". GetPatterns
		/// replaces its SelectCommand on every call, so a later Fill reuses the last filter.
		/// </summary>
		private System.Data.SqlClient.SqlDataAdapter sqlAdapterSemanticPattern;
		#endregion
		
		/// <summary>
		/// Defaults the pattern table to "SemanticPattern".
		/// </summary>
		public CoSemanticPattern() : this("SemanticPattern")
		{
		}
	
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The order of steps matters here. InitializeComponent must create sqlConnection1 and
        /// sqlSelectCommand1 before the connection string and the command text can be overwritten.
        /// </summary>
        public CoSemanticPattern(string patterntablename) 
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Replaces the connection string set by InitializeComponent with the configured one.
			sqlConnection1.ConnectionString = EOSConfiguration.ConnectionString;

			PatternTableName = patterntablename;
			// Swaps the view name for the given table. With the default, the query ends "FROM
			// SemanticPattern".
			this.sqlSelectCommand1.CommandText = this.sqlSelectCommand1.CommandText.Replace("SemanticPatternView", PatternTableName);
		}

		/// <summary>
		/// Unlike the string constructor, this one does not assign PatternTableName and does not
		/// apply the configured connection string. Both stay as InitializeComponent leaves them.
		/// </summary>
		public CoSemanticPattern(IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			InitializeComponent();
		}

		/// <summary>
		/// Get a list of patterns matching the given type 
		/// of intentions and language
		/// If the type or language parameter is null they are ignored
		/// </summary>
		public int GetPatterns(DsSemanticPattern dsPatterns, string patterntype, string language)
		{	
			// create custom select command.
			SqlCommand cmd = new SqlCommand(sqlSelectCommand1.CommandText, this.Connection);
		

			// Null means no filter yet. It stays null when both arguments are null, and the
			// unfiltered select then runs.
			string conditions = null;

			if (patterntype != null)
			{
				// Value goes in as a parameter, not as text.
				conditions = "PatternType=@PatternType";
				cmd.Parameters.AddWithValue("@PatternType", patterntype);
			}
			if (language != null)
			{
				if (conditions != null)
					conditions += " AND ";
				// C# treats a null string as empty in +=, so with only a language this yields
				// "Lang=@Lang" and no leading AND.
				conditions += "Lang=@Lang";
				cmd.Parameters.AddWithValue("@Lang", language);
			}

			// only expand command text if conditions are present
			if (conditions != null)
			{
				// With type "X" and language "en", this appends " WHERE PatternType=@PatternType
				// AND Lang=@Lang".
				cmd.CommandText = cmd.CommandText + " WHERE " + conditions;
			}

			// set select command for adapter.
			this.sqlAdapterSemanticPattern.SelectCommand = cmd;

			// fill dataset with result using adapter 
			return sqlAdapterSemanticPattern.Fill(dsPatterns);
		}
		

		/// <summary>
		/// Finds all transfer patterns for a given sentence
		/// </summary>
		public int GetSemanticPatternOfSentence(int sentenceid, DataSet dsPatterns)
		{
			SqlCommand selectCmd = new SqlCommand();
			// sentenceid is an int, so it is formatted straight into the text; for example, 42
			// gives "WHERE SentenceId=42". DISTINCT returns each pattern once even when it occurs
			// several times in the sentence.
			selectCmd.CommandText = "SELECT DISTINCT [PatternId], [Pattern] FROM SemanticPatternSourceView WHERE SentenceId=" + sentenceid;
			selectCmd.Connection = sqlConnection1;
			// This fresh adapter has no table mappings, so rows land in the DataTable named
			// "Table" and not in "SemanticPatternView".
			SqlDataAdapter adapter = new SqlDataAdapter(selectCmd);
			// Fill opens and closes the connection itself when it finds it closed. It returns the
			// number of rows added.
			return adapter.Fill(dsPatterns);
		}

		/// <summary>
		/// Looks up a pattern by its exact text in the SemanticPattern table, regardless of
		/// PatternTableName. It returns its PatternId or -1.
		/// </summary>
		public int GetPatternId(string rule)
		{
			// SELECT @var= assigns from a matching row. With no match, the output parameter stays
			// NULL.
			SqlCommand cmd = new SqlCommand("SELECT @PatternId=PatternId FROM SemanticPattern WHERE [Pattern]=@Pattern", this.sqlConnection1);
			// A null rule is searched as an empty string.
			cmd.Parameters.AddWithValue("@Pattern", rule ?? string.Empty);

			SqlParameter param = cmd.Parameters.Add( new SqlParameter( "@PatternId", SqlDbType.Int, 4));
			param.Direction = ParameterDirection.Output;

			try
			{
				cmd.Connection.Open();
				// The returned row count is ignored, because the result is read only from the
				// output parameter.
				int rows = cmd.ExecuteNonQuery();
				cmd.Connection.Close();
				// NULL output means no row had this text, hence -1.
				if (param.Value is System.DBNull) 
				{
					return -1;
				}
				else
				{
					int id = (int)cmd.Parameters["@PatternId"].Value;
					return id;
				}
			}
			catch(Exception exp)
			{
				throw exp;
			}
			finally
			{
				// Closes the connection when ExecuteNonQuery threw before the explicit Close ran.
				if (cmd.Connection.State == System.Data.ConnectionState.Open)
					cmd.Connection.Close();
			}
		
		}

		public void DeletePattern(SemanticPattern pattern)
		{
			// The set's own pattern table, as InsertPattern and SavePattern use.
			int result = ExecuteSql("DELETE FROM "+this.PatternTableName+" WHERE PatternId="+pattern.PatternId);
		}

		/// <summary>
		/// Saves a transfer pattern into database
		/// </summary>
		public int InsertPattern(SemanticPattern pattern)
		{
			// Without a transaction, the overload below opens and closes sqlConnection1 itself.
			return InsertPattern(null, pattern);
		}

		public int InsertPattern(SqlTransaction transaction, SemanticPattern pattern)
		{
			if (sqlInsertPattern == null)
			{
				sqlInsertPattern = new System.Data.SqlClient.SqlCommand();
				// @@IDENTITY is captured in the same batch as the INSERT, so the new id comes back
				// without a second query.
				sqlInsertPattern.CommandText = "INSERT INTO "+this.PatternTableName+" ([Pattern], [Conception], [Core], [Attributes],[Example],[PatternType],[Nodes]) VALUES(@Pattern, @Conception, @Core, @Attributes, @Example, @PatternType, @Nodes);SELECT @PatternId=@@IDENTITY";
				sqlInsertPattern.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Pattern", System.Data.SqlDbType.NChar));
				sqlInsertPattern.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Conception", System.Data.SqlDbType.NChar));
				sqlInsertPattern.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Attributes", System.Data.SqlDbType.Text));
				sqlInsertPattern.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Example", System.Data.SqlDbType.Text));
				sqlInsertPattern.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PatternType", System.Data.SqlDbType.NChar));
				sqlInsertPattern.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Nodes", System.Data.SqlDbType.NChar));
				sqlInsertPattern.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Core", System.Data.SqlDbType.Int));
				SqlParameter param = sqlInsertPattern.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PatternId", System.Data.SqlDbType.Int, 4));		
				param.Direction = ParameterDirection.Output;
			}

			// The command must use the transaction's own connection, or SqlClient rejects the
			// transaction.
			sqlInsertPattern.Connection = (transaction != null) ? transaction.Connection : this.sqlConnection1;
			sqlInsertPattern.Transaction = transaction;
			sqlInsertPattern.Parameters["@Conception"].Value = pattern.Conception;
			sqlInsertPattern.Parameters["@Pattern"].Value = pattern.Pattern;

			string attributes =null;

					
			// attributes is null at this point, so the Attributes column is written as NULL.
			sqlInsertPattern.Parameters["@Attributes"].Value = (attributes == null) ? System.DBNull.Value : (object)attributes;
			sqlInsertPattern.Parameters["@Example"].Value =  (pattern.Example == null) ? System.DBNull.Value : (object)pattern.Example;
			// -1 marks "no core role" and becomes NULL.
			sqlInsertPattern.Parameters["@Core"].Value = (pattern.CoreRole == -1) ? System.DBNull.Value : (object)pattern.CoreRole;
			sqlInsertPattern.Parameters["@PatternType"].Value =  (pattern.PatternLevel == null) ? System.DBNull.Value : (object)pattern.PatternLevel;

			string rolenumbers = null;
			int i = 0;
			// Joins the node id of each role with "-". Roles whose nodes have ids 12, 7 and 30
			// give "12-7-30". An empty Roles array leaves it null.
			while (i < pattern.Roles.Length)
			{
				// In case a role has no node, no node list is stored
				if (pattern.Roles[i].Node == null)
				{
					// One role without a node discards the ids collected so far, so the column is
					// NULL and never holds a partial list.
					rolenumbers = null;
					break;
				}
						
				if (i > 0) 
					rolenumbers += "-";
				rolenumbers += pattern.Roles[i].Node.Id.ToString();
				i++;
			}

			sqlInsertPattern.Parameters["@Nodes"].Value =  (rolenumbers == null) ? System.DBNull.Value : (object)rolenumbers;

			try
			{
				   // Opened only in the non-transactional case. With a transaction, the caller has
				   // already opened the connection.
				   if (transaction == null) sqlInsertPattern.Connection.Open();  
				   sqlInsertPattern.ExecuteNonQuery();
				   // Valid after ExecuteNonQuery because output parameters are filled when the
				   // batch completes.
				   int id = (int)sqlInsertPattern.Parameters["@PatternId"].Value;
				   return id;
		
			}
			catch(Exception exp)
			{
				throw exp;
			}
			finally
			{
				// The transaction check keeps a caller's connection open until it commits.
				if (transaction == null && sqlInsertPattern.Connection.State == System.Data.ConnectionState.Open)
					sqlInsertPattern.Connection.Close();
			}
		}

		public int AddPattern(int sentenceid, string conception, string pattern)
		{
			int patternid = -1;
			
			SqlTransaction transaction = null;
			try
			{
				// Runs before the connection is opened here, because GetPatternId opens and closes
				// sqlConnection1 itself. It yields -1 when no pattern has this text.
				patternid = GetPatternId(pattern); 

				sqlConnection1.Open();
				transaction = sqlConnection1.BeginTransaction();
				
				// No command is enlisted in this transaction, so the commit writes nothing. The
				// method returns the looked-up id.
				transaction.Commit();
				// nothing wrong transaction ok
				return patternid;
			}
			catch(System.Data.SqlClient.SqlException exp)
			{
				transaction.Rollback();
				throw exp;
			}
			finally
			{
				if (sqlConnection1.State == System.Data.ConnectionState.Open) sqlConnection1.Close();
			}
		}

		/// <summary>
		/// Updates the row with pattern.PatternId in PatternTableName. It returns true when at
		/// least one row changed and false when no row has that id.
		/// </summary>
		public bool SavePattern(SemanticPattern pattern)
		{
			if (sqlSavePattern == null)
			{
				sqlSavePattern = new System.Data.SqlClient.SqlCommand();
				// Bound once to this.Connection when the command is first built.
				sqlSavePattern.Connection = this.Connection;
				sqlSavePattern.CommandText = "UPDATE "+this.PatternTableName+" SET Conception=@Conception, Pattern=@Pattern, PatternXml=@PatternXml, Core=@Core, Type=@Type, Nodes=@Nodes WHERE PatternId=@PatternId";
				sqlSavePattern.Parameters.Add("@PatternId", System.Data.SqlDbType.Int);
				sqlSavePattern.Parameters.Add("@Conception", System.Data.SqlDbType.NChar);
				sqlSavePattern.Parameters.Add("@Pattern", System.Data.SqlDbType.NChar);
				sqlSavePattern.Parameters.Add("@Core", System.Data.SqlDbType.Int);
				sqlSavePattern.Parameters.Add("@Type", System.Data.SqlDbType.NChar);
				sqlSavePattern.Parameters.Add("@Nodes", System.Data.SqlDbType.NChar);
				sqlSavePattern.Parameters.Add("@PatternXml", System.Data.SqlDbType.Xml);
			}
				
			sqlSavePattern.Parameters["@PatternId"].Value = pattern.PatternId;
			sqlSavePattern.Parameters["@Conception"].Value = pattern.Conception;
			sqlSavePattern.Parameters["@Pattern"].Value = pattern.Pattern;
			// Written as given, so -1 is stored as -1 here, while InsertPattern maps it to NULL.
			sqlSavePattern.Parameters["@Core"].Value = pattern.CoreRole;
			sqlSavePattern.Parameters["@Type"].Value = pattern.Type.ToString();
			// Stores the whole pattern as XML alongside the flat columns.
			sqlSavePattern.Parameters["@PatternXml"].Value = XmlSemanticPattern.SemanticPatternToXml(pattern);
			
			
			// Same node list as in InsertPattern: ids joined by "-", or NULL when any role lacks a
			// node.
			string rolenumbers = null;
			int i = 0;
			while (i < pattern.Roles.Length)
			{
				// In case a role has no node, no node list is stored
				if (pattern.Roles[i].Node == null)
				{
					rolenumbers = null;
					break;
				}
						
				if (i > 0) 
					rolenumbers += "-";
				rolenumbers += pattern.Roles[i].Node.Id.ToString();
				i++;
			}

			sqlSavePattern.Parameters["@Nodes"].Value =  (rolenumbers == null) ? System.DBNull.Value : (object)rolenumbers;

			try
			{
				// Opened unconditionally, so the connection must be closed on entry.
				sqlSavePattern.Connection.Open(); 
				int res = sqlSavePattern.ExecuteNonQuery();
				return (res >= 1);
			
			

			}
			catch(System.Exception exp)
			{
				throw exp;
			}
			finally
			{
				if (sqlSavePattern.Connection.State == System.Data.ConnectionState.Open)
					sqlSavePattern.Connection.Close();
			}
		}

		/// <summary>
		/// Requires a non-null transaction whose connection is already open. The method only
		/// executes the command and does not open, close or commit. It always targets
		/// SemanticPattern, not PatternTableName.
		/// </summary>
		private void SavePatternAttributes(System.Data.SqlClient.SqlTransaction transaction, int ruleid, string attributes)
		{
			if (sqlSavePatternAttributes == null)
			{
				sqlSavePatternAttributes = new System.Data.SqlClient.SqlCommand();
				sqlSavePatternAttributes.CommandText = "UPDATE SemanticPattern SET Attributes=@Attributes WHERE PatternId=@PatternId";
				sqlSavePatternAttributes.Parameters.Add("@PatternId", System.Data.SqlDbType.Int);
				sqlSavePatternAttributes.Parameters.Add("@Attributes", System.Data.SqlDbType.NText);
			}
			
			sqlSavePatternAttributes.Connection = transaction.Connection;
			sqlSavePatternAttributes.Transaction = transaction;
			sqlSavePatternAttributes.Parameters["@PatternId"].Value = ruleid;
			// A null attributes string is stored as NULL.
			sqlSavePatternAttributes.Parameters["@Attributes"].Value = (attributes == null) ? System.DBNull.Value : (object)attributes;;
			sqlSavePatternAttributes.ExecuteNonQuery();

		}

		/// <summary>
		/// Call the pattern recalculation procedure
		/// </summary>
		public int RebuildPatterns()
		{
			SqlCommand loadCmd = new SqlCommand();
			loadCmd.Connection = this.sqlConnection1;

			loadCmd.CommandText = "ReCalculate";

			loadCmd.CommandType = CommandType.StoredProcedure;

			try
			{
				loadCmd.Connection.Open();  

				return loadCmd.ExecuteNonQuery();


			}
			catch(Exception exp)
			{
				throw exp;
			}
			finally
			{
				if (loadCmd.Connection.State == System.Data.ConnectionState.Open)
					loadCmd.Connection.Close();
			}
		}

		/// <summary>
		/// Returns true when a SemanticPatternSource row with this InstanceId exists. It is the
		/// existence check used by SaveSemanticPatternSource.
		/// </summary>
		public bool GetSemanticPatternSourceInstanceId(long instanceid)
		{
			if (sqlGetSemanticPatternSourceId == null)
			{
				sqlGetSemanticPatternSourceId = new System.Data.SqlClient.SqlCommand();
				sqlGetSemanticPatternSourceId.CommandText = "SELECT @InstanceId=InstanceId FROM [ChineseTreebank].[SemanticPatternSource] WHERE [InstanceId]=@Id";
				sqlGetSemanticPatternSourceId.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Id", System.Data.SqlDbType.BigInt));
				sqlGetSemanticPatternSourceId.Connection = this.Connection;
				sqlGetSemanticPatternSourceId.Parameters.Add(new System.Data.SqlClient.SqlParameter("@InstanceId", System.Data.SqlDbType.BigInt)).Direction=ParameterDirection.Output;
			}
			
			sqlGetSemanticPatternSourceId.Parameters["@Id"].Value = instanceid;
			
			try
			{
				sqlGetSemanticPatternSourceId.Connection.Open();  
				int rows = sqlGetSemanticPatternSourceId.ExecuteNonQuery();
				// The output variable stays NULL when no row matches, so any non-NULL value means
				// the row exists.
				if (!(sqlGetSemanticPatternSourceId.Parameters["@InstanceId"].Value is System.DBNull)) return true;
				return false;

			}
			catch(Exception exp)
			{
				throw exp;
			}
			finally
			{
				if (sqlGetSemanticPatternSourceId.Connection.State == System.Data.ConnectionState.Open)
					sqlGetSemanticPatternSourceId.Connection.Close();
			}
		}

		/// <summary>
		/// Rewrites PatternId, Text and Label of the source row for the node's InstanceId. Start,
		/// Length, TreePath and the parent link are left unchanged.
		/// </summary>
		public bool UpdateSemanticPatternSource(SemanticNode semanticnode)
		{
			if (sqlUpdateSemanticPatternSource == null)
			{
				sqlUpdateSemanticPatternSource = new System.Data.SqlClient.SqlCommand();
				sqlUpdateSemanticPatternSource.CommandText = "UPDATE [ChineseTreebank].[SemanticPatternSource] SET [PatternId]=@PatternId, [Text]=@Text, [Label]=@Label WHERE (@InstanceId=InstanceId) ";
				sqlUpdateSemanticPatternSource.Parameters.Add(new System.Data.SqlClient.SqlParameter("@InstanceId", System.Data.SqlDbType.BigInt));
				sqlUpdateSemanticPatternSource.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PatternId", System.Data.SqlDbType.Int, 4));
				sqlUpdateSemanticPatternSource.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Text", System.Data.SqlDbType.Text));
				sqlUpdateSemanticPatternSource.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Label", System.Data.SqlDbType.NChar));
				sqlUpdateSemanticPatternSource.Connection = this.Connection;
			}
			
			sqlUpdateSemanticPatternSource.Parameters["@InstanceId"].Value = semanticnode.InstanceId;
			// Both a missing pattern and PatternId 0 count as "no pattern" and become NULL.
			sqlUpdateSemanticPatternSource.Parameters["@PatternId"].Value = (semanticnode.Pattern != null && semanticnode.Pattern.PatternId != 0) ? (object)semanticnode.Pattern.PatternId : System.DBNull.Value;
			sqlUpdateSemanticPatternSource.Parameters["@Label"].Value = semanticnode.Conception.Value;
			sqlUpdateSemanticPatternSource.Parameters["@Text"].Value = semanticnode.Value;
			
			try
			{
				sqlUpdateSemanticPatternSource.Connection.Open();  
				int rows = sqlUpdateSemanticPatternSource.ExecuteNonQuery();
				// An UPDATE reports zero or more rows, so zero matched rows still returns true.
				// Only an exception signals failure.
				if (rows >= 0) return true;
				return false;

			}
			catch(Exception exp)
			{
				throw exp;
			}
			finally
			{
				if (sqlUpdateSemanticPatternSource.Connection.State == System.Data.ConnectionState.Open)
					sqlUpdateSemanticPatternSource.Connection.Close();
			}
		}


		/// <summary>
		/// Upserts the node's source row and returns its InstanceId unchanged. The check and the
		/// write are two separate round trips, and each one opens and closes the connection.
		/// </summary>
		public long SaveSemanticPatternSource(SemanticNode node)
		{
			long parentid = -1;
			int parentrole = -1;
			if (node.Parents.Count == 1 && node.Parents[0].Parent.Pattern != null)
			{
				parentid = node.Parents[0].Parent.InstanceId;
				parentrole = node.Parents[0].Role;
			}

			// Chooses update when the row already exists and insert otherwise.
			if (GetSemanticPatternSourceInstanceId(node.InstanceId)) 
				this.UpdateSemanticPatternSource(node);
			else
				this.InsertSemanticPatternSource(node);
			return node.InstanceId;
			
		}

		/// <summary>
		/// Inserts one source row for the node and returns false only when no row was inserted. A
		/// parent and role are stored only when the node has exactly one parent. Zero or several
		/// parents give NULL in both columns.
		/// </summary>
		public bool InsertSemanticPatternSource(SemanticNode semanticnode)
		{
			long parentid = -1;
			int parentrole = -1;
			if (semanticnode.Parents.Count == 1)
			{
				parentid = semanticnode.Parents[0].Parent.InstanceId;
				parentrole = semanticnode.Parents[0].Role;
			}
			
			if (sqlSaveSemanticPatternSource == null)
			{
				// The InstanceId comes from the node, because the insert sets it explicitly rather
				// than letting the database generate it.
				sqlSaveSemanticPatternSource = new System.Data.SqlClient.SqlCommand();
				sqlSaveSemanticPatternSource.CommandText = "INSERT INTO [ChineseTreebank].[SemanticPatternSource] ([InstanceId], [SentenceId], [Start], [Length], [PatternId], [Label], [Text], [TreePath], [ParentId], [Role]) VALUES(@InstanceId, @SentenceId, @Start, @Length, @PatternId, @Label, @Text, @TreePath, @ParentId, @Role)";
				sqlSaveSemanticPatternSource.Parameters.Add(new System.Data.SqlClient.SqlParameter("@InstanceId", System.Data.SqlDbType.BigInt));
				sqlSaveSemanticPatternSource.Parameters.Add(new System.Data.SqlClient.SqlParameter("@SentenceId", System.Data.SqlDbType.Int));
				// Start and Length are sent as SmallInt, so their values must fit in -32768 to
				// 32767.
				sqlSaveSemanticPatternSource.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Length", System.Data.SqlDbType.SmallInt));
				sqlSaveSemanticPatternSource.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Start", System.Data.SqlDbType.SmallInt));
				sqlSaveSemanticPatternSource.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PatternId", System.Data.SqlDbType.Int));
				sqlSaveSemanticPatternSource.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Label", System.Data.SqlDbType.NChar));
				sqlSaveSemanticPatternSource.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Text", System.Data.SqlDbType.Text));
				sqlSaveSemanticPatternSource.Parameters.Add(new System.Data.SqlClient.SqlParameter("@TreePath", System.Data.SqlDbType.NChar));
				sqlSaveSemanticPatternSource.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ParentId", System.Data.SqlDbType.BigInt));
				sqlSaveSemanticPatternSource.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Role", System.Data.SqlDbType.Int));
				
				sqlSaveSemanticPatternSource.Connection = this.Connection;
			}

		
			sqlSaveSemanticPatternSource.Parameters["@InstanceId"].Value = semanticnode.InstanceId;
			sqlSaveSemanticPatternSource.Parameters["@SentenceId"].Value = semanticnode.SentenceId;
			sqlSaveSemanticPatternSource.Parameters["@Start"].Value = semanticnode.Start;
			// Length is the character count of the node text. For example, "abc" gives 3.
			sqlSaveSemanticPatternSource.Parameters["@Length"].Value = semanticnode.Value.Length;
			// Same "no pattern" rule as in the update: a null pattern or id 0 becomes NULL.
			sqlSaveSemanticPatternSource.Parameters["@PatternId"].Value = (semanticnode.Pattern != null && semanticnode.Pattern.PatternId != 0) ? (object)semanticnode.Pattern.PatternId : System.DBNull.Value;
			sqlSaveSemanticPatternSource.Parameters["@Label"].Value = semanticnode.Conception.Value;
			sqlSaveSemanticPatternSource.Parameters["@Text"].Value = semanticnode.Value;
			sqlSaveSemanticPatternSource.Parameters["@TreePath"].Value = semanticnode.Address;
			sqlSaveSemanticPatternSource.Parameters["@ParentId"].Value = (parentid == -1) ? System.DBNull.Value : (object)parentid;
			sqlSaveSemanticPatternSource.Parameters["@Role"].Value = (parentrole == -1) ? System.DBNull.Value : (object)parentrole;
			
			

			try
			{
				sqlSaveSemanticPatternSource.Connection.Open();  
				int rowsaffected = sqlSaveSemanticPatternSource.ExecuteNonQuery();
				if (rowsaffected < 1) return false;
				return true;
			}
			catch(System.Exception exp)
			{
				throw exp;
			}
			finally
			{
				if (sqlSaveSemanticPatternSource.Connection.State == System.Data.ConnectionState.Open)
					sqlSaveSemanticPatternSource.Connection.Close();
			}
		}


		/// <summary>
		/// Add an instantiation of a pattern of a certain word.
		/// </summary>
		public bool SaveSemanticPatternFrameSource(int patternid, int framewordid, string frameindex, string treepath)
		{
			if (sqlSaveSemanticPatternFrameSource == null)
			{
				sqlSaveSemanticPatternFrameSource = new System.Data.SqlClient.SqlCommand();
				sqlSaveSemanticPatternFrameSource.CommandText = "INSERT INTO [ChineseTreebank].[SemanticPatternFrameSource] ([PatternId], [SourceId], [FrameIndex], [TreePath]) VALUES(@PatternId, @SourceId, @FrameIndex, @TreePath)";
				sqlSaveSemanticPatternFrameSource.Parameters.Add(new System.Data.SqlClient.SqlParameter("@SourceId", System.Data.SqlDbType.Int));
				sqlSaveSemanticPatternFrameSource.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PatternId", System.Data.SqlDbType.Int, 4));
				sqlSaveSemanticPatternFrameSource.Parameters.Add(new System.Data.SqlClient.SqlParameter("@FrameIndex", System.Data.SqlDbType.NChar));
				sqlSaveSemanticPatternFrameSource.Parameters.Add(new System.Data.SqlClient.SqlParameter("@TreePath", System.Data.SqlDbType.NChar));
				sqlSaveSemanticPatternFrameSource.Connection = this.Connection;
			}

		
			sqlSaveSemanticPatternFrameSource.Parameters["@PatternId"].Value = patternid;
			// framewordid goes to the SourceId column.
			sqlSaveSemanticPatternFrameSource.Parameters["@SourceId"].Value = framewordid;
			sqlSaveSemanticPatternFrameSource.Parameters["@TreePath"].Value = treepath;
			sqlSaveSemanticPatternFrameSource.Parameters["@FrameIndex"].Value = frameindex;
			
			
			try
			{
				sqlSaveSemanticPatternFrameSource.Connection.Open();  
				int rowsaffected = sqlSaveSemanticPatternFrameSource.ExecuteNonQuery();
				if (rowsaffected < 1) return false;
				return true;
			}
			catch(System.Exception exp)
			{
				throw exp;
			}
			finally
			{
				if (sqlSaveSemanticPatternFrameSource.Connection.State == System.Data.ConnectionState.Open)
					sqlSaveSemanticPatternFrameSource.Connection.Close();
			}
		}

		private void sqlAdapterSemanticPattern_RowUpdated(object sender, System.Data.SqlClient.SqlRowUpdatedEventArgs e)
		{
		}

		/// <summary>
		/// Builds both fragments from integers. CoreRole 2 and PatternId 15 give "Core=2" and
		/// "PatternId=15", applied to PatternTableName.
		/// </summary>
		public void SavePatternCoreRole(SemanticPattern pattern)
		{
			this.UpdateField(this.PatternTableName, "Core="+pattern.CoreRole, "PatternId="+pattern.PatternId);
		}
		

	
		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is only disposed when it has been assigned.
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.sqlSelectCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.sqlAdapterSemanticPattern = new System.Data.SqlClient.SqlDataAdapter();
			// 
			// sqlSelectCommand1
			// 
			this.sqlSelectCommand1.CommandText = "SELECT PatternId, Pattern, Nodes, Conception, Type, Example, Core, PatternXml, PatternType, IsTransitive, \r\n     UpdateDate, Attributes, IsSentence, Lang, InstanceNumber\r\nFROM SemanticPatternView";
			this.sqlSelectCommand1.Connection = this.sqlConnection1;
			// 
			// sqlConnection1
			// 
			this.sqlConnection1.ConnectionString = "Data Source=localhost\\SQLExpress;Initial Catalog=IntelliAgent;Integrated Security" +
				"=True";
			this.sqlConnection1.FireInfoMessageEventOnUserErrors = false;
			// 
			// sqlAdapterSemanticPattern
			// 
			this.sqlAdapterSemanticPattern.SelectCommand = this.sqlSelectCommand1;
			this.sqlAdapterSemanticPattern.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
																												new System.Data.Common.DataTableMapping("Table", "SemanticPatternView", new System.Data.Common.DataColumnMapping[] {
																																																						  new System.Data.Common.DataColumnMapping("PatternId", "PatternId"),
																																																						  new System.Data.Common.DataColumnMapping("Pattern", "Pattern"),
																																																						  new System.Data.Common.DataColumnMapping("Nodes", "Nodes"),
																																																						  new System.Data.Common.DataColumnMapping("Conception", "Conception"),
																																																						  new System.Data.Common.DataColumnMapping("Type", "Type"),
																																																						  new System.Data.Common.DataColumnMapping("Example", "Example"),
																																																						  new System.Data.Common.DataColumnMapping("Core", "Core"),
																																																						  new System.Data.Common.DataColumnMapping("PatternXml", "PatternXml"),
																																																						  new System.Data.Common.DataColumnMapping("PatternType", "PatternType"),
																																																						  new System.Data.Common.DataColumnMapping("IsTransitive", "IsTransitive"),
																																																						  new System.Data.Common.DataColumnMapping("UpdateDate", "UpdateDate"),
																																																						  new System.Data.Common.DataColumnMapping("Attributes", "Attributes"),
																																																						  new System.Data.Common.DataColumnMapping("IsSentence", "IsSentence"),
																																																						  new System.Data.Common.DataColumnMapping("Lang", "Lang"),
																																																						  new System.Data.Common.DataColumnMapping("InstanceNumber", "InstanceNumber")})});
			this.sqlAdapterSemanticPattern.RowUpdated += new System.Data.SqlClient.SqlRowUpdatedEventHandler(this.sqlAdapterSemanticPattern_RowUpdated);

		}
		#endregion
	}
}
