/*
 * Runs two read-only lookups against views over one shared SQL Server connection. One finds the
 * diseases for an organ and symptom pair; the other finds the cures for a list of disease ids.
 * Each method builds a new command on that connection, fills a new DataTable and lets
 * SqlDataAdapter.Fill open and close the connection. The designer part also wires a Symptom
 * adapter whose update and delete commands match rows on their original SymptomId, Organ and
 * Symptom values.
 */
namespace Telvenex.Mind.DataAccess
{
	using System;
	using System.ComponentModel;
	using System.Data.SqlClient;
	public class CoDiagnosis : System.ComponentModel.Component
	{
		private System.Data.SqlClient.SqlCommand sqlSelectCommand1;
		private System.Data.SqlClient.SqlCommand sqlInsertCommand1;
		private System.Data.SqlClient.SqlCommand sqlUpdateCommand1;
		private System.Data.SqlClient.SqlCommand sqlDeleteCommand1;
		private System.Data.SqlClient.SqlDataAdapter sqlAdapterSymptom;
		private System.Data.SqlClient.SqlConnection sqlConnection1;
		private System.ComponentModel.IContainer components = null;

		public CoDiagnosis()
		{
			InitializeComponent();
		}

		public CoDiagnosis(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}

		///  <summary>
		///  根据部位和症状查询疾病
		///  </summary>
		public System.Data.DataTable GetSymptomDiseases(string position, string symptom)
		{
			SqlCommand command = new SqlCommand();
			command.Connection = sqlConnection1;
			command.CommandText = "SELECT * FROM SymptomDiseaseView WHERE Organ=@Organ AND Symptom=@Symptom";
			// A null position or symptom is sent as an empty string, so the query still runs and
			// matches only rows whose column equals that empty value.
			command.Parameters.AddWithValue("@Organ", (object)position ?? string.Empty);
			command.Parameters.AddWithValue("@Symptom", (object)symptom ?? string.Empty);
			System.Data.DataTable dtb = new System.Data.DataTable();
			System.Data.SqlClient.SqlDataAdapter sda = new System.Data.SqlClient.SqlDataAdapter(command);
			sda.Fill(dtb);
			return dtb;
		}

