/*
 * Defines a DataSet with one table named SemanticPatternView whose rows are created as
 * SemanticPatternViewRow, so filled rows can be read through typed properties. The constructor
 * adds the table, the property finds it again by name, and the table's two overrides make every
 * new row, including those an adapter fills, a SemanticPatternViewRow.
 */
using System;
using System.Data;

namespace Telvenex.Mind.DataAccess
{
	/// <summary>
	/// Typed DataSet of SemanticPatternView; CoSemanticPattern's adapter fills its columns.
	/// </summary>
	public class DsSemanticPattern : DataSet
	{
		public DsSemanticPattern()
		{
			DataSetName = "DsSemanticPattern";
			Tables.Add(new SemanticPatternViewDataTable());
		}

		public SemanticPatternViewDataTable SemanticPatternView
		{
			// The lookup is by name, so it works only while the table keeps the name given in its
			// constructor.
			get { return (SemanticPatternViewDataTable)Tables["SemanticPatternView"]; }
		}

		public class SemanticPatternViewDataTable : DataTable
		{
			public SemanticPatternViewDataTable() : base("SemanticPatternView")
			{
			}

			protected override Type GetRowType()
			{
				return typeof(SemanticPatternViewRow);
			}

			/// <summary>
			/// DataTable calls this for each new row, so rows from NewRow or from an adapter's Fill
			/// come back as SemanticPatternViewRow.
			/// </summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new SemanticPatternViewRow(builder);
			}
		}

		public class SemanticPatternViewRow : DataRow
		{
			internal SemanticPatternViewRow(DataRowBuilder builder) : base(builder)
			{
			}

			/// <summary>
			/// Each accessor casts the stored value directly, and casting DBNull throws
			/// InvalidCastException; for the nullable columns, call the matching IsXNull method
			/// first.
			/// </summary>
			public int PatternId { get { return (int)this["PatternId"]; } }
			public string Pattern { get { return (string)this["Pattern"]; } }
			public string Conception { get { return (string)this["Conception"]; } }
			public string Nodes { get { return (string)this["Nodes"]; } }
			public string PatternXml { get { return (string)this["PatternXml"]; } }
			public int Core { get { return (int)this["Core"]; } }
			public bool IsSentence { get { return (bool)this["IsSentence"]; } }
			public bool IsTransitive { get { return (bool)this["IsTransitive"]; } }

			public bool IsNodesNull() { return IsNull("Nodes"); }
			public bool IsPatternXmlNull() { return IsNull("PatternXml"); }
			public bool IsCoreNull() { return IsNull("Core"); }
			public bool IsIsSentenceNull() { return IsNull("IsSentence"); }
			public bool IsIsTransitiveNull() { return IsNull("IsTransitive"); }
		}
	}
}
