/*
 * Reads rows of the SemanticWeb table (Front, Relation, Back) into a caller's DataTable and
 * inserts single relations. InitializeComponent builds the commands and adapters, all sharing one
 * connection. The parameterless constructor then swaps in the configured connection string, while
 * the container constructor keeps the designer's string. The filtered read and the insert build
 * their own commands on that shared connection.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Telvenex.Mind.Config;
using EOSConfiguration = Semantics.Base.Config.EOSConfiguration;

namespace Telvenex.Mind.DataAccess
{
	/// <summary>
	/// Reads and writes the relations of the semantic web.
	/// </summary>
	public class CoSemanticWeb : System.ComponentModel.Component
	{
		private System.Data.SqlClient.SqlCommand sqlSelectCommand1;
		private System.Data.SqlClient.SqlConnection sqlConnection1;
		private System.Data.SqlClient.SqlCommand sqlInsertCommand1;
				private System.Data.SqlClient.SqlDataAdapter sqlAdapterSemanticWeb;
		private System.Data.SqlClient.SqlCommand sqlSelectCommand2;
		private System.Data.SqlClient.SqlCommand sqlInsertCommand2;
		private System.Data.SqlClient.SqlDataAdapter sqlAdapterConceptions;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public CoSemanticWeb()
		{
			InitializeComponent();
			// Must follow InitializeComponent, which would otherwise overwrite this string with
			// the designer's value.
			sqlConnection1.ConnectionString = EOSConfiguration.ConnectionString;
		}

		public CoSemanticWeb(IContainer container)
		{
			container.Add(this);
			// No configuration override here, so this instance uses the connection string set in
			// InitializeComponent.
			InitializeComponent();
		}

		/// <summary>
		/// Fills the given table with all relations of the semantic web.
		/// </summary>
		/// <param name="ds">table to fill</param>
		/// <returns>number of rows added</returns>
		public int GetSemanticWeb(DataTable ds)
		{
			// The filtered overload leaves its own command on the shared adapter, so this reset
			// keeps an unfiltered call from still filtering by the last word.
			sqlAdapterSemanticWeb.SelectCommand = sqlSelectCommand1;
			return sqlAdapterSemanticWeb.Fill(ds);
		}

		public int GetSemanticWeb(DataTable ds, string word)
		{
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			// Builds "SELECT SemanticWeb.*\r\nFROM SemanticWeb WHERE Front=@Front"; a null word is
			// sent as an empty string and so matches only rows whose Front is empty.
			myCommand.CommandText =  sqlSelectCommand1.CommandText + " WHERE Front=@Front";
			myCommand.Parameters.AddWithValue("@Front", word ?? string.Empty);
			sqlAdapterSemanticWeb.SelectCommand = myCommand;
			// Fill opens the closed connection itself and closes it again afterwards.
			return sqlAdapterSemanticWeb.Fill(ds);
		}
		
		public bool AddRelationShip(string front, string relation, string back)
		{
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			myCommand.CommandText =  "INSERT INTO SemanticWeb (Front, Relation, Back) VALUES (@Front, @Relation, @Back)";
			myCommand.Parameters.AddWithValue("@Front", front ?? string.Empty);
			myCommand.Parameters.AddWithValue("@Relation", relation ?? string.Empty);
			myCommand.Parameters.AddWithValue("@Back", back ?? string.Empty);
			try
			{
				sqlConnection1.Open();
				int i= myCommand.ExecuteNonQuery();
				sqlConnection1.Close();
				// True when the INSERT affected at least one row.
				if (i >=1)
					return true;
				else 
					return false;
			}
			catch(Exception e)
			{
				throw e;
			}
			finally
			{
				// Reached when ExecuteNonQuery throws before the Close above, so the shared
				// connection is not left open.
				if(myCommand.Connection.State == ConnectionState.Open)
				{
					myCommand.Connection.Close();
				}
			}
		}

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
			this.sqlInsertCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlAdapterSemanticWeb = new System.Data.SqlClient.SqlDataAdapter();
			this.sqlSelectCommand2 = new System.Data.SqlClient.SqlCommand();
			this.sqlInsertCommand2 = new System.Data.SqlClient.SqlCommand();
			this.sqlAdapterConceptions = new System.Data.SqlClient.SqlDataAdapter();
			// 
			// sqlSelectCommand1
			// 
			this.sqlSelectCommand1.CommandText = "SELECT SemanticWeb.*\r\nFROM SemanticWeb";
			this.sqlSelectCommand1.Connection = this.sqlConnection1;
			// 
			// sqlConnection1
			// 
			this.sqlConnection1.ConnectionString = "Data Source=localhost\\SQLExpress;Initial Catalog=IntelliAgent;Integrated Securit" +
				"y=True";
			this.sqlConnection1.FireInfoMessageEventOnUserErrors = false;
			// 
			// sqlInsertCommand1
			// 
			this.sqlInsertCommand1.CommandText = "INSERT INTO [SemanticWeb] ([Front], [Relation], [Back]) VALUES (@Front, @Relation" +
				", @Back)";
			this.sqlInsertCommand1.Connection = this.sqlConnection1;
			this.sqlInsertCommand1.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
																									 new System.Data.SqlClient.SqlParameter("@Front", System.Data.SqlDbType.NChar, 0, "Front"),
																									 new System.Data.SqlClient.SqlParameter("@Relation", System.Data.SqlDbType.NChar, 0, "Relation"),
																									 new System.Data.SqlClient.SqlParameter("@Back", System.Data.SqlDbType.NChar, 0, "Back")});
			// 
			// sqlAdapterSemanticWeb
			// 
			this.sqlAdapterSemanticWeb.InsertCommand = this.sqlInsertCommand1;
			this.sqlAdapterSemanticWeb.SelectCommand = this.sqlSelectCommand1;
			this.sqlAdapterSemanticWeb.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
																											  new System.Data.Common.DataTableMapping("Table", "SemanticWeb", new System.Data.Common.DataColumnMapping[] {
																																																							   new System.Data.Common.DataColumnMapping("Front", "Front"),
																																																							   new System.Data.Common.DataColumnMapping("Relation", "Relation"),
																																																							   new System.Data.Common.DataColumnMapping("Back", "Back")})});
			// 
			// sqlSelectCommand2
			// 
			this.sqlSelectCommand2.CommandText = "SELECT Conception\r\nFROM Conceptions";
			this.sqlSelectCommand2.Connection = this.sqlConnection1;
			// 
			// sqlInsertCommand2
			// 
			this.sqlInsertCommand2.CommandText = "INSERT INTO [Conceptions] ([Conception]) VALUES (@Conception)";
			this.sqlInsertCommand2.Connection = this.sqlConnection1;
			this.sqlInsertCommand2.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
																									 new System.Data.SqlClient.SqlParameter("@Conception", System.Data.SqlDbType.NChar, 0, "Conception")});
			// 
			// sqlAdapterConceptions
			// 
			this.sqlAdapterConceptions.InsertCommand = this.sqlInsertCommand2;
			this.sqlAdapterConceptions.SelectCommand = this.sqlSelectCommand2;
			this.sqlAdapterConceptions.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
																						  new System.Data.Common.DataTableMapping("Table", "Conceptions", new System.Data.Common.DataColumnMapping[] {
																																																	 new System.Data.Common.DataColumnMapping("Conception", "Conception")})});
		}
		#endregion
		}
	}
