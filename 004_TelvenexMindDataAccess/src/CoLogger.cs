/*
 * Writes and updates rows in the parsing, question-answer, tutoring and correspondent tables, and
 * looks up correspondents by email. Each method that owns a SqlCommand field builds that command
 * on its first call, keeps it for later calls and only overwrites its parameter values afterwards.
 * Every command runs on the shared Connection from the base class, which the method opens just
 * before executing and closes right after, with a finally block closing it again if an error left
 * it open. Insert methods return the new identity, which the matching score methods then take as
 * the row id to update.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Telvenex.Mind.DataAccess
{
	public class CoLogger : CoBase
	{
		/// <summary>
		/// Built lazily by SaveParseResult on its first call and reused afterwards, as are the
		/// other command fields below.
		/// </summary>
		private SqlCommand sqlSaveParseResult;
		private SqlCommand sqlSaveScoret;

		private SqlCommand sqlSaveQA;
		private SqlCommand sqlDeleteQALogs;
		private SqlCommand sqlSaveQAScore;

		private SqlCommand sqlGetCorrespondentId;
		private SqlCommand sqlSaveQATutor;
		private SqlCommand sqlSaveTutorUnderstandScore;

		public int SaveParseResult(bool success, string sentence, string resulttree, int processtime)
		{
			if(sqlSaveParseResult == null)
			{
				sqlSaveParseResult	= new SqlCommand();
				sqlSaveParseResult.Connection = Connection;
				// The INSERT and the SELECT run as one batch, so the SELECT assigns the identity
				// of the row just inserted to the @Id output parameter.
				sqlSaveParseResult.CommandText = "INSERT INTO ParseLog (Success, Sentence, ResultTree, ProcessTime)" +
					"VALUES(@Success, @Sentence, @ResultTree, @ProcessTime);SELECT @Id=@@IDENTITY";

				sqlSaveParseResult.Parameters.AddRange(
					new SqlParameter[]{
										  new SqlParameter("@Success", SqlDbType.Bit, 0, "Success"),
										  new SqlParameter("@Sentence", SqlDbType.Text, 0, "Sentence"),
										  new SqlParameter("@ResultTree", SqlDbType.Xml, 0, "ResultTree"),
										  new SqlParameter("@ProcessTime", SqlDbType.Int, 0, "ProcessTime")});

				// Marked as output only after it is added, so the batch's assignment to @Id flows
				// back to this parameter's Value.
				SqlParameter parameterId = new SqlParameter("@Id", SqlDbType.Int, 0, "Id");
				sqlSaveParseResult.Parameters.Add(parameterId);
				parameterId.Direction = ParameterDirection.Output;
			}

			// Values are set on every call, outside the build block, so a cached command carries
			// the current arguments and not those of the first call.
			sqlSaveParseResult.Parameters["@Success"].Value = success;
			sqlSaveParseResult.Parameters["@Sentence"].Value = sentence;
			// A null tree is sent as DBNull so the column is stored as SQL NULL; the sentence is
			// passed as given, without this mapping.
			sqlSaveParseResult.Parameters["@ResultTree"].Value = resulttree == null ? DBNull.Value : (object)resulttree;
			sqlSaveParseResult.Parameters["@ProcessTime"].Value = processtime;

			try
			{
				sqlSaveParseResult.Connection.Open();
				int result = sqlSaveParseResult.ExecuteNonQuery();
				sqlSaveParseResult.Connection.Close();
				// Read after the connection is closed, because output values are already in place
				// once ExecuteNonQuery returns; the cast turns the identity into the row id that
				// SaveScore later takes.
				return (int)sqlSaveParseResult.Parameters["@Id"].Value;
			}
			catch(SqlException ex_sql)
			{
				throw ex_sql;
			}
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
				// Also runs after a rethrown exception, so a failed open or execute does not leave
				// the shared connection open for the next command.
				if(sqlSaveParseResult.Connection.State == ConnectionState.Open)
					sqlSaveParseResult.Connection.Close();
			}
		}

		/// <summary>
		/// Update the parsing result
		/// </summary>
		/// <param name="sentenceid">The Id of the tested sentence</param>
		/// <param name="correct">Correct or not</param>
		/// <param name="errortype">The type of the error</param>
		public void SaveScore(int sentenceid, bool correct, string errortype)
		{
			// Updates the ParseLog row whose Id is the value SaveParseResult returned; an id that
			// matches no row updates nothing and raises no error.
			if(sqlSaveScoret == null)
			{
				sqlSaveScoret	= new SqlCommand();
				sqlSaveScoret.Connection = Connection;
				sqlSaveScoret.CommandText = "Update ParseLog SET Correct = @Correct," +
					"  ErrorType = @ErrorType WHERE (Id=@Id)";

				sqlSaveScoret.Parameters.AddRange(
					new SqlParameter[]{
										  new SqlParameter("@Id", SqlDbType.Int, 0, "Id"),
										  new SqlParameter("@Correct", SqlDbType.Bit, 0, "Correct"),
										  new SqlParameter("@ErrorType", SqlDbType.NChar, 0, "ErrorType")});
			}
			sqlSaveScoret.Parameters["@Id"].Value = sentenceid;
			sqlSaveScoret.Parameters["@Correct"].Value = correct;
			// A null error type is stored as SQL NULL, so a correct parse can be scored without an
			// error type.
			sqlSaveScoret.Parameters["@ErrorType"].Value = errortype == null? DBNull.Value : (object)errortype;
			

			try
			{
				sqlSaveScoret.Connection.Open();
				int result = sqlSaveScoret.ExecuteNonQuery();
				sqlSaveScoret.Connection.Close();
			}
			catch(SqlException ex_sql)
			{
				throw ex_sql;
			}
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
				if(sqlSaveScoret.Connection.State == ConnectionState.Open)
					sqlSaveScoret.Connection.Close();
			}
		}

		/// <summary>
		/// Inserts one QALog row and returns its identity, which SaveQAScore, RecordContribution
		/// and DeleteQALogs take as the row id.
		/// </summary>
		public int SaveQA(bool success, string question, string xml, string answer, int processtime, int cid)
		{
			if(sqlSaveQA == null)
			{
				sqlSaveQA	= new SqlCommand();
				sqlSaveQA.Connection = Connection;
				sqlSaveQA.CommandText = "INSERT INTO QALog (Success, Question, SemanticTree, Answer, ProcessTime, CId)" +
					"VALUES(@Success, @Question, @SemanticTree, @Answer, @ProcessTime, @CId);SELECT @Id=@@IDENTITY";

				sqlSaveQA.Parameters.AddRange(
					new SqlParameter[]{
										  new SqlParameter("@Success", SqlDbType.Bit, 0, "Success"),
										  new SqlParameter("@Question", SqlDbType.NChar, 0, "Question"),
										  new SqlParameter("@SemanticTree", SqlDbType.Xml, 0, "SemanticTree"),
										  new SqlParameter("@Answer", SqlDbType.Text, 0, "Answer"),
										  new SqlParameter("@CId", SqlDbType.Int, 0, "ProcessTime"),
										  new SqlParameter("@ProcessTime", SqlDbType.Int, 0, "ProcessTime")});

				SqlParameter parameterId = new SqlParameter("@Id", SqlDbType.Int, 0, "Id");
				sqlSaveQA.Parameters.Add(parameterId);
				parameterId.Direction = ParameterDirection.Output;
			}

			sqlSaveQA.Parameters["@Success"].Value = success;
			sqlSaveQA.Parameters["@Question"].Value = question;
			sqlSaveQA.Parameters["@SemanticTree"].Value = xml == null ? DBNull.Value : (object)xml;
			sqlSaveQA.Parameters["@Answer"].Value = answer == null ? DBNull.Value : (object)answer;
			sqlSaveQA.Parameters["@ProcessTime"].Value = processtime;
			// -1 means no correspondent and is stored as SQL NULL; it is the value
			// GetCorrespondentId returns for an unknown email, so its result can be passed
			// straight in, and for example cid 7 is stored as 7.
			sqlSaveQA.Parameters["@CId"].Value = cid==-1? DBNull.Value: (object)cid;

			try
			{
				sqlSaveQA.Connection.Open();
				int result = sqlSaveQA.ExecuteNonQuery();
				sqlSaveQA.Connection.Close();
				return (int)sqlSaveQA.Parameters["@Id"].Value;
			}
			catch(SqlException ex_sql)
			{
				throw ex_sql;
			}
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
				if(sqlSaveQA.Connection.State == ConnectionState.Open)
					sqlSaveQA.Connection.Close();
			}
		}

		public void RecordContribution(int wordsId, int newNodeNumber, int newEdgeNumber)
		{
			// Passes the table, the SET text and the row condition to UpdateField; for wordsId 12,
			// 3 nodes and 5 edges the texts are "NewNode =3,NewEdge=5" and "Id=12".
			UpdateField("QALog","NewNode =" +(newNodeNumber) + ",NewEdge="+newEdgeNumber,"Id="+wordsId);
		}
		/// <summary>
		/// call this method to delete data in database
		/// </summary>
		/// <param name="idin"> string of id to be deleted eg: 23,65 </param>
		public int DeleteQALogs(string idin)
		{
			// Only the command object is cached here; its text is rebuilt on every call because
			// the id list is spliced into the statement.
			if(sqlDeleteQALogs == null)
			{
				sqlDeleteQALogs	= new SqlCommand();
				sqlDeleteQALogs.Connection = Connection;
			}

			// A null list skips this check and is joined into the statement as empty text.
			if(idin != null)
			{
				foreach(char c in idin)
				{
					// Any character other than a digit, comma, minus sign or whitespace throws
					// ArgumentException before the database is touched; "23,65" passes, while
					// "23;x" fails at the ';'.
					if(!char.IsDigit(c) && c != ',' && c != '-' && !char.IsWhiteSpace(c))
						throw new ArgumentException("Invalid id list", "idin");
				}
			}

			// For "23,65" the text becomes "DELETE FROM QALog WHERE Id IN(23,65)".
			sqlDeleteQALogs.CommandText = "DELETE FROM QALog WHERE Id IN(" + idin + ")";

			try
			{
				sqlDeleteQALogs.Connection.Open();
				int result = sqlDeleteQALogs.ExecuteNonQuery();
				sqlDeleteQALogs.Connection.Close();
				// The count of deleted rows, so a caller can compare it with the number of ids it
				// sent.
				return result;
			}
			catch(SqlException ex_sql)
			{
				throw ex_sql;
			}
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
				if(sqlDeleteQALogs.Connection.State == ConnectionState.Open)
					sqlDeleteQALogs.Connection.Close();
			}
		}

		/// <summary>
		/// Update the parsing result
		/// </summary>
		/// <param name="sentenceid">The Id of the tested sentence</param>
		/// <param name="parsecorrect">Parse Correct or not</param>
		/// <param name="answercorrect">Answer Correct or not</param>
		public void SaveQAScore(int sentenceid, bool parsecorrect, bool answercorrect)
		{
			// Sets both flags on the QALog row that SaveQA created; the Id parameter takes the
			// value SaveQA returned.
			if(sqlSaveQAScore == null)
			{
				sqlSaveQAScore	= new SqlCommand();
				sqlSaveQAScore.Connection = Connection;
				sqlSaveQAScore.CommandText = "Update QALog SET ParseCorrect = @ParseCorrect," +
					"  AnswerCorrect = @AnswerCorrect WHERE (Id=@Id)";

				sqlSaveQAScore.Parameters.AddRange(
					new SqlParameter[]{
										  new SqlParameter("@Id", SqlDbType.Int, 0, "Id"),
										  new SqlParameter("@ParseCorrect", SqlDbType.Bit, 0, "ParseCorrect"),
										  new SqlParameter("@AnswerCorrect", SqlDbType.Bit, 0, "AnswerCorrect")});
			}
			sqlSaveQAScore.Parameters["@Id"].Value = sentenceid;
			sqlSaveQAScore.Parameters["@ParseCorrect"].Value = parsecorrect;
			sqlSaveQAScore.Parameters["@AnswerCorrect"].Value = answercorrect;
			

			try
			{
				sqlSaveQAScore.Connection.Open();
				int result = sqlSaveQAScore.ExecuteNonQuery();
				sqlSaveQAScore.Connection.Close();
			}
			catch(SqlException ex_sql)
			{
				throw ex_sql;
			}
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
				if(sqlSaveQAScore.Connection.State == ConnectionState.Open)
					sqlSaveQAScore.Connection.Close();
			}
		}

		/// <summary>
		/// return the Id of the correspondent who has this email
		/// if such email is not found, it return -1
		/// </summary>
		public int GetCorrespondentId(string email)
		{
			DataSet ds = new DataSet();
			// Doubling each single quote keeps the email a single SQL literal, so "o'neil@mail"
			// becomes Email='o''neil@mail'; a null email is searched as the empty string.
			int numberoftables = FillDataSetWithCondition("[Social].[Correspondents]", "Email='"+(email ?? "").Replace("'", "''")+"'", ds);
			// Only a fill result of exactly 1 leads to reading CorrespondentId from the first row
			// of the first table; any other result gives -1, the value SaveQA turns into NULL.
			if(numberoftables == 1)
				return (int)ds.Tables[0].Rows[0]["CorrespondentId"];
			else
				return -1;
		}

		/// <summary>
		/// Looks up the same id as GetCorrespondentId but through the GetCorrespondentIdByEmail
		/// stored procedure and its output parameter.
		/// </summary>
		public int test(string email)
		{
			if(sqlGetCorrespondentId == null)
			{
				sqlGetCorrespondentId	= new SqlCommand("GetCorrespondentIdByEmail", Connection);
				sqlGetCorrespondentId.CommandType = CommandType.StoredProcedure;
				sqlGetCorrespondentId.Parameters.AddRange(
					new SqlParameter[]{
										  new SqlParameter("@Email", SqlDbType.NChar, 0, "Email")});

				SqlParameter parameterId = new SqlParameter("@CorrespondentId", SqlDbType.Int, 0, "CorrespondentId");
				sqlGetCorrespondentId.Parameters.Add(parameterId);
				parameterId.Direction = ParameterDirection.Output;
			}// inited

			try
			{
				sqlGetCorrespondentId.Parameters["@Email"].Value = email;
				sqlGetCorrespondentId.Connection.Open();
				int result = sqlGetCorrespondentId.ExecuteNonQuery();
				sqlGetCorrespondentId.Connection.Close();
				// The int cast needs the procedure to set @CorrespondentId; if it is left as
				// DBNull, the cast throws instead of returning -1.
				return (int)sqlGetCorrespondentId.Parameters["@CorrespondentId"].Value;
			}
			catch(SqlException ex_sql)
			{
				throw ex_sql;
			}
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
				if(sqlGetCorrespondentId.Connection.State == ConnectionState.Open)
					sqlGetCorrespondentId.Connection.Close();
			}
		}

		/// <summary>
		/// Inserts a QATutor row stamped with the server's getdate() and returns its identity,
		/// which SaveTutorUnderstandScore takes as the TutoringId.
		/// </summary>
		public int SaveQATutor(int qid, string answer, string xml)
		{
			if(sqlSaveQATutor == null)
			{
				sqlSaveQATutor	= new SqlCommand();
				sqlSaveQATutor.Connection = Connection;
				sqlSaveQATutor.CommandText = "INSERT INTO QATutor (QId, Answer, SemanticTree, TutorDate)" +
					"VALUES(@QId, @Answer, @SemanticTree, getdate());SELECT @Id=@@IDENTITY";

				sqlSaveQATutor.Parameters.AddRange(
					new SqlParameter[]{
										  new SqlParameter("@QId", SqlDbType.Int, 0, "QId"),
										  new SqlParameter("@SemanticTree", SqlDbType.Xml, 0, "SemanticTree"),
										  new SqlParameter("@Answer", SqlDbType.Text, 0, "Answer")});

				SqlParameter parameterId = new SqlParameter("@Id", SqlDbType.Int, 0, "Id");
				sqlSaveQATutor.Parameters.Add(parameterId);
				parameterId.Direction = ParameterDirection.Output;
			}

			sqlSaveQATutor.Parameters["@QId"].Value = qid;
			// Null tree and answer are both stored as SQL NULL, while qid is always sent as the
			// given integer.
			sqlSaveQATutor.Parameters["@SemanticTree"].Value = xml == null ? DBNull.Value : (object)xml;
			sqlSaveQATutor.Parameters["@Answer"].Value = answer == null ? DBNull.Value : (object)answer;

			try
			{
				sqlSaveQATutor.Connection.Open();
				int result = sqlSaveQATutor.ExecuteNonQuery();
				sqlSaveQATutor.Connection.Close();
				return (int)sqlSaveQATutor.Parameters["@Id"].Value;
			}
			catch(SqlException ex_sql)
			{
				throw ex_sql;
			}
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
				if(sqlSaveQATutor.Connection.State == ConnectionState.Open)
					sqlSaveQATutor.Connection.Close();
			}
		}

		public void SaveTutorUnderstandScore(int TutoringId, bool parsecorrect)
		{
			if(sqlSaveTutorUnderstandScore == null)
			{
				sqlSaveTutorUnderstandScore	= new SqlCommand();
				sqlSaveTutorUnderstandScore.Connection = Connection;
				// The row is matched on TutoringId, the key SaveQATutor's @Id output returns.
				sqlSaveTutorUnderstandScore.CommandText = "Update QATutor SET ParseCorrect = @ParseCorrect" +
					" WHERE (TutoringId=@Id)";

				sqlSaveTutorUnderstandScore.Parameters.AddRange(
					new SqlParameter[]{
										  new SqlParameter("@Id", SqlDbType.Int, 0, "Id"),
										  new SqlParameter("@ParseCorrect", SqlDbType.Bit, 0, "ParseCorrect")});
			}
			sqlSaveTutorUnderstandScore.Parameters["@Id"].Value = TutoringId;
			sqlSaveTutorUnderstandScore.Parameters["@ParseCorrect"].Value = parsecorrect;

			try
			{
				sqlSaveTutorUnderstandScore.Connection.Open();
				int result = sqlSaveTutorUnderstandScore.ExecuteNonQuery();
				sqlSaveTutorUnderstandScore.Connection.Close();
			}
			catch(SqlException ex_sql)
			{
				throw ex_sql;
			}
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
				if(sqlSaveTutorUnderstandScore.Connection.State == ConnectionState.Open)
					sqlSaveTutorUnderstandScore.Connection.Close();
			}
		}

		public bool MarkTutorLearned(int tutorid)
		{
			// Sets Learned on the QATutorLog table, not QATutor, and returns UpdateField's result
			// to the caller.
			return UpdateField("QATutorLog", "Learned=1", "TutoringId="+tutorid);
		}

		public int GetTutorRecords(String condition, DataSet ds)
		{
			// A null condition loads the whole QATutorLog table; any other string is passed on as
			// the row filter, so an empty string takes the filtered path.
			if(condition == null)
			{
				return FillDataSet("QATutorLog", ds);
			}
			else
				return FillDataSetWithCondition("QATutorLog", condition, ds); 
		}

		/// <summary>
		/// Cached command for the email overload of CreateCorrespondent; the IP overload keeps its
		/// own command in sqlCreateCorrespondent, so the two never share parameters.
		/// </summary>
		private SqlCommand sqlCreateCorrespondent1;

		public int CreateCorrespondent(string email, string nickname)
		{
			if(sqlCreateCorrespondent1 == null)
			{
				sqlCreateCorrespondent1	= new SqlCommand();
				sqlCreateCorrespondent1.Connection = Connection;
				// First and last meet dates both come from the server clock, so a new
				// correspondent starts with equal dates.
				sqlCreateCorrespondent1.CommandText = 
					"INSERT INTO [Social].[Correspondents] (Email, FirstMeetDate, LastMeetDate) " +
					 "VALUES(@Email, getdate(), getdate());SELECT @Id=@@IDENTITY";

				sqlCreateCorrespondent1.Parameters.AddRange(
					new SqlParameter[]{
										  new SqlParameter("@Email", SqlDbType.NChar, 0, "Email")});

				SqlParameter parameterId = new SqlParameter("@Id", SqlDbType.Int, 0, "Id");
				sqlCreateCorrespondent1.Parameters.Add(parameterId);
				parameterId.Direction = ParameterDirection.Output;
			}

			try
			{
				sqlCreateCorrespondent1.Parameters["@Email"].Value		= email;
				
				sqlCreateCorrespondent1.Connection.Open();
				int result = sqlCreateCorrespondent1.ExecuteNonQuery();
				sqlCreateCorrespondent1.Connection.Close();

				// The new CorrespondentId, the same id a later GetCorrespondentId call for this
				// email would find.
				return (int)sqlCreateCorrespondent1.Parameters["@Id"].Value;
			}
			catch(SqlException ex_sql)
			{
				throw ex_sql;
			}
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
				if(sqlCreateCorrespondent1.Connection.State == ConnectionState.Open)
					sqlCreateCorrespondent1.Connection.Close();
			}
		}

		private SqlCommand sqlCreateCorrespondent;

		public int CreateCorrespondent(string ip)
		{
			if(sqlCreateCorrespondent == null)
			{
				sqlCreateCorrespondent	= new SqlCommand();
				sqlCreateCorrespondent.Connection = Connection;
				// Writes to the Correspondents table with no schema prefix, unlike the email
				// overload, which writes to [Social].[Correspondents].
				sqlCreateCorrespondent.CommandText = 
					"INSERT INTO Correspondents (IPAddress, CreateDate) " +
					 "VALUES(@IPAddress, getdate());SELECT @Id=@@IDENTITY";

				sqlCreateCorrespondent.Parameters.AddRange(
					new SqlParameter[]{
										  new SqlParameter("@IPAddress", SqlDbType.NChar, 0, "IPAddress")});

				SqlParameter parameterId = new SqlParameter("@Id", SqlDbType.Int, 0, "Id");
				sqlCreateCorrespondent.Parameters.Add(parameterId);
				parameterId.Direction = ParameterDirection.Output;
			}

			try
			{
				sqlCreateCorrespondent.Parameters["@IPAddress"].Value		= ip;
				
				sqlCreateCorrespondent.Connection.Open();
				int result = sqlCreateCorrespondent.ExecuteNonQuery();
				sqlCreateCorrespondent.Connection.Close();

				// Returns the identity produced by this insert through the same output-parameter
				// pattern as the other insert methods.
				return (int)sqlCreateCorrespondent.Parameters["@Id"].Value;
			}
			catch(SqlException ex_sql)
			{
				throw ex_sql;
			}
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
				if(sqlCreateCorrespondent.Connection.State == ConnectionState.Open)
					sqlCreateCorrespondent.Connection.Close();
			}
		}
	}
}
