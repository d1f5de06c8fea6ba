/*
 * Reads and writes word entries through one SQL Server connection, mostly via stored procedures
 * named by the Architecture value, a dot and the procedure name. Each write method builds its
 * stored-procedure command on first use and caches it in a field. On every call it refills the
 * parameter values, opens the shared connection, executes, and closes the connection in a finally
 * block. Because a cached command keeps the name built on first use, Architecture must be set
 * before each write method first runs. Lookups use SqlDataAdapter.Fill, which opens and closes the
 * connection itself.
 */
namespace Telvenex.Mind.DataAccess
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using Pyramid;

	public class CoWords : CoBase
	{
		/// <summary>
		/// Placed before ".InsertWord", ".ModifyWord", ".ModifyWordType", ".DeleteWord" and
		/// ".Words". It is read once when each cached command is built, and on every WriteWord
		/// call.
		/// </summary>
		public string Architecture;

		/// <summary>
		/// Stored-procedure commands built lazily, each null until its write method first runs.
		/// </summary>
		private System.Data.SqlClient.SqlCommand sqlWriteWord;
		private System.Data.SqlClient.SqlCommand sqlModifyWord;
		private System.Data.SqlClient.SqlCommand sqlModifyWordType;
		private System.Data.SqlClient.SqlCommand sqlDeleteWord;
		private System.Data.SqlClient.SqlCommand sqlSelectCommand1;
		private System.Data.SqlClient.SqlConnection sqlConnection1;
		private System.Data.SqlClient.SqlCommand sqlInsertCommand1;
		private System.Data.SqlClient.SqlCommand sqlUpdateCommand1;
		private System.Data.SqlClient.SqlCommand sqlDeleteCommand1;
		private System.Data.SqlClient.SqlDataAdapter sqlAdapterWords;
		private System.ComponentModel.IContainer components = null;

		public CoWords()
		{
			InitializeComponent();
			
			// The configured connection string replaces the one set in InitializeComponent; the
			// container constructor below skips this step and keeps the designer value.
			this.sqlConnection1.ConnectionString = Semantics.Base.Config.EOSConfiguration.ConnectionString;
		}

		/// <summary>
		/// Exposes the connection that every command in this class is bound to, so code using the
		/// base type reaches the same connection.
		/// </summary>
		public override System.Data.SqlClient.SqlConnection Connection
		{
			get
			{
				return this.sqlConnection1;
			}
		}

		public CoWords(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}
		#region sql cmds
		public System.Data.DataTable GetWordsView(string condition)
		{
			System.Data.DataTable dtb = new System.Data.DataTable();
			// The condition text is appended after WHERE exactly as given, so callers must supply
			// a complete SQL predicate with any quoting it needs.
			System.Data.SqlClient.SqlDataAdapter sda = new System.Data.SqlClient.SqlDataAdapter("SELECT * FROM WordsView WHERE " + condition, this.sqlConnection1);
			sda.Fill(dtb);
			return dtb;
		}

		public int InsertWord(WordEntry word)
		{
			// Unpacks the entry into the parameter form below, with Priority sent as @NewPriority.
			return this.InsertWord(
				word.Text, 
				word.Conception, 
				word.Type, 
				word.Frequency, 
				word.Priority,
				word.Example);
		}

		public int InsertWord(
			string word, 
			string conception, 
			string wordtype,
			int frequency, 
			int newpriority,
			string example)
		{
			// If on the first time run
			if(this.sqlWriteWord == null)
			{
				// The null check ensures the parameters are added only once; calling AddRange
				// again on the cached command would add duplicate parameter names.
				this.sqlWriteWord = new System.Data.SqlClient.SqlCommand(this.Architecture + ".InsertWord", this.sqlConnection1);
				this.sqlWriteWord.CommandType = CommandType.StoredProcedure;
				this.sqlWriteWord.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
					new System.Data.SqlClient.SqlParameter("@Word", System.Data.SqlDbType.NChar, 0),
					new System.Data.SqlClient.SqlParameter("@Conception", System.Data.SqlDbType.NChar, 0),
					new System.Data.SqlClient.SqlParameter("@WordType", System.Data.SqlDbType.NChar, 0),
					new System.Data.SqlClient.SqlParameter("@Example", System.Data.SqlDbType.NChar, 0),
					new System.Data.SqlClient.SqlParameter("@Frequency", System.Data.SqlDbType.Int, 0),
					new System.Data.SqlClient.SqlParameter("@NewPriority", System.Data.SqlDbType.Int, 0)});
			}
			this.sqlWriteWord.Parameters["@Word"].Value = word;
			this.sqlWriteWord.Parameters["@Conception"].Value = conception;
			// A null word type or example is sent as DBNull so the procedure receives SQL NULL,
			// while word and conception are passed unchanged.
			this.sqlWriteWord.Parameters["@WordType"].Value = wordtype == null ? (object)DBNull.Value : (object)wordtype;
			this.sqlWriteWord.Parameters["@Frequency"].Value = frequency;
			this.sqlWriteWord.Parameters["@Example"].Value = example == null ? (object)DBNull.Value : (object)example;
			this.sqlWriteWord.Parameters["@NewPriority"].Value = newpriority;
			try
			{
				// Open throws if the shared connection is already open, so these write methods
				// must not overlap on one instance. The finally block closes the connection even
				// when execution fails.
				this.sqlWriteWord.Connection.Open();
				return this.sqlWriteWord.ExecuteNonQuery();
			}
			catch(Exception error)
			{				
				throw error;
			}
			finally
			{							
				if(this.sqlWriteWord.Connection.State == System.Data.ConnectionState.Open) this.sqlWriteWord.Connection.Close();		
			}
		}


		public int WriteWord(string word, int wordtypeid, int frequency)
		{
			// Builds literal SQL. The first character of word fills Character, single quotes are
			// doubled and the two integers are inlined, so "O'K" becomes 'O' and 'O''K'. An empty
			// word makes Substring throw before any SQL is built.
			string strSQL = "INSERT INTO " + this.Architecture + ".Words(Character, Word, TypeId, Frequency) " +
				"VALUES ('" + word.Substring(0, 1).Replace("'", "''") + "','" + word.Replace("'", "''") + "'," + wordtypeid + "," + frequency + ")"; 	
			// The statement is handed to the base class's ExecuteSql, and its result is returned.
			return this.ExecuteSql(strSQL);
		}

		public bool ModifyWord(string word, string originalconception, WordEntry wordentry)
		{
			return this.ModifyWord(word, originalconception, wordentry.Conception, 
				wordentry.Type, wordentry.Frequency, wordentry.Priority, wordentry.Example);
		}

		public bool ModifyWord(
			string word, 
			string originalconception, 
			string conception, 
			string newtype,
			int newfrequency,
			int newpriority,
			string example)
		{			
			int result;

			// If on the first time run
			if(this.sqlModifyWord == null)
			{
				// Parameters are looked up by name below, so their order in this array does not
				// affect which value each one receives.
				this.sqlModifyWord = new System.Data.SqlClient.SqlCommand(this.Architecture + ".ModifyWord", this.sqlConnection1);
				this.sqlModifyWord.CommandType = CommandType.StoredProcedure;
				this.sqlModifyWord.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
																									new System.Data.SqlClient.SqlParameter("@Word", System.Data.SqlDbType.NChar, 0),
																									new System.Data.SqlClient.SqlParameter("@OriginalConception", System.Data.SqlDbType.NChar, 0),
																									new System.Data.SqlClient.SqlParameter("@Conception", System.Data.SqlDbType.NChar, 0),
																									new System.Data.SqlClient.SqlParameter("@Example", System.Data.SqlDbType.NChar, 0),
																									new System.Data.SqlClient.SqlParameter("@NewType", System.Data.SqlDbType.NChar, 0),
																									new System.Data.SqlClient.SqlParameter("@NewFrequency", System.Data.SqlDbType.Int, 0),
																									new System.Data.SqlClient.SqlParameter("@NewPriority", System.Data.SqlDbType.Int, 0)});
			}
			this.sqlModifyWord.Parameters["@Word"].Value = word;
			this.sqlModifyWord.Parameters["@OriginalConception"].Value = originalconception;
			this.sqlModifyWord.Parameters["@Conception"].Value = conception;
			this.sqlModifyWord.Parameters["@Example"].Value = example == null ? (object)DBNull.Value : (object)example;
			// Unlike example, a null new type is passed as is rather than converted to DBNull.
			this.sqlModifyWord.Parameters["@NewType"].Value = newtype;
			this.sqlModifyWord.Parameters["@NewFrequency"].Value = newfrequency;
			this.sqlModifyWord.Parameters["@NewPriority"].Value = newpriority;
			try
			{
				this.sqlModifyWord.Connection.Open();
				result = this.sqlModifyWord.ExecuteNonQuery();
				// True is returned whenever the procedure runs without an exception, whatever
				// number of rows it affected; errors reach the caller as exceptions.
				return true;
			}
			catch(Exception error)
			{				
				throw error;
			}
			finally
			{							
				if(this.sqlModifyWord.Connection.State == System.Data.ConnectionState.Open) this.sqlModifyWord.Connection.Close();		
			}
		}

		public int ModifyWordType(string word, string originaltype, string newtype)
		{			
			// If on the first time run
			if(this.sqlModifyWordType == null)
			{
				this.sqlModifyWordType = new System.Data.SqlClient.SqlCommand(this.Architecture + ".ModifyWordType", this.sqlConnection1);
				this.sqlModifyWordType.CommandType = CommandType.StoredProcedure;
				this.sqlModifyWordType.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
					new System.Data.SqlClient.SqlParameter("@Word", System.Data.SqlDbType.NChar, 0),
					new System.Data.SqlClient.SqlParameter("@OriginalType", System.Data.SqlDbType.NChar, 0),
					new System.Data.SqlClient.SqlParameter("@NewType", System.Data.SqlDbType.NChar, 0)});
			}
			this.sqlModifyWordType.Parameters["@Word"].Value = word;
			this.sqlModifyWordType.Parameters["@OriginalType"].Value = originaltype;
			this.sqlModifyWordType.Parameters["@NewType"].Value = newtype;
			try
			{
				this.sqlModifyWordType.Connection.Open();
				return this.sqlModifyWordType.ExecuteNonQuery();
			}
			catch(Exception error)
			{				
				throw error;
			}
			finally
			{							
				if(this.sqlModifyWordType.Connection.State == System.Data.ConnectionState.Open) this.sqlModifyWordType.Connection.Close();		
			}
		}

		public int DeleteWord(string word, string wordtype)
		{
			int result;

			// If on the first time run
			if(this.sqlDeleteWord == null)
			{
				this.sqlDeleteWord = new System.Data.SqlClient.SqlCommand(this.Architecture + ".DeleteWord", this.sqlConnection1);
				this.sqlDeleteWord.CommandType = CommandType.StoredProcedure;
				this.sqlDeleteWord.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
					new System.Data.SqlClient.SqlParameter("@Word", System.Data.SqlDbType.NChar, 0),
					new System.Data.SqlClient.SqlParameter("@Conception", System.Data.SqlDbType.NChar, 0)});
			}
			this.sqlDeleteWord.Parameters["@Word"].Value = word;
			// The wordtype argument is bound to the @Conception parameter.
			this.sqlDeleteWord.Parameters["@Conception"].Value = wordtype;

			try
			{
				this.sqlDeleteWord.Connection.Open();
				result = this.sqlDeleteWord.ExecuteNonQuery();
				return result;
			}
			catch(Exception error)
			{				
				throw error;
			}
			finally
			{							
				if(this.sqlDeleteWord.Connection.State == System.Data.ConnectionState.Open) this.sqlDeleteWord.Connection.Close();		
			}
		}
		#endregion


		public System.Data.DataRow GetWordType(string wordtype)
		{
			string strSQL = "SELECT * FROM WordType WHERE WordType.WordType=@WordType";			
			SqlDataAdapter da = new SqlDataAdapter(strSQL, this.sqlConnection1);
			// A null word type is matched as an empty string.
			da.SelectCommand.Parameters.AddWithValue("@WordType", (object)wordtype ?? string.Empty);
			System.Data.DataTable dtb = new System.Data.DataTable();
			int result = da.Fill(dtb);
			// Only an exact single match yields a row; zero or several matching rows both return
			// null.
			if(result == 1) return dtb.Rows[0];
			return null;
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.sqlSelectCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlInsertCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlUpdateCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlDeleteCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlAdapterWords = new System.Data.SqlClient.SqlDataAdapter();
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			// 
			// sqlSelectCommand1
			// 
			this.sqlSelectCommand1.CommandText = "SELECT Words.*\r\nFROM Words";
			this.sqlSelectCommand1.Connection = this.sqlConnection1;
			// 
			// sqlInsertCommand1
			// 
			this.sqlInsertCommand1.CommandText = "INSERT INTO [Words] ([Character], [Word], [TypeId]) VALUES (@Character, @Word, @TypeId);\r\nSELECT Character, Word, TypeId FROM Words WHERE (TypeId = @TypeId) AND (Word = @Wo" +
				"rd)";
			this.sqlInsertCommand1.Connection = this.sqlConnection1;
			this.sqlInsertCommand1.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
																									new System.Data.SqlClient.SqlParameter("@Character", System.Data.SqlDbType.NChar, 0, "Character"),
																									new System.Data.SqlClient.SqlParameter("@Word", System.Data.SqlDbType.NChar, 0, "Word"),
																									new System.Data.SqlClient.SqlParameter("@TypeId", System.Data.SqlDbType.NChar, 0, "TypeId")});
			// 
			// sqlUpdateCommand1
			// 
			this.sqlUpdateCommand1.CommandText = (
				"UPDATE [Words] SET [Character] = @Character, [Word] = @Word, [TypeId] = @TypeId " + 
				"WHERE (([Character] = @Original_Character) AND ([Word] = @Original_Word) AND ([TypeId] = @Original_TypeId));\r\nSELECT Character, Word, TypeId FROM Words WHERE (TypeId = @TypeId) AND" +
				" (Word = @Word)");
			
			this.sqlUpdateCommand1.Connection = this.sqlConnection1;
			this.sqlUpdateCommand1.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
																									new System.Data.SqlClient.SqlParameter("@Character", System.Data.SqlDbType.NChar, 0, "Character"),
																									new System.Data.SqlClient.SqlParameter("@Word", System.Data.SqlDbType.NChar, 0, "Word"),
																									new System.Data.SqlClient.SqlParameter("@TypeId", System.Data.SqlDbType.NChar, 0, "TypeId"),
																									new System.Data.SqlClient.SqlParameter("@Original_Character", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Character", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@Original_Word", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Word", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@Original_TypeId", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "TypeId", System.Data.DataRowVersion.Original, null)});
			// 
			// sqlDeleteCommand1
			// 
			this.sqlDeleteCommand1.CommandText = "DELETE FROM [Words] WHERE (([Character] = @Original_Character) AND ([Word] = @Orig" +
				"inal_Word) AND ([TypeId] = @Original_TypeId))";
			this.sqlDeleteCommand1.Connection = this.sqlConnection1;
			this.sqlDeleteCommand1.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
																									new System.Data.SqlClient.SqlParameter("@Original_Character", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Character", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@Original_Word", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Word", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@Original_TypeId", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "TypeId", System.Data.DataRowVersion.Original, null)});
			// 
			// sqlAdapterWords
			// 
			this.sqlAdapterWords.DeleteCommand = this.sqlDeleteCommand1;
			this.sqlAdapterWords.InsertCommand = this.sqlInsertCommand1;
			this.sqlAdapterWords.SelectCommand = this.sqlSelectCommand1;
			this.sqlAdapterWords.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
																										new System.Data.Common.DataTableMapping("Table", "Words", new System.Data.Common.DataColumnMapping[] {
																																																				  new System.Data.Common.DataColumnMapping("Character", "Character"),
																																																				  new System.Data.Common.DataColumnMapping("Word", "Word"),
																																																				  new System.Data.Common.DataColumnMapping("TypeId", "TypeId")})});
			this.sqlAdapterWords.UpdateCommand = this.sqlUpdateCommand1;
			// 
			// sqlConnection1
			// 
			this.sqlConnection1.ConnectionString = "Data Source=localhost\\SQLExpress;Initial Catalog=IntelliAgent;Integrated Security=T" +
				"rue";
			this.sqlConnection1.FireInfoMessageEventOnUserErrors = false;
		}
		#endregion
	}
}