		///  <summary>
		///  根据疾病ID查询
		///  </summary>
		public System.Data.DataTable GetCures(string whereDiseaseIdIn)
		{
			SqlCommand command = new SqlCommand();
			command.Connection = this.sqlConnection1;
			System.Text.StringBuilder names = new System.Text.StringBuilder();
			int n = 0;
			// Each comma-separated id becomes its own numbered parameter. Blank entries are
			// skipped, and an id wrapped in single quotes is unwrapped with doubled quotes
			// collapsed. So the input "'12', 'a''b',,7" binds @DiseaseId0='12', @DiseaseId1="a'b"
			// and @DiseaseId2='7'.
			foreach (string raw in (whereDiseaseIdIn ?? string.Empty).Split(','))
			{
				string id = raw.Trim();
				if (id.Length == 0) continue;
				if (id.Length >= 2 && id[0] == '\'' && id[id.Length - 1] == '\'')
				{
					id = id.Substring(1, id.Length - 2).Replace("''", "'");
				}
				string name = "@DiseaseId" + n++;
				if (names.Length > 0) names.Append(",");
				names.Append(name);
				command.Parameters.AddWithValue(name, id);
			}
			// With no usable ids the list becomes IN (NULL), which matches no rows, so an empty
			// table comes back rather than malformed SQL.
			command.CommandText = "SELECT * FROM DiseaseCureView WHERE DiseaseId in (" + (names.Length > 0 ? names.ToString() : "NULL") + ")";
			System.Data.DataTable dtb = new System.Data.DataTable();
			System.Data.SqlClient.SqlDataAdapter sda = new System.Data.SqlClient.SqlDataAdapter(command);
			int iRow = sda.Fill(dtb);
			return dtb;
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
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.sqlInsertCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlUpdateCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlDeleteCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlAdapterSymptom = new System.Data.SqlClient.SqlDataAdapter();
			// 
			// sqlSelectCommand1
			// 
			this.sqlSelectCommand1.CommandText = "SELECT Symptom.*\r\nFROM Symptom";
			this.sqlSelectCommand1.Connection = this.sqlConnection1;
			// 
			// sqlConnection1
			// 
			this.sqlConnection1.ConnectionString = "Data Source=localhost\\SQLExpress;Initial Catalog=IntelliAgent;Integrated Security=T" +
				"rue";
			this.sqlConnection1.FireInfoMessageEventOnUserErrors = false;
			// 
			// sqlInsertCommand1
			// 
			this.sqlInsertCommand1.CommandText = "INSERT INTO [Symptom] ([Organ], [Symptom], [Comments]) VALUES (@Organ, @Symptom, " +
				"@Comments);\r\nSELECT SymptomId, Organ, Symptom, Comments FROM Symptom WHERE (Sym" +
				"ptomId = SCOPE_IDENTITY())";
			this.sqlInsertCommand1.Connection = this.sqlConnection1;
			this.sqlInsertCommand1.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
																									new System.Data.SqlClient.SqlParameter("@Organ", System.Data.SqlDbType.NChar, 0, "Organ"),
																									new System.Data.SqlClient.SqlParameter("@Symptom", System.Data.SqlDbType.NChar, 0, "Symptom"),
																									new System.Data.SqlClient.SqlParameter("@Comments", System.Data.SqlDbType.Text, 0, "Comments")});
			// 
			// sqlUpdateCommand1
			// 
			this.sqlUpdateCommand1.CommandText = @"UPDATE [Symptom] SET [Organ] = @Organ, [Symptom] = @Symptom, [Comments] = @Comments WHERE (([SymptomId] = @Original_SymptomId) AND ([Organ] = @Original_Organ) AND ([Symptom] = @Original_Symptom));
SELECT SymptomId, Organ, Symptom, Comments FROM Symptom WHERE (SymptomId = @SymptomId)";
			this.sqlUpdateCommand1.Connection = this.sqlConnection1;
			this.sqlUpdateCommand1.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
																									new System.Data.SqlClient.SqlParameter("@Organ", System.Data.SqlDbType.NChar, 0, "Organ"),
																									new System.Data.SqlClient.SqlParameter("@Symptom", System.Data.SqlDbType.NChar, 0, "Symptom"),
																									new System.Data.SqlClient.SqlParameter("@Comments", System.Data.SqlDbType.Text, 0, "Comments"),
																									new System.Data.SqlClient.SqlParameter("@Original_SymptomId", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "SymptomId", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@Original_Organ", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Organ", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@Original_Symptom", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Symptom", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@SymptomId", System.Data.SqlDbType.Int, 4, "SymptomId")});
			// 
			// sqlDeleteCommand1
			// 
			this.sqlDeleteCommand1.CommandText = "DELETE FROM [Symptom] WHERE (([SymptomId] = @Original_SymptomId) AND ([Organ] = @O" +
				"riginal_Organ) AND ([Symptom] = @Original_Symptom))";
			this.sqlDeleteCommand1.Connection = this.sqlConnection1;
			this.sqlDeleteCommand1.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
																									new System.Data.SqlClient.SqlParameter("@Original_SymptomId", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "SymptomId", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@Original_Organ", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Organ", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@Original_Symptom", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Symptom", System.Data.DataRowVersion.Original, null)});
			// 
			// sqlAdapterSymptom
			// 
			this.sqlAdapterSymptom.DeleteCommand = this.sqlDeleteCommand1;
			this.sqlAdapterSymptom.InsertCommand = this.sqlInsertCommand1;
			this.sqlAdapterSymptom.SelectCommand = this.sqlSelectCommand1;
			this.sqlAdapterSymptom.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
																										new System.Data.Common.DataTableMapping("Table", "Symptom", new System.Data.Common.DataColumnMapping[] {
																																																					new System.Data.Common.DataColumnMapping("SymptomId", "SymptomId"),
																																																					new System.Data.Common.DataColumnMapping("Organ", "Organ"),
																																																					new System.Data.Common.DataColumnMapping("Symptom", "Symptom"),
																																																					new System.Data.Common.DataColumnMapping("Comments", "Comments")})});
			this.sqlAdapterSymptom.UpdateCommand = this.sqlUpdateCommand1;

		}
		#endregion
	}
}
