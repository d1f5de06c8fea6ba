using System;
using System.Data;
using System.Data.SqlClient;

namespace Telvenex.Mind.DataAccess
{
	/// <summary>
	/// The grammar rules of the database: each rule once (SemanticRule, by its text "left->right"),
	/// and the sentences whose trees use it (SemanticRuleSource, with the tree path of the node).
	/// </summary>
	public class CoSemanticRule : CoBase
	{
		/// <summary>
		/// Stores the rule unless it is stored already, records that the sentence's tree uses it at
		/// path, and returns the rule's id.
		/// </summary>
		public int AddRule(int sentenceid, string wholerule, string conception, string rule, string attributes, string path)
		{
			SqlCommand find = new SqlCommand("SELECT @RuleId=RuleId FROM SemanticRule WHERE [Rule]=@Rule", this.Connection);
			find.Parameters.AddWithValue("@Rule", wholerule);
			find.Parameters.Add("@RuleId", SqlDbType.Int).Direction = ParameterDirection.Output;
			SqlCommand insert = new SqlCommand("INSERT INTO SemanticRule ([Rule], Conception, RightSide, Attributes) VALUES (@Rule, @Conception, @RightSide, @Attributes);SELECT @RuleId=@@IDENTITY", this.Connection);
			insert.Parameters.AddWithValue("@Rule", wholerule);
			insert.Parameters.AddWithValue("@Conception", conception);
			insert.Parameters.AddWithValue("@RightSide", rule);
			insert.Parameters.AddWithValue("@Attributes", (object)attributes ?? DBNull.Value);
			insert.Parameters.Add("@RuleId", SqlDbType.Int).Direction = ParameterDirection.Output;
			SqlCommand source = new SqlCommand("INSERT INTO SemanticRuleSource (RuleId, SentenceId, Path) VALUES (@RuleId, @SentenceId, @Path)", this.Connection);
			source.Parameters.AddWithValue("@SentenceId", sentenceid);
			source.Parameters.AddWithValue("@Path", (object)path ?? DBNull.Value);
			try
			{
				this.Connection.Open();
				find.ExecuteNonQuery();
				object ruleid = find.Parameters["@RuleId"].Value;
				if (ruleid is DBNull)
				{
					insert.ExecuteNonQuery();
					ruleid = insert.Parameters["@RuleId"].Value;
				}
				source.Parameters.AddWithValue("@RuleId", ruleid);
				source.ExecuteNonQuery();
				return (int)ruleid;
			}
			finally
			{
				if (this.Connection.State == ConnectionState.Open)
					this.Connection.Close();
			}
		}

		/// <summary>
		/// The rules the sentence's tree uses (RuleId, Rule, SentenceId, Path).
		/// </summary>
		public int GetSemanticRuleOfSentence(int sentenceid, DataSet ds)
		{
			SqlCommand command = new SqlCommand("SELECT * FROM SemanticRuleSourceView WHERE SentenceId=@SentenceId", this.Connection);
			command.Parameters.AddWithValue("@SentenceId", sentenceid);
			return new SqlDataAdapter(command).Fill(ds);
		}

		/// <summary>
		/// Deletes the rule sources that meet the condition (a WHERE clause without "WHERE").
		/// </summary>
		public int DeleteRuleSource(string condition)
		{
			return ExecuteSql("DELETE FROM SemanticRuleSource WHERE " + condition);
		}

		/// <summary>
		/// Every rule with the number of sentences that use it (Sources).
		/// </summary>
		public int GetSemanticRules(DataSet ds)
		{
			return FillDataSet("SemanticRuleView", ds);
		}
	}
}
