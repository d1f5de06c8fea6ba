/*
 * Declares a DataSet with a single table named Sentence whose rows are SentenceRow; the row class
 * adds no accessors, so columns are read by name through the DataRow indexer.
 */
using System;
using System.Data;

namespace Telvenex.Mind.DataAccess
{
	/// <summary>
	/// Typed DataSet of the Sentence table; CoSentence's adapter fills its columns.
	/// </summary>
	public class DsSentence : DataSet
	{
		public DsSentence()
		{
			DataSetName = "DsSentence";
			Tables.Add(new SentenceDataTable());
		}

		public SentenceDataTable Sentence
		{
			get { return (SentenceDataTable)Tables["Sentence"]; }
		}

		public class SentenceDataTable : DataTable
		{
			public SentenceDataTable() : base("Sentence")
			{
			}

			protected override Type GetRowType()
			{
				return typeof(SentenceRow);
			}

			/// <summary>
			/// Makes rows created by NewRow or by an adapter's Fill SentenceRow instances.
			/// </summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new SentenceRow(builder);
			}
		}

		public class SentenceRow : DataRow
		{
			internal SentenceRow(DataRowBuilder builder) : base(builder)
			{
			}
		}
	}
}
