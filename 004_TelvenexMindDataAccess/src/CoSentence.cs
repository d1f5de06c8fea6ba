/*
 * Reads and writes sentence records and their analysis results in a SQL Server database through
 * ADO.NET. One connection backs every command. The adapter-based methods fill typed DataSets for
 * the Sentence table and a sentence view, and they swap the adapter's SelectCommand for each
 * query. The other methods build or reuse a SqlCommand, open the connection, execute, and close it
 * again in a finally block. Commands for saving flags, revised trees, semantic trees and per-table
 * results are created on first use and kept in fields. The result-saving methods insert first and
 * turn the insert into an UPDATE when it hits a duplicate key.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;
using Telvenex.Mind.DataAccess;

namespace Telvenex.Mind.DataAccess
{
	/// <summary>
	/// Sentence 的摘要说明。
	/// </summary>
	public class CoSentence : CoBase
	{
		/// <summary>
		/// Adapter for the Sentence table. Its SelectCommand is replaced by each query method, so
		/// its value depends on whichever method ran last; FillSentence restores the default.
		/// </summary>
		private System.Data.SqlClient.SqlDataAdapter sqlAdapterSentence;
		/// <summary>
		/// Delete command for the Sentence adapter. Its Original_ and IsNull_ parameters read each
		/// column's Original row version, so a row is only matched against the values it had when
		/// it was filled.
		/// </summary>
		private System.Data.SqlClient.SqlCommand sqlDeleteCommand1;
		/// <summary>
		/// Insert command for the Sentence adapter, with one parameter per writable column taken
		/// from the row's current values.
		/// </summary>
		private System.Data.SqlClient.SqlCommand sqlInsertCommand1;
		/// <summary>
		/// Default select for Sentence. Its CommandText is also the prefix that the filtered
		/// queries append a WHERE clause to.
		/// </summary>
		private System.Data.SqlClient.SqlCommand sqlSelectCommand1;
		private System.Data.SqlClient.SqlCommand sqlUpdateCommand1;
		/// <summary>
		/// Connection shared by every command and adapter in this class. Opening and closing it in
		/// one method therefore affects all of them.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1;
		/// <summary>
		/// Container handed to Dispose; it stays null unless something assigns it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Select for the UNLUResult adapter. It reads every column of UNLUResult.
		/// </summary>
		private System.Data.SqlClient.SqlCommand sqlSelectCommand2;
		private System.Data.SqlClient.SqlCommand sqlInsertCommand2;
		private System.Data.SqlClient.SqlCommand sqlUpdateCommand2;
		private System.Data.SqlClient.SqlCommand sqlDeleteCommand2;
		/// <summary>
		/// Adapter for the UNLUResult table, built from the second command set. Its update and
		/// delete match rows on original values, with IsNull_ flags for the nullable count columns.
		/// </summary>
		private System.Data.SqlClient.SqlDataAdapter sqlAdapterUNLUResult;
		private System.Data.SqlClient.SqlCommand sqlSelectCommand3;
		/// <summary>
		/// Read-only adapter for the sentence view. Only a SelectCommand is set, so it fills data
		/// but cannot write changes back.
		/// </summary>
		private System.Data.SqlClient.SqlDataAdapter sqlAdapterSentenceView;
		/// <summary>
		/// Created on the first SetResult call and reused after that. Only the parameter values
		/// change between calls.
		/// </summary>
		private SqlCommand sqlSetConsistant;
		/// <summary>
		/// Created on the first SaveRevisedTree call and reused after that.
		/// </summary>
		private SqlCommand sqlSaveRevisedTreet;
		/// <summary>
		/// Created on the first SaveSemanticTree(int, string) call and reused after that.
		/// </summary>
		private SqlCommand sqlSaveSemanticTree;
		/// <summary>
		/// Parameters are created once, but the CommandText is rebuilt on every SaveAnalyzeResult
		/// call because the target table is a per-call argument.
		/// </summary>
		private SqlCommand sqlAnalyzeResult;
		/// <summary>
		/// Same pattern as sqlAnalyzeResult, serving SaveSegmentResult with its smaller column set.
		/// </summary>
		private SqlCommand sqlSegmentResult;

		/// <summary>
		/// Default constructor: builds the commands and then points the shared connection at the
		/// configured database.
		/// </summary>
		public CoSentence()
		{
			InitializeComponent();
            // Must run after InitializeComponent, because that method assigns its own connection
            // string. Running it earlier would let that value overwrite the configured one.
            sqlConnection1.ConnectionString = Semantics.Base.Config.EOSConfiguration.ConnectionString;
		}

		/// <summary>
		/// Constructor that registers this component with a container. It does not override the
		/// connection string, so the value assigned in InitializeComponent stays in effect.
		/// </summary>
		public CoSentence(System.ComponentModel.IContainer container)
		{
			///
			/// Windows.Forms 类撰写设计器支持所必需的
			///
			container.Add((System.ComponentModel.IComponent)this);
			

			// Builds the same command and adapter set as the default constructor.
			InitializeComponent();
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed children are released only on an explicit Dispose, not during finalization.
			if( disposing )
			{
				// The components field is null unless assigned, so this check keeps Dispose from
				// dereferencing null.
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Lets the base class finish its own cleanup after the container has been released.
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CoSentence));
			this.sqlAdapterSentence = new System.Data.SqlClient.SqlDataAdapter();
			this.sqlDeleteCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.sqlInsertCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlSelectCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlUpdateCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlSelectCommand2 = new System.Data.SqlClient.SqlCommand();
			this.sqlInsertCommand2 = new System.Data.SqlClient.SqlCommand();
			this.sqlUpdateCommand2 = new System.Data.SqlClient.SqlCommand();
			this.sqlDeleteCommand2 = new System.Data.SqlClient.SqlCommand();
            this.sqlAdapterUNLUResult = new System.Data.SqlClient.SqlDataAdapter();
			this.sqlSelectCommand3 = new System.Data.SqlClient.SqlCommand();
			this.sqlAdapterSentenceView = new System.Data.SqlClient.SqlDataAdapter();
			// 
			// sqlAdapterSentence
			// 
			this.sqlAdapterSentence.DeleteCommand = this.sqlDeleteCommand1;
			this.sqlAdapterSentence.InsertCommand = this.sqlInsertCommand1;
			this.sqlAdapterSentence.SelectCommand = this.sqlSelectCommand1;
			this.sqlAdapterSentence.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
																										  new System.Data.Common.DataTableMapping("Table", "Sentence", new System.Data.Common.DataColumnMapping[] {
																																																					  new System.Data.Common.DataColumnMapping("SentenceId", "SentenceId"),
																																																					  new System.Data.Common.DataColumnMapping("Sentence", "Sentence"),
																																																					  new System.Data.Common.DataColumnMapping("SemanticTree", "SemanticTree"),
																																																					  new System.Data.Common.DataColumnMapping("WordsSegment", "WordsSegment"),
																																																					  new System.Data.Common.DataColumnMapping("Success", "Success"),
																																																					  new System.Data.Common.DataColumnMapping("Consistant", "Consistant"),
																																																					  new System.Data.Common.DataColumnMapping("Mistake", "Mistake"),
																																																					  new System.Data.Common.DataColumnMapping("InputDate", "InputDate"),
																																																					  new System.Data.Common.DataColumnMapping("RevisedTree", "RevisedTree"),
																																																					  new System.Data.Common.DataColumnMapping("ComputedTree", "ComputedTree"),
																																																					  new System.Data.Common.DataColumnMapping("Enable", "Enable"),
																																																					  new System.Data.Common.DataColumnMapping("FENSALIXConsistant", "FENSALIXConsistant"),
																																																					  new System.Data.Common.DataColumnMapping("SourceId", "SourceId"),
																																																					  new System.Data.Common.DataColumnMapping("SegmentPattern", "SegmentPattern"),
																																																					  new System.Data.Common.DataColumnMapping("WordsNumber", "WordsNumber"),
																																																					  new System.Data.Common.DataColumnMapping("ICTCSegment", "ICTCSegment"),
																																																					  new System.Data.Common.DataColumnMapping("ICTCSegCorrect", "ICTCSegCorrect")})});
			this.sqlAdapterSentence.UpdateCommand = this.sqlUpdateCommand1;
			// 
			// sqlDeleteCommand1
			// 
			this.sqlDeleteCommand1.CommandText = resources.GetString("sqlDeleteCommand1.CommandText");
			this.sqlDeleteCommand1.Connection = this.sqlConnection1;
			this.sqlDeleteCommand1.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
																									new System.Data.SqlClient.SqlParameter("@Original_SentenceId", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, false, 0, 0, "SentenceId", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@Original_Sentence", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, 0, 0, "Sentence", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@IsNull_Success", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, 0, 0, "Success", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									new System.Data.SqlClient.SqlParameter("@Original_Success", System.Data.SqlDbType.Bit, 0, System.Data.ParameterDirection.Input, false, 0, 0, "Success", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@IsNull_Consistant", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, 0, 0, "Consistant", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									new System.Data.SqlClient.SqlParameter("@Original_Consistant", System.Data.SqlDbType.Bit, 0, System.Data.ParameterDirection.Input, false, 0, 0, "Consistant", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@IsNull_Mistake", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, 0, 0, "Mistake", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									new System.Data.SqlClient.SqlParameter("@Original_Mistake", System.Data.SqlDbType.Bit, 0, System.Data.ParameterDirection.Input, false, 0, 0, "Mistake", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@IsNull_InputDate", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, 0, 0, "InputDate", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									new System.Data.SqlClient.SqlParameter("@Original_InputDate", System.Data.SqlDbType.DateTime, 0, System.Data.ParameterDirection.Input, false, 0, 0, "InputDate", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@IsNull_Enable", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, 0, 0, "Enable", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									new System.Data.SqlClient.SqlParameter("@Original_Enable", System.Data.SqlDbType.Bit, 0, System.Data.ParameterDirection.Input, false, 0, 0, "Enable", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@IsNull_FENSALIXConsistant", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, 0, 0, "FENSALIXConsistant", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									new System.Data.SqlClient.SqlParameter("@Original_FENSALIXConsistant", System.Data.SqlDbType.Bit, 0, System.Data.ParameterDirection.Input, false, 0, 0, "FENSALIXConsistant", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@IsNull_SourceId", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, 0, 0, "SourceId", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									new System.Data.SqlClient.SqlParameter("@Original_SourceId", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, false, 0, 0, "SourceId", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@IsNull_SegmentPattern", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, 0, 0, "SegmentPattern", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									new System.Data.SqlClient.SqlParameter("@Original_SegmentPattern", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, 0, 0, "SegmentPattern", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@IsNull_WordsNumber", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, 0, 0, "WordsNumber", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									new System.Data.SqlClient.SqlParameter("@Original_WordsNumber", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, false, 0, 0, "WordsNumber", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@IsNull_ICTCSegCorrect", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, 0, 0, "ICTCSegCorrect", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									new System.Data.SqlClient.SqlParameter("@Original_ICTCSegCorrect", System.Data.SqlDbType.Bit, 0, System.Data.ParameterDirection.Input, false, 0, 0, "ICTCSegCorrect", System.Data.DataRowVersion.Original, null)});
			// 
			// sqlConnection1
			// 
			this.sqlConnection1.ConnectionString = "Data Source=localhost\\SQLExpress;Initial Catalog=IntelliAgent;Integrated Securit" +
				"y=True";
			this.sqlConnection1.FireInfoMessageEventOnUserErrors = false;
			// 
			// sqlInsertCommand1
			// 
			this.sqlInsertCommand1.CommandText = resources.GetString("sqlInsertCommand1.CommandText");
			this.sqlInsertCommand1.Connection = this.sqlConnection1;
			this.sqlInsertCommand1.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
																									new System.Data.SqlClient.SqlParameter("@Sentence", System.Data.SqlDbType.NChar, 0, "Sentence"),
																									new System.Data.SqlClient.SqlParameter("@SemanticTree", System.Data.SqlDbType.Text, 0, "SemanticTree"),
																									new System.Data.SqlClient.SqlParameter("@WordsSegment", System.Data.SqlDbType.Text, 0, "WordsSegment"),
																									new System.Data.SqlClient.SqlParameter("@Success", System.Data.SqlDbType.Bit, 0, "Success"),
																									new System.Data.SqlClient.SqlParameter("@Consistant", System.Data.SqlDbType.Bit, 0, "Consistant"),
																									new System.Data.SqlClient.SqlParameter("@Mistake", System.Data.SqlDbType.Bit, 0, "Mistake"),
																									new System.Data.SqlClient.SqlParameter("@InputDate", System.Data.SqlDbType.DateTime, 0, "InputDate"),
																									new System.Data.SqlClient.SqlParameter("@RevisedTree", System.Data.SqlDbType.Text, 0, "RevisedTree"),
																									new System.Data.SqlClient.SqlParameter("@ComputedTree", System.Data.SqlDbType.Text, 0, "ComputedTree"),
																									new System.Data.SqlClient.SqlParameter("@Enable", System.Data.SqlDbType.Bit, 0, "Enable"),
																									new System.Data.SqlClient.SqlParameter("@FENSALIXConsistant", System.Data.SqlDbType.Bit, 0, "FENSALIXConsistant"),
																									new System.Data.SqlClient.SqlParameter("@SourceId", System.Data.SqlDbType.Int, 0, "SourceId"),
																									new System.Data.SqlClient.SqlParameter("@SegmentPattern", System.Data.SqlDbType.NChar, 0, "SegmentPattern"),
																									new System.Data.SqlClient.SqlParameter("@WordsNumber", System.Data.SqlDbType.Int, 0, "WordsNumber"),
																									new System.Data.SqlClient.SqlParameter("@ICTCSegment", System.Data.SqlDbType.Text, 0, "ICTCSegment"),
																									new System.Data.SqlClient.SqlParameter("@ICTCSegCorrect", System.Data.SqlDbType.Bit, 0, "ICTCSegCorrect")});
			// 
			// sqlSelectCommand1
			// 
			this.sqlSelectCommand1.CommandText = resources.GetString("sqlSelectCommand1.CommandText");
			this.sqlSelectCommand1.Connection = this.sqlConnection1;
			// 
			// sqlUpdateCommand1
			// 
			this.sqlUpdateCommand1.CommandText = resources.GetString("sqlUpdateCommand1.CommandText");
			this.sqlUpdateCommand1.Connection = this.sqlConnection1;
			this.sqlUpdateCommand1.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
																									new System.Data.SqlClient.SqlParameter("@Sentence", System.Data.SqlDbType.NChar, 0, "Sentence"),
																									new System.Data.SqlClient.SqlParameter("@SemanticTree", System.Data.SqlDbType.Text, 0, "SemanticTree"),
																									new System.Data.SqlClient.SqlParameter("@WordsSegment", System.Data.SqlDbType.Text, 0, "WordsSegment"),
																									new System.Data.SqlClient.SqlParameter("@Success", System.Data.SqlDbType.Bit, 0, "Success"),
																									new System.Data.SqlClient.SqlParameter("@Consistant", System.Data.SqlDbType.Bit, 0, "Consistant"),
																									new System.Data.SqlClient.SqlParameter("@Mistake", System.Data.SqlDbType.Bit, 0, "Mistake"),
																									new System.Data.SqlClient.SqlParameter("@InputDate", System.Data.SqlDbType.DateTime, 0, "InputDate"),
																									new System.Data.SqlClient.SqlParameter("@RevisedTree", System.Data.SqlDbType.Text, 0, "RevisedTree"),
																									new System.Data.SqlClient.SqlParameter("@ComputedTree", System.Data.SqlDbType.Text, 0, "ComputedTree"),
																									new System.Data.SqlClient.SqlParameter("@Enable", System.Data.SqlDbType.Bit, 0, "Enable"),
																									new System.Data.SqlClient.SqlParameter("@FENSALIXConsistant", System.Data.SqlDbType.Bit, 0, "FENSALIXConsistant"),
																									new System.Data.SqlClient.SqlParameter("@SourceId", System.Data.SqlDbType.Int, 0, "SourceId"),
																									new System.Data.SqlClient.SqlParameter("@SegmentPattern", System.Data.SqlDbType.NChar, 0, "SegmentPattern"),
																									new System.Data.SqlClient.SqlParameter("@WordsNumber", System.Data.SqlDbType.Int, 0, "WordsNumber"),
																									new System.Data.SqlClient.SqlParameter("@ICTCSegment", System.Data.SqlDbType.Text, 0, "ICTCSegment"),
																									new System.Data.SqlClient.SqlParameter("@ICTCSegCorrect", System.Data.SqlDbType.Bit, 0, "ICTCSegCorrect"),
																									new System.Data.SqlClient.SqlParameter("@Original_SentenceId", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, false, 0, 0, "SentenceId", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@Original_Sentence", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, 0, 0, "Sentence", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@IsNull_Success", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, 0, 0, "Success", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									new System.Data.SqlClient.SqlParameter("@Original_Success", System.Data.SqlDbType.Bit, 0, System.Data.ParameterDirection.Input, false, 0, 0, "Success", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@IsNull_Consistant", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, 0, 0, "Consistant", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									new System.Data.SqlClient.SqlParameter("@Original_Consistant", System.Data.SqlDbType.Bit, 0, System.Data.ParameterDirection.Input, false, 0, 0, "Consistant", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@IsNull_Mistake", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, 0, 0, "Mistake", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									new System.Data.SqlClient.SqlParameter("@Original_Mistake", System.Data.SqlDbType.Bit, 0, System.Data.ParameterDirection.Input, false, 0, 0, "Mistake", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@IsNull_InputDate", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, 0, 0, "InputDate", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									new System.Data.SqlClient.SqlParameter("@Original_InputDate", System.Data.SqlDbType.DateTime, 0, System.Data.ParameterDirection.Input, false, 0, 0, "InputDate", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@IsNull_Enable", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, 0, 0, "Enable", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									new System.Data.SqlClient.SqlParameter("@Original_Enable", System.Data.SqlDbType.Bit, 0, System.Data.ParameterDirection.Input, false, 0, 0, "Enable", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@IsNull_FENSALIXConsistant", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, 0, 0, "FENSALIXConsistant", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									new System.Data.SqlClient.SqlParameter("@Original_FENSALIXConsistant", System.Data.SqlDbType.Bit, 0, System.Data.ParameterDirection.Input, false, 0, 0, "FENSALIXConsistant", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@IsNull_SourceId", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, 0, 0, "SourceId", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									new System.Data.SqlClient.SqlParameter("@Original_SourceId", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, false, 0, 0, "SourceId", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@IsNull_SegmentPattern", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, 0, 0, "SegmentPattern", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									new System.Data.SqlClient.SqlParameter("@Original_SegmentPattern", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, 0, 0, "SegmentPattern", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@IsNull_WordsNumber", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, 0, 0, "WordsNumber", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									new System.Data.SqlClient.SqlParameter("@Original_WordsNumber", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, false, 0, 0, "WordsNumber", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@IsNull_ICTCSegCorrect", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, 0, 0, "ICTCSegCorrect", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									new System.Data.SqlClient.SqlParameter("@Original_ICTCSegCorrect", System.Data.SqlDbType.Bit, 0, System.Data.ParameterDirection.Input, false, 0, 0, "ICTCSegCorrect", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@SentenceId", System.Data.SqlDbType.Int, 4, "SentenceId")});
			// 
			// sqlSelectCommand2
			// 
			this.sqlSelectCommand2.CommandText = "SELECT UNLUResult.*\r\nFROM UNLUResult";
			this.sqlSelectCommand2.Connection = this.sqlConnection1;
			// 
			// sqlInsertCommand2
			// 
			this.sqlInsertCommand2.CommandText = resources.GetString("sqlInsertCommand2.CommandText");
			this.sqlInsertCommand2.Connection = this.sqlConnection1;
			this.sqlInsertCommand2.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
																									new System.Data.SqlClient.SqlParameter("@SentenceId", System.Data.SqlDbType.Int, 0, "SentenceId"),
																									new System.Data.SqlClient.SqlParameter("@Success", System.Data.SqlDbType.Bit, 0, "Success"),
																									new System.Data.SqlClient.SqlParameter("@Correct", System.Data.SqlDbType.Bit, 0, "Correct"),
																									new System.Data.SqlClient.SqlParameter("@ResultTree", System.Data.SqlDbType.Text, 0, "ResultTree"),
																									new System.Data.SqlClient.SqlParameter("@ProcessTime", System.Data.SqlDbType.Int, 0, "ProcessTime"),
																									new System.Data.SqlClient.SqlParameter("@WordsNumber", System.Data.SqlDbType.Int, 0, "WordsNumber"),
																									new System.Data.SqlClient.SqlParameter("@CorrectSegmentNumber", System.Data.SqlDbType.Int, 0, "CorrectSegmentNumber"),
																									new System.Data.SqlClient.SqlParameter("@CorrectWordTypeNumber", System.Data.SqlDbType.Int, 0, "CorrectWordTypeNumber")});
			// 
			// sqlUpdateCommand2
			// 
			this.sqlUpdateCommand2.CommandText = resources.GetString("sqlUpdateCommand2.CommandText");
			this.sqlUpdateCommand2.Connection = this.sqlConnection1;
			this.sqlUpdateCommand2.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
																									new System.Data.SqlClient.SqlParameter("@SentenceId", System.Data.SqlDbType.Int, 0, "SentenceId"),
																									new System.Data.SqlClient.SqlParameter("@Success", System.Data.SqlDbType.Bit, 0, "Success"),
																									new System.Data.SqlClient.SqlParameter("@Correct", System.Data.SqlDbType.Bit, 0, "Correct"),
																									new System.Data.SqlClient.SqlParameter("@ResultTree", System.Data.SqlDbType.Text, 0, "ResultTree"),
																									new System.Data.SqlClient.SqlParameter("@ProcessTime", System.Data.SqlDbType.Int, 0, "ProcessTime"),
																									new System.Data.SqlClient.SqlParameter("@WordsNumber", System.Data.SqlDbType.Int, 0, "WordsNumber"),
																									new System.Data.SqlClient.SqlParameter("@CorrectSegmentNumber", System.Data.SqlDbType.Int, 0, "CorrectSegmentNumber"),
																									new System.Data.SqlClient.SqlParameter("@CorrectWordTypeNumber", System.Data.SqlDbType.Int, 0, "CorrectWordTypeNumber"),
																									new System.Data.SqlClient.SqlParameter("@Original_SentenceId", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, false, 0, 0, "SentenceId", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@Original_Success", System.Data.SqlDbType.Bit, 0, System.Data.ParameterDirection.Input, false, 0, 0, "Success", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@Original_Correct", System.Data.SqlDbType.Bit, 0, System.Data.ParameterDirection.Input, false, 0, 0, "Correct", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@Original_ProcessTime", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, false, 0, 0, "ProcessTime", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@IsNull_WordsNumber", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, 0, 0, "WordsNumber", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									new System.Data.SqlClient.SqlParameter("@Original_WordsNumber", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, false, 0, 0, "WordsNumber", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@IsNull_CorrectSegmentNumber", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, 0, 0, "CorrectSegmentNumber", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									new System.Data.SqlClient.SqlParameter("@Original_CorrectSegmentNumber", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, false, 0, 0, "CorrectSegmentNumber", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@IsNull_CorrectWordTypeNumber", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, 0, 0, "CorrectWordTypeNumber", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									new System.Data.SqlClient.SqlParameter("@Original_CorrectWordTypeNumber", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, false, 0, 0, "CorrectWordTypeNumber", System.Data.DataRowVersion.Original, null)});
			// 
			// sqlDeleteCommand2
			// 
			this.sqlDeleteCommand2.CommandText = resources.GetString("sqlDeleteCommand2.CommandText");
			this.sqlDeleteCommand2.Connection = this.sqlConnection1;
			this.sqlDeleteCommand2.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
																									new System.Data.SqlClient.SqlParameter("@Original_SentenceId", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, false, 0, 0, "SentenceId", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@Original_Success", System.Data.SqlDbType.Bit, 0, System.Data.ParameterDirection.Input, false, 0, 0, "Success", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@Original_Correct", System.Data.SqlDbType.Bit, 0, System.Data.ParameterDirection.Input, false, 0, 0, "Correct", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@Original_ProcessTime", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, false, 0, 0, "ProcessTime", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@IsNull_WordsNumber", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, 0, 0, "WordsNumber", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									new System.Data.SqlClient.SqlParameter("@Original_WordsNumber", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, false, 0, 0, "WordsNumber", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@IsNull_CorrectSegmentNumber", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, 0, 0, "CorrectSegmentNumber", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									new System.Data.SqlClient.SqlParameter("@Original_CorrectSegmentNumber", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, false, 0, 0, "CorrectSegmentNumber", System.Data.DataRowVersion.Original, null),
																									new System.Data.SqlClient.SqlParameter("@IsNull_CorrectWordTypeNumber", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, 0, 0, "CorrectWordTypeNumber", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									new System.Data.SqlClient.SqlParameter("@Original_CorrectWordTypeNumber", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, false, 0, 0, "CorrectWordTypeNumber", System.Data.DataRowVersion.Original, null)});
			// 
			// sqlAdapterUNLUResult
			// 
			this.sqlAdapterUNLUResult.DeleteCommand = this.sqlDeleteCommand2;
			this.sqlAdapterUNLUResult.InsertCommand = this.sqlInsertCommand2;
			this.sqlAdapterUNLUResult.SelectCommand = this.sqlSelectCommand2;
			this.sqlAdapterUNLUResult.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
																											new System.Data.Common.DataTableMapping("Table", "UNLUResult", new System.Data.Common.DataColumnMapping[] {
																																																			  new System.Data.Common.DataColumnMapping("SentenceId", "SentenceId"),
																																																			  new System.Data.Common.DataColumnMapping("Success", "Success"),
																																																			  new System.Data.Common.DataColumnMapping("Correct", "Correct"),
																																																			  new System.Data.Common.DataColumnMapping("ResultTree", "ResultTree"),
																																																			  new System.Data.Common.DataColumnMapping("ProcessTime", "ProcessTime"),
																																																			  new System.Data.Common.DataColumnMapping("WordsNumber", "WordsNumber"),
																																																			  new System.Data.Common.DataColumnMapping("CorrectSegmentNumber", "CorrectSegmentNumber"),
																																																			  new System.Data.Common.DataColumnMapping("CorrectWordTypeNumber", "CorrectWordTypeNumber")})});
			this.sqlAdapterUNLUResult.UpdateCommand = this.sqlUpdateCommand2;
			// 
			// sqlSelectCommand3
			// 
			this.sqlSelectCommand3.CommandText = resources.GetString("sqlSelectCommand3.CommandText");
			this.sqlSelectCommand3.Connection = this.sqlConnection1;
			// 
			// sqlAdapterSentenceView
			// 
			this.sqlAdapterSentenceView.SelectCommand = this.sqlSelectCommand3;
			this.sqlAdapterSentenceView.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
																											 new System.Data.Common.DataTableMapping("Table", "SentenceView", new System.Data.Common.DataColumnMapping[] {
																																																			   new System.Data.Common.DataColumnMapping("SentenceId", "SentenceId"),
																																																			   new System.Data.Common.DataColumnMapping("Sentence", "Sentence"),
																																																			   new System.Data.Common.DataColumnMapping("SourceId", "SourceId"),
																																																			   new System.Data.Common.DataColumnMapping("SemanticTree", "SemanticTree"),
																																																			   new System.Data.Common.DataColumnMapping("Caliber", "Caliber"),
																																																			   new System.Data.Common.DataColumnMapping("WordsSegment", "WordsSegment"),
																																																			   new System.Data.Common.DataColumnMapping("SegmentPattern", "SegmentPattern"),
																																																			   new System.Data.Common.DataColumnMapping("RevisedTree", "RevisedTree"),
																																																			   new System.Data.Common.DataColumnMapping("Clinched", "Clinched"),
																																																			   new System.Data.Common.DataColumnMapping("ComputedTree", "ComputedTree"),
																																																			   new System.Data.Common.DataColumnMapping("Success", "Success"),
																																																			   new System.Data.Common.DataColumnMapping("ResultTree", "ResultTree"),
																																																			   new System.Data.Common.DataColumnMapping("ProcessTime", "ProcessTime"),
																																																			   new System.Data.Common.DataColumnMapping("WordsNumber", "WordsNumber"),
																																																			   new System.Data.Common.DataColumnMapping("CorrectSegmentNumber", "CorrectSegmentNumber"),
																																																			   new System.Data.Common.DataColumnMapping("CorrectWordTypeNumber", "CorrectWordTypeNumber"),
																																																			   new System.Data.Common.DataColumnMapping("FENSALIXConsistant", "FENSALIXConsistant"),
																																																			   new System.Data.Common.DataColumnMapping("Consistant", "Consistant"),
																																																			   new System.Data.Common.DataColumnMapping("Enable", "Enable"),
																																																			   new System.Data.Common.DataColumnMapping("ICTCCCCCorrect", "ICTCCCCCorrect"),
																																																			   new System.Data.Common.DataColumnMapping("ICTCWordsNumber", "ICTCWordsNumber"),
																																																			   new System.Data.Common.DataColumnMapping("UNLUCorrect", "UNLUCorrect"),
																																																			   new System.Data.Common.DataColumnMapping("PCFGSuccess", "PCFGSuccess"),
																																																			   new System.Data.Common.DataColumnMapping("PCFGCorrect", "PCFGCorrect"),
																																																			   new System.Data.Common.DataColumnMapping("TELRARATree", "TELRARATree")})});
			
			this.sqlAdapterSentenceView.RowUpdated += new System.Data.SqlClient.SqlRowUpdatedEventHandler(this.sqlAdapterSentenceView_RowUpdated);

		}
		#endregion

		/// <summary>
		/// Fills dsSentence with the unfiltered default query and returns the number of rows added.
		/// </summary>
		public int FillSentence(DsSentence dsSentence) {
			// Restores the default select, which GetSentences and GetSentenceRow leave replaced
			// with their own filtered commands.
			this.sqlAdapterSentence.SelectCommand = this.sqlSelectCommand1;
			return this.sqlAdapterSentence.Fill(dsSentence);
		}

		/// <summary>
		/// 根据sqlSelectCommand1指定的查询获取数据
		/// </summary>
		/// <param name="dsSentence">类型化的数据集</param>
		/// <param name="condition">查询条件</param>
		/// <returns></returns>
		public int GetSentences(DsSentence dsSentence, string condition) {
			// Builds a one-off command on the shared connection. The adapter opens and closes the
			// connection itself during Fill.
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = this.sqlConnection1;
			// The caller's condition is appended verbatim as a SQL predicate. For example, the
			// condition "SourceId=3" gives the default select text followed by " WHERE
			// SourceId=3".
			cmd.CommandText = sqlSelectCommand1.CommandText + " WHERE " + condition;
			// Replaces the adapter's SelectCommand, which stays replaced until FillSentence or
			// another query method sets it again.
			this.sqlAdapterSentence.SelectCommand = cmd;
			int row = this.sqlAdapterSentence.Fill(dsSentence);
			return row;
		}
        /// <summary>
        /// 根据sqlSelectCommand3指定的查询获取数据
        /// </summary>
        /// <param name="dsSentenceView">类型化的数据集</param>
        /// <param name="condition">条件</param>
        /// <returns>返回行数</returns>
		public int GetSentenceView(DsSentenceView dsSentenceView, string condition) {
			// Same approach as GetSentences, but it uses the view query and the view adapter.
			SqlCommand cmd = new SqlCommand();
            cmd.Connection = this.sqlConnection1;
            // The condition is used as raw SQL after WHERE, so it must name columns of the
            // sentence view.
            cmd.CommandText = sqlSelectCommand3.CommandText + " WHERE " + condition;
			this.sqlAdapterSentenceView.SelectCommand = cmd;
			int row = this.sqlAdapterSentenceView.Fill(dsSentenceView);
			return row;
		}

		/// <summary>
        /// 以SentenceId为条件进行查询SentenceView
		/// </summary>
		/// <param name="sentenceid">句子Id</param>
		/// <returns>返回行</returns>
		public DsSentenceView.SentenceViewRow GetSentenceViewRow(int sentenceid) {
			// Looks up a single view row by id, filling a new, empty table so rows from earlier
			// calls cannot affect the count.
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = this.sqlConnection1;
			// The integer id is written into the SQL text directly; an int formats only as digits
			// and an optional minus sign.
			cmd.CommandText = sqlSelectCommand3.CommandText + " WHERE SentenceId=" + sentenceid.ToString();
			this.sqlAdapterSentence.SelectCommand = cmd;
			DsSentenceView.SentenceViewDataTable dt = new DsSentenceView.SentenceViewDataTable();
			int row = this.sqlAdapterSentence.Fill(dt);
			// Exactly one match is required: both zero rows and duplicate ids give null.
			if (row == 1)
				return (DsSentenceView.SentenceViewRow)dt.Rows[0];
			else return null;
		}

		/// <summary>
		/// 根据参数获取数据库行
		/// </summary>
		/// <param name="sentenceid">句子Id</param>
		/// <returns>DsSentence.SentenceRow</returns>
		public DsSentence.SentenceRow GetSentenceRow(int sentenceid) {
			// Returns the Sentence row with the given id, or null unless exactly one row matches.
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = this.sqlConnection1;
			cmd.CommandText = sqlSelectCommand1.CommandText + " WHERE SentenceId=" + sentenceid.ToString();
			this.sqlAdapterSentence.SelectCommand = cmd;
			// A new table per call keeps the row count limited to this query's result.
			DsSentence.SentenceDataTable dt = new DsSentence.SentenceDataTable();
			int row = this.sqlAdapterSentence.Fill(dt);
			if (row == 1)
				return (DsSentence.SentenceRow)dt.Rows[0];
			else return null;
		}

		/// <summary>
		/// 按句子查询
		/// </summary>
		/// <param name="sentence">文本句子</param>
		/// <returns>DsSentence.SentenceRow</returns>
		public DsSentence.SentenceRow GetSentenceRow(string sentence) {
			// Finds a sentence by its exact text and binds that text as a parameter instead of
			// placing it in the SQL.
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = this.sqlConnection1;
			cmd.CommandText = sqlSelectCommand1.CommandText + " WHERE Sentence=@Sentence";
			SqlParameter para1 = cmd.Parameters.Add("@Sentence", SqlDbType.NChar);
			para1.Value = sentence;
			this.sqlAdapterSentence.SelectCommand = cmd;
			DsSentence.SentenceDataTable dt = new DsSentence.SentenceDataTable();
			int row = this.sqlAdapterSentence.Fill(dt);
			// If the same text is stored more than once, the method returns null, just as it does
			// when no row is found.
			if (row == 1)
				return (DsSentence.SentenceRow)dt.Rows[0];
			else return null;
		}
        /// <summary>
        /// 根据语句内容查询句子Id
        /// </summary>
        /// <param name="sentence">句子内容</param>
        /// <returns>查询到的结果</returns>
        public int GetSentenceId(String sentence)
        {
            // Returns the id of the sentence with this text, or -1 when none is found. The value
            // comes back through an output parameter, not a result set.
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = this.sqlConnection1;
            cmd.Parameters.Add("@Sentence", SqlDbType.NChar, 0);
            SqlParameter para2 = cmd.Parameters.Add("@SentenceId", SqlDbType.Int, 4);
            para2.Direction = ParameterDirection.Output;
            // The SELECT assigns to a variable instead of returning rows, which is why
            // ExecuteNonQuery is enough to run it.
            cmd.CommandText = "SELECT @SentenceId=SentenceId FROM Sentence WHERE Sentence=@Sentence";
            cmd.Parameters["@Sentence"].Value = sentence;
            int iRowAffected;
            int sentenceid;
            try
            {
                this.sqlConnection1.Open();
                iRowAffected = cmd.ExecuteNonQuery();
                this.sqlConnection1.Close();
                // When no row matches, the assignment never happens and the output parameter stays
                // DBNull. That case becomes the -1 sentinel, which SaveSemanticTree(string,
                // string) relies on.
                if (cmd.Parameters["@SentenceId"].Value is System.DBNull) return -1;
                sentenceid = (int)cmd.Parameters["@SentenceId"].Value;
                return sentenceid;
            }
            catch (Exception ex)
            {
                // Rethrows the failure. The finally block below still closes the connection.
                throw ex;
            }
            finally
            {
                // On success the connection has already been closed above, so this only acts when
                // an exception left it open.
                if (cmd.Connection.State == ConnectionState.Open)
                {
                    cmd.Connection.Close();
                }
            }
        }
        /// <summary>
        /// 插入一个句子进入数据库
        /// </summary>
        /// <param name="sentence">句子内容</param>
        /// <returns>SentenceId，数据库句子记录ID値</returns>
        public int InsertSentence(String sentence)
        {
            // Inserts the sentence text alone and returns the new row's identity value.
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = this.sqlConnection1;
            cmd.Parameters.Add("@Sentence", SqlDbType.NChar, 0);
            SqlParameter para2 = cmd.Parameters.Add("@SentenceId", SqlDbType.Int, 4);
            para2.Direction = ParameterDirection.Output;
            // Two statements in one batch. @@IDENTITY is read in the same session right after the
            // INSERT and copied into the output parameter.
            cmd.CommandText = "INSERT INTO Sentence (sentence) VALUES (@Sentence);SELECT @SentenceId=@@IDENTITY";
            cmd.Parameters["@Sentence"].Value = sentence;
            try
            {
                this.sqlConnection1.Open();
                int iRowAffected = cmd.ExecuteNonQuery();
                this.sqlConnection1.Close();
                // The output parameter is typed Int, so its value can be cast straight to int once
                // the batch has run.
                int sentenceid = (int)cmd.Parameters["@SentenceId"].Value;
                return sentenceid;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (cmd.Connection.State == ConnectionState.Open)
                {
                    cmd.Connection.Close();
                }
            }
        }
        /// <summary>
        ///  插入一个句子进入数据库
        /// </summary>
        /// <param name="sentence">句子内容</param>
        /// <param name="sourceid">句子来源Id</param>
        /// <returns>句子Id，数据库句子记录ID値</returns>
        public int InsertSentence(String sentence, int sourceid)
        {
            // Passing null for the segmentation stores NULL in WordsSegment.
            return InsertSentence(sentence, sourceid, null);
        }
        /// <summary>
        /// 插入一个句子进入数据库
        /// </summary>
        /// <param name="sentence">句子内容</param>
        /// <param name="sourceid">句子来源Id</param>
        /// <param name="wordsegment">词语切分</param>
        /// <returns>句子Id，数据库句子记录ID値</returns>
        public int InsertSentence(String sentence, int sourceid, String wordsegment) {
            // Inserts text, source id and an optional word segmentation, and returns the new
            // identity in the same way as the one-argument overload.
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = this.sqlConnection1;
            cmd.Parameters.Add("@Sentence", SqlDbType.NChar, 0);
            cmd.Parameters.Add("@SourceId", SqlDbType.Int, 0);
            cmd.Parameters.Add("@WordsSegment", SqlDbType.Text, 0);
            SqlParameter para2 = cmd.Parameters.Add("@SentenceId", SqlDbType.Int, 4);
            para2.Direction = ParameterDirection.Output;
            cmd.CommandText = "INSERT INTO Sentence (sentence, SourceId, WordsSegment) VALUES (@Sentence, @SourceId, @WordsSegment);SELECT @SentenceId=@@IDENTITY";
            cmd.Parameters["@Sentence"].Value = sentence;
            cmd.Parameters["@SourceId"].Value = sourceid;
			// A null segmentation is sent as DBNull.Value so the column is stored as SQL NULL.
			cmd.Parameters["@WordsSegment"].Value = wordsegment==null ? DBNull.Value:(Object)wordsegment;
            try {
                this.sqlConnection1.Open();
                int iRowAffected = cmd.ExecuteNonQuery();
                this.sqlConnection1.Close();
                int sentenceid = (int)cmd.Parameters["@SentenceId"].Value;
                return sentenceid;
            } catch (Exception ex) {
                throw ex;
            } finally {
                if (cmd.Connection.State == ConnectionState.Open) {
                    cmd.Connection.Close();
                }
            }
        }
        /// <summary>
		/// 插入一个句子及分析结果到数据库
		/// </summary>
		/// <param name="sentence">句子</param>
		/// <param name="wordsegmentation">词语切分</param>
		/// <param name="xmltreestructure">树形结构xml</param>
		/// <returns>bool</returns>
		public bool InsertSentence(String sentence, String wordsegmentation, String xmltreestructure) {
			// Inserts text, segmentation and semantic tree in one row. It returns whether any row
			// was inserted instead of returning the new id.
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = this.sqlConnection1;
			cmd.CommandText = "INSERT INTO Sentence (Sentence, WordsSegment, SemanticTree) VALUES (@Sentence, @WordsSegment, @SemanticTree)";
			cmd.Parameters.AddRange(new SqlParameter[] {
														   new SqlParameter("@Sentence", SqlDbType.NChar, 0),
														   new SqlParameter("@WordsSegment", SqlDbType.Text, 0),
														   new SqlParameter("@SemanticTree", SqlDbType.Text, 0)});
			cmd.Parameters["@Sentence"].Value = sentence;
			// Null segmentation becomes SQL NULL. The tree value is assigned as given on the next
			// line.
			cmd.Parameters["@WordsSegment"].Value = wordsegmentation==null ? DBNull.Value:(Object)wordsegmentation;
			cmd.Parameters["@SemanticTree"].Value = xmltreestructure;
			try {
				this.sqlConnection1.Open();
				int iRowAffected = cmd.ExecuteNonQuery();
				this.sqlConnection1.Close();
				if(iRowAffected>0)
					return true;
				else return false;
			} catch (Exception ex) {
				throw ex;
			} finally {
				if (cmd.Connection.State == ConnectionState.Open) {
					cmd.Connection.Close();
				}
			}
		}

		/// <summary>
        /// 保存分析结果及一致性属性
		/// </summary>
		/// <param name="sentenceid">句子Id</param>
		/// <param name="success">是否分析完成</param>
		/// <param name="consistant">分析结果是否正确</param>
		/// <returns>bool</returns>
		public bool SetResult(int sentenceid, bool success, Object consistant) {
			// Lazily builds the cached command. Its parameters are added only once, so later calls
			// just overwrite their values.
			if (this.sqlSetConsistant == null) {
				this.sqlSetConsistant = new SqlCommand();
				this.sqlSetConsistant.Connection = this.sqlConnection1;
				this.sqlSetConsistant.CommandText = "UPDATE Sentence SET Success=@Success, Consistant=@Consistant WHERE SentenceId=@SentenceId";
				this.sqlSetConsistant.Parameters.AddRange(
					new SqlParameter[] {
										   new SqlParameter("@SentenceId", SqlDbType.Int, 4),
										   new SqlParameter("@Success", SqlDbType.Bit, 1),
										   new SqlParameter("@Consistant", SqlDbType.Bit, 1)
					}
					);
			}
			this.sqlSetConsistant.Parameters["@SentenceId"].Value = sentenceid;
			this.sqlSetConsistant.Parameters["@Success"].Value = success;
			// Typed as object: whatever the caller passes goes directly into the Bit parameter.
			this.sqlSetConsistant.Parameters["@Consistant"].Value = consistant;
			try {
				this.sqlSetConsistant.Connection.Open();
				this.sqlSetConsistant.ExecuteNonQuery();
				// Returns true whenever the statement runs without error, even if no row has this
				// id.
				return true;
			} catch (Exception ex) {
				throw ex;
			} finally {
				if (this.sqlSetConsistant.Connection.State == ConnectionState.Open) {
					this.sqlSetConsistant.Connection.Close();
				}
			}
		}

		/// <summary>
        /// 保存修订树
		/// </summary>
		/// <param name="sentenceid">句子Id</param>
		/// <param name="RevisedTree">句子树形结构修订树</param>
		/// <returns>是否成功</returns>
		public bool SaveRevisedTree(int sentenceid, string RevisedTree) {
			// Same lazy build-once pattern as SetResult, for the RevisedTree column.
			if (this.sqlSaveRevisedTreet == null) {
				this.sqlSaveRevisedTreet = new SqlCommand();
				this.sqlSaveRevisedTreet.Connection = this.sqlConnection1;
				this.sqlSaveRevisedTreet.CommandText = "UPDATE Sentence SET RevisedTree=@RevisedTree WHERE SentenceId=@SentenceId";
				this.sqlSaveRevisedTreet.Parameters.AddRange(
					new SqlParameter[] {
										   new SqlParameter("@SentenceId", SqlDbType.Int, 4),
										   new SqlParameter("@RevisedTree", SqlDbType.Text, 0)
					}
					);
			}
			this.sqlSaveRevisedTreet.Parameters["@SentenceId"].Value = sentenceid;
			this.sqlSaveRevisedTreet.Parameters["@RevisedTree"].Value = RevisedTree;
			try {
				this.sqlSaveRevisedTreet.Connection.Open();
				this.sqlSaveRevisedTreet.ExecuteNonQuery();
				// Like SetResult, success means only that the UPDATE ran, not that a row matched.
				return true;
			} catch (Exception ex) {
				throw ex;
			} finally {
				if (this.sqlSaveRevisedTreet.Connection.State == ConnectionState.Open)
					this.sqlSaveRevisedTreet.Connection.Close();
			}
		}
		/// <summary>           
        /// 保存语义树，句子不存在时先插入句子
        /// </summary>
        /// <param name="sentence">句子</param>
        /// <param name="semantictree">句子树形结构</param>
        /// <returns>是否成功</returns>
		public bool SaveSemanticTree(String sentence, string semantictree) {
			// Looks the sentence up by text. A -1 result means it is missing, so it is inserted
			// first; then the tree is saved against the resulting id. For example, new text goes
			// through InsertSentence and returns a fresh id, which the update then targets.
			int sentenceid = this.GetSentenceId(sentence);
			if (sentenceid == -1)
				sentenceid = this.InsertSentence(sentence);
			return this.SaveSemanticTree(sentenceid, semantictree);
		}
		/// <summary>
        /// 保存语义树
		/// </summary>
		/// <param name="sentenceid">句子Id</param>
		/// <param name="semantictree">句子树形结构</param>
		/// <returns>是否成功</returns>
		public bool SaveSemanticTree(int sentenceid, string semantictree) {
			// Returns true only when the UPDATE changed at least one row, so an unknown id gives
			// false.
			int iRowAffected;
			if (this.sqlSaveSemanticTree == null) {
				this.sqlSaveSemanticTree = new SqlCommand();
				this.sqlSaveSemanticTree.CommandText = "UPDATE Sentence SET SemanticTree=@SemanticTree WHERE SentenceId=@SentenceId";
				this.sqlSaveSemanticTree.Connection = this.sqlConnection1;
				// Parameters are looked up by name below, so their order here does not matter.
				this.sqlSaveSemanticTree.Parameters.Add(new SqlParameter("@SemanticTree", SqlDbType.Text, 0));
				this.sqlSaveSemanticTree.Parameters.Add(new SqlParameter("@SentenceId", SqlDbType.Int, 4));
			}
			this.sqlSaveSemanticTree.Parameters["@SentenceId"].Value = sentenceid;
			this.sqlSaveSemanticTree.Parameters["@SemanticTree"].Value = semantictree;
			try {
				// The connection is not closed inside the try; the finally block closes it on both
				// success and failure.
				this.sqlSaveSemanticTree.Connection.Open();
				iRowAffected = this.sqlSaveSemanticTree.ExecuteNonQuery();
				if (iRowAffected >0)
					return true;
				else
					return false;
			} catch (Exception ex) {
				throw ex;
			} finally {
				if (this.sqlSaveSemanticTree.Connection.State == ConnectionState.Open)
					this.sqlSaveSemanticTree.Connection.Close();
			}
		}
		/// <summary>
        /// 插入一个句子现象到数据库
        /// </summary>
        /// <param name="sentenceid">句子Id</param>
        /// <param name="phenomenonid">现象Id</param>
        /// <returns>bool</returns>
		public bool InsertSentencePhenomenon(int sentenceid, int phenomenonid) {
			// Links a sentence to a phenomenon by inserting one row into the junction table. It
			// returns whether a row was written.
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = this.sqlConnection1;
			cmd.CommandText = "INSERT INTO Sentence_Phenomena (SentenceId, PhenomenonId) VALUES (@SentenceId, @PhenomenonId)";
			cmd.Parameters.AddRange(new SqlParameter[] {
														   new SqlParameter("@SentenceId", SqlDbType.Int, 0),
														   new SqlParameter("@PhenomenonId", SqlDbType.Int, 0)});
			cmd.Parameters["@SentenceId"].Value = sentenceid;
			cmd.Parameters["@PhenomenonId"].Value = phenomenonid;
			try {
				this.sqlConnection1.Open();
				int iRowAffected = cmd.ExecuteNonQuery();
				this.sqlConnection1.Close();
				if (iRowAffected>0)
					return true;
				else return false;
            } catch (Exception ex) {
				throw ex;
			} finally {
				if (cmd.Connection.State == ConnectionState.Open) {
					cmd.Connection.Close();
				}
			}
		}
		/// <summary>
        /// 从Sentence_Phenomena表中去除一个句子现象
		/// </summary>
		/// <param name="sentenceid">句子Id</param>
		/// <param name="phenomenonid">现象Id</param>
		/// <returns></returns>
		public bool RemoveSentencePhenomenon(int sentenceid, int phenomenonid) {
			// Removes the link for this exact pair. It returns false when no such pair existed.
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = this.sqlConnection1;
			cmd.CommandText = "DELETE FROM Sentence_Phenomena WHERE (SentenceId=@SentenceId) AND (PhenomenonId=@PhenomenonId)";
			cmd.Parameters.AddRange(new SqlParameter[] {
														   new SqlParameter("@SentenceId", SqlDbType.Int, 0),
														   new SqlParameter("@PhenomenonId", SqlDbType.Int, 0)});
			cmd.Parameters["@SentenceId"].Value = sentenceid;
			cmd.Parameters["@PhenomenonId"].Value = phenomenonid;
			try {
				this.sqlConnection1.Open();
				int iRowAffected = cmd.ExecuteNonQuery();
				this.sqlConnection1.Close();
				if (iRowAffected > 0)
					return true;
				else return false;
			} catch (Exception ex) {
				throw ex;
			} finally {
				if (cmd.Connection.State == ConnectionState.Open) {
					cmd.Connection.Close();
				}
			}
		}
		/// <summary>
        /// 保存分析结果
		/// </summary>
		/// <param name="table">保存分析结果的数据表名</param>
		/// <param name="sentenceid">句子Id</param>
		/// <param name="success">是否分析完成</param>
		/// <param name="correct">分析结果是否正确</param>
		/// <param name="segcorrect">切分是否正确</param>
		/// <param name="resulttree">结果树</param>
		/// <param name="processtime">分析时间</param>
		/// <param name="wordsnumber">句子长度</param>
		/// <param name="correctsegmentnumber">正确切分个数</param>
		/// <param name="correctwordtypenumber">正确切分词类个数</param>
		/// <param name="statenumber">最优树状态结点数</param>
		/// <returns></returns>
		public bool SaveAnalyzeResult(String table, int sentenceid, bool success, bool correct, object resulttree, int processtime, int wordsnumber, object segcorrect, int correctsegmentnumber, int correctwordtypenumber, int statenumber) {
			// Saves one analysis result into the table named by the caller. It tries an INSERT
			// first and, on a duplicate key, updates the existing row for the sentence instead.
			int iRowAffected;
			if (this.sqlAnalyzeResult == null) {
				this.sqlAnalyzeResult = new SqlCommand();
				this.sqlAnalyzeResult.Connection = this.sqlConnection1;
				// Added only on the first call. The same parameter objects serve both the INSERT
				// and the fallback UPDATE.
				this.sqlAnalyzeResult.Parameters.AddRange(
					new SqlParameter[] {
										   new SqlParameter("@SentenceId", SqlDbType.Int, 0, "SentenceId"),
										   new SqlParameter("@Success", SqlDbType.Bit, 0, "Success"),
										   new SqlParameter("@Correct", SqlDbType.Bit, 0, "Correct"),
										   new SqlParameter("@SegCorrect", SqlDbType.Bit, 0, "SegCorrect"),
										   new SqlParameter("@ResultTree", SqlDbType.Text, 0, "ResultTree"),
										   new SqlParameter("@ProcessTime", SqlDbType.Int, 0, "ProcessTime"),
										   new SqlParameter("@WordsNumber", SqlDbType.Int, 0, "WordsNumber"),
										   new SqlParameter("@CorrectSegmentNumber", SqlDbType.Int, 0, "CorrectSegmentNumber"),
										   new SqlParameter("@CorrectWordTypeNumber", SqlDbType.Int, 0, "CorrectWordTypeNumber"),
										   new SqlParameter("@StateNumber", SqlDbType.Int, 0, "CorrectWordTypeNumber")
					});
			}
			// Reset to INSERT on every call, because an earlier call may have left the UPDATE text
			// in place. The table name is bracket-quoted by QuoteTableName.
			this.sqlAnalyzeResult.CommandText = "INSERT INTO " + QuoteTableName(table) + "(SentenceId, Success, Correct, ResultTree, ProcessTime, WordsNumber, SegCorrect, CorrectSegmentNumber, CorrectWordTypeNumber, StateNumber)VALUES(@SentenceId, @Success, @Correct, @ResultTree, @ProcessTime, @WordsNumber, @SegCorrect, @CorrectSegmentNumber, @CorrectWordTypeNumber, @StateNumber)";
			this.sqlAnalyzeResult.Parameters["@SentenceId"].Value = sentenceid;
			this.sqlAnalyzeResult.Parameters["@Success"].Value = success;
			this.sqlAnalyzeResult.Parameters["@Correct"].Value = correct;
			// The nullable inputs segcorrect and resulttree map null to DBNull.Value, so those
			// columns store SQL NULL.
			this.sqlAnalyzeResult.Parameters["@SegCorrect"].Value = segcorrect == null ? DBNull.Value : segcorrect;
			this.sqlAnalyzeResult.Parameters["@ResultTree"].Value = resulttree == null ? DBNull.Value : resulttree;
			this.sqlAnalyzeResult.Parameters["@ProcessTime"].Value = processtime;
			this.sqlAnalyzeResult.Parameters["@WordsNumber"].Value = wordsnumber;
			this.sqlAnalyzeResult.Parameters["@CorrectSegmentNumber"].Value = correctsegmentnumber;
			this.sqlAnalyzeResult.Parameters["@CorrectWordTypeNumber"].Value = correctwordtypenumber;
			this.sqlAnalyzeResult.Parameters["@StateNumber"].Value = statenumber;
			try {
				this.sqlAnalyzeResult.Connection.Open();
				iRowAffected = this.sqlAnalyzeResult.ExecuteNonQuery();
				this.sqlAnalyzeResult.Connection.Close();
				if (iRowAffected >0)
					return true;
				else return false;
			} catch (SqlException ex) {
				// SQL Server error 2627 is a primary or unique key violation, meaning a row for
				// this sentence already exists in the table. Other SQL errors are rethrown.
				if (ex.Number == 2627) {
					// The UPDATE rewrites every column except SentenceId and StateNumber, so a
					// repeated save keeps the StateNumber stored by the first insert.
					this.sqlAnalyzeResult.CommandText = "UPDATE " + QuoteTableName(table) + " SET Success=@Success, Correct=@Correct, ResultTree=@ResultTree, ProcessTime=@ProcessTime, WordsNumber=@WordsNumber, SegCorrect=@SegCorrect, CorrectSegmentNumber=@CorrectSegmentNumber, CorrectWordTypeNumber=@CorrectWordTypeNumber WHERE (SentenceId=@SentenceId)";
					// Runs on the connection that is still open from the failed insert; the
					// finally block closes it afterwards.
					iRowAffected = this.sqlAnalyzeResult.ExecuteNonQuery();
					// The fallback reports success without checking how many rows the UPDATE
					// changed.
					return true;
				} else throw ex;
			} catch (Exception ex) {
				throw ex;
			} finally {
				if (this.sqlAnalyzeResult.Connection.State == ConnectionState.Open)
					this.sqlAnalyzeResult.Connection.Close();
			}
		}

		/// <summary>
        /// 保存切分评测结果
		/// </summary>
		/// <param name="table">切分方式名，作为数据表名</param>
		/// <param name="sentenceid">句子Id</param>
		/// <param name="wordsnumber">句子长度</param>
		/// <param name="segcorrect">切分是否正确</param>
		/// <param name="correctsegmentnumber">切分正确个数</param>
		/// <param name="correctwordtypenumber">词类切分正确个数</param>
		/// <returns></returns>
		public bool SaveSegmentResult(String table, int sentenceid, int wordsnumber, bool segcorrect, int correctsegmentnumber, int correctwordtypenumber) {
			// Same insert-then-update-on-duplicate pattern as SaveAnalyzeResult, limited to the
			// segmentation columns.
			int iRowAffected;
			if (this.sqlSegmentResult == null) {
				this.sqlSegmentResult = new SqlCommand();
				this.sqlSegmentResult.Connection = this.sqlConnection1;
				this.sqlSegmentResult.Parameters.AddRange(
					new SqlParameter[] {
										   new SqlParameter("@SentenceId", SqlDbType.Int, 0, "SentenceId"),
										   new SqlParameter("@SegCorrect", SqlDbType.Bit, 0, "SegCorrect"),
										   new SqlParameter("@WordsNumber", SqlDbType.Int, 0, "WordsNumber"),
										   new SqlParameter("@CorrectSegmentNumber", SqlDbType.Int, 0, "CorrectSegmentNumber"),
										   new SqlParameter("@CorrectWordTypeNumber", SqlDbType.Int, 0, "CorrectWordTypeNumber")
					});
			}
			// The INSERT text is rebuilt on each call so that a previous fallback UPDATE does not
			// carry over.
			this.sqlSegmentResult.CommandText = "INSERT INTO " + QuoteTableName(table) + "(SentenceId, WordsNumber, SegCorrect, CorrectSegmentNumber, CorrectWordTypeNumber)VALUES(@SentenceId, @WordsNumber, @SegCorrect, @CorrectSegmentNumber, @CorrectWordTypeNumber)";
			this.sqlSegmentResult.Parameters["@SentenceId"].Value = sentenceid;
			this.sqlSegmentResult.Parameters["@SegCorrect"].Value = segcorrect;
			this.sqlSegmentResult.Parameters["@WordsNumber"].Value = wordsnumber;
			this.sqlSegmentResult.Parameters["@CorrectSegmentNumber"].Value = correctsegmentnumber;
			this.sqlSegmentResult.Parameters["@CorrectWordTypeNumber"].Value = correctwordtypenumber;
			try {
				this.sqlSegmentResult.Connection.Open();
				iRowAffected = this.sqlSegmentResult.ExecuteNonQuery();
				this.sqlSegmentResult.Connection.Close();
				if (iRowAffected > 0)
					return true;
				else return false;
			} catch (SqlException ex) {
				// On a duplicate-key error (2627), an existing row for this sentence in the named
				// table gets its segmentation counts rewritten.
				if (ex.Number == 2627) {
					this.sqlSegmentResult.CommandText = "UPDATE " + QuoteTableName(table) + " SET WordsNumber=@WordsNumber, SegCorrect=@SegCorrect, CorrectSegmentNumber=@CorrectSegmentNumber, CorrectWordTypeNumber=@CorrectWordTypeNumber WHERE (SentenceId=@SentenceId)";
					iRowAffected = this.sqlSegmentResult.ExecuteNonQuery();
					return true;
				} else throw ex;
			} catch (Exception ex) {
				throw ex;
			} finally {
				if (this.sqlSegmentResult.Connection.State == ConnectionState.Open)
					this.sqlSegmentResult.Connection.Close();
			}
		}

		/// <summary>
		/// 将表名作为SQL标识符加上方括号
		/// </summary>
		/// <param name="table">数据表名</param>
		/// <returns>带方括号的表名</returns>
		private static string QuoteTableName(string table) {
			// A null name stays null, which leaves a null piece in the concatenated command text.
			if (table == null)
				return null;
			// Wraps the name in square brackets and doubles any closing bracket inside it. For
			// example, "Seg]A" becomes "[Seg]]A]", so the name is read as a single identifier.
			return "[" + table.Replace("]", "]]") + "]";
		}

		/// <summary>
        /// 获取句子树语料
		/// </summary>
		/// <param name="sentenceid">句子Id</param>
		/// <returns>语义节点</returns>
		public SemanticNode GetSentenceCorpusNode(int sentenceid) {
			// Callers must pass an id that matches exactly one view row. Otherwise the row is null
			// when its SemanticTree is read.
			DsSentenceView.SentenceViewRow sentenceviewrow = this.GetSentenceViewRow(sentenceid);
			return XmlSemanticNode.FromXml(sentenceviewrow.SemanticTree); 
		}
		
		

		/// <summary>
		/// Attached to the view adapter's RowUpdated event; its body does nothing.
		/// </summary>
		private void sqlAdapterSentenceView_RowUpdated(object sender, System.Data.SqlClient.SqlRowUpdatedEventArgs e) {
		}

	}
}
