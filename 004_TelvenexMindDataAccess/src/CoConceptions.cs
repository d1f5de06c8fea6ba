/*
 * Reads and writes rows of the Conceptions table, where each row names a conception and its
 * Parent, so the rows form parent chains. Single-row lookups, child lists, inserts and parent
 * updates each build their own SqlCommand on the inherited Connection, open it and close it in a
 * finally block. Whole-table reads go through the adapter that InitializeComponent sets up.
 * GetParentConception keeps one lazily built command in a field, and GetConceptionHierarchy calls
 * it once per level, so each level opens and closes the connection. GetRootConception instead
 * keeps one connection open while it walks upward, with a depth cap.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;

namespace Telvenex.Mind.DataAccess
{
	public class CoConceptions : CoBase
	{
		/// <summary>
		/// The designer-built adapter commands are bound to sqlConnection1, not to the Connection
		/// property that the hand-written methods use.
		/// </summary>
		private System.Data.SqlClient.SqlCommand sqlSelectCommand1;
		private System.Data.SqlClient.SqlCommand sqlInsertCommand1;
		private System.Data.SqlClient.SqlCommand sqlUpdateCommand1;
		private System.Data.SqlClient.SqlCommand sqlDeleteCommand1;
		private System.Data.SqlClient.SqlDataAdapter sqlAdapterConceptions;
		private System.Data.SqlClient.SqlConnection sqlConnection1;
        /// <summary>
        /// These commands are built on first use and then reused, so only their parameter values
        /// change between calls.
        /// </summary>
        private SqlCommand sqlGetParentConception;
        private SqlCommand sqlGetConceptionHierarchy;

		public int GetConceptions(DataTable ds)
		{
			// Returns the number of rows that Fill added to the table.
			return sqlAdapterConceptions.Fill(ds);
		}

		public DataRow GetConception(string conception)
		{
			SqlCommand command = new SqlCommand();
			command.Connection = this.Connection;
            command.CommandText = "SELECT * FROM Conceptions WHERE Conception=@Conception";
            // A null name is sent as an empty string, so the query runs instead of matching
            // against NULL.
            command.Parameters.AddWithValue("@Conception", conception ?? "");
			DataTable dtb = new DataTable();
			SqlDataAdapter adapter = new SqlDataAdapter();
			adapter.SelectCommand = command;
			// Zero rows gives null, one row gives that row, and two or more rows throw, so callers
			// can rely on at most one match.
			int res = adapter.Fill(dtb);
			if (res == 1)
				return dtb.Rows[0];
			else if (res > 1)
				throw new Exception("Unexpected");
				
			return  null;
		}

        public string GetParentConception(string conception)
        {
            // The parameter sizes of NChar(20) are fixed here once, and later calls only set
            // @Conception.
            if (sqlGetParentConception == null)
            {
                sqlGetParentConception = new SqlCommand();
                sqlGetParentConception.Connection = this.Connection;
                sqlGetParentConception.CommandText = "SELECT @Parent=Parent FROM Conceptions WHERE Conception=@Conception";
                sqlGetParentConception.Parameters.Add("@Conception", SqlDbType.NChar, 20);
                sqlGetParentConception.Parameters.Add("@Parent", SqlDbType.NChar, 20);
                sqlGetParentConception.Parameters["@Parent"].Direction = ParameterDirection.Output;
            }

            sqlGetParentConception.Parameters["@Conception"].Value = conception;

            try
            {
                sqlGetParentConception.Connection.Open();
                sqlGetParentConception.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                string msg = ex.ToString();
                throw;
            }
            finally
            {
                if (sqlGetParentConception.Connection.State == ConnectionState.Open)
                    sqlGetParentConception.Connection.Close();
            }
            // A DBNull parent maps to null. Any other value is returned as read from the NChar(20)
            // parameter, untrimmed, which is why GetConceptionHierarchy trims it.
            if (sqlGetParentConception.Parameters["@Parent"].Value is DBNull)
                return null;

            return sqlGetParentConception.Parameters["@Parent"].Value.ToString();
        }

        public string GetRootConception(string conception)
		{
			SqlCommand command=new SqlCommand();
            command.Connection=Connection;
            SqlParameter p=command.Parameters.Add(new SqlParameter("@Parent",SqlDbType.NChar,20));
			p.Direction=ParameterDirection.Output ;
            SqlParameter c=command.Parameters.AddWithValue("@Conception","");
	
			try
			{
				command.Connection .Open() ;
				// t counts parent steps. The walk throws once a 101st non-null parent is reached,
				// so chains of up to 100 ancestors resolve.
				int t=0;
				while(true)
				{
					command.CommandText="SELECT @Parent=Parent FROM Conceptions WHERE Conception=@Conception";
					c.Value=conception ?? "";
					int res=command.ExecuteNonQuery();
					// DBNull means the current conception has no parent, so its trimmed name is
					// returned as the root.
					if(p.Value is System.DBNull)
						return conception.Trim();
					conception=(string)p.Value;
					
					t++;
					if(t>100)
						throw new Exception("向上追溯的重数太大!");
				}
			}	
			catch (Exception ex)
			{
				throw ex;
			}		
			finally
			{
				if(command.Connection.State==ConnectionState.Open)
					command.Connection.Close();
			}  
		}

		
        /// <summary>
        /// Adds to the caller's table the Conception column of every row whose Parent equals the
        /// argument, and returns how many rows were added.
        /// </summary>
        public int GetSubConceptions(string conception,DataTable subconceptions)
		{
			SqlCommand command = new SqlCommand();
			command.Connection = this.Connection;
            command.CommandText = "SELECT Conception FROM Conceptions WHERE Parent=@Parent";
            command.Parameters.AddWithValue("@Parent", conception ?? "");
			SqlDataAdapter adapter = new SqlDataAdapter();
			adapter.SelectCommand = command;
			try
			{
				return adapter.Fill(subconceptions);
		   
			}
			catch (Exception ex)
			{
				throw ex;
			}	
		}

        public string GetSemanticTypeOfConception(string word, string type)
        {
            return null;
        }

		public void UpdateConceptionParent(string conception,string parent)
		{
            string sql = "UPDATE Conceptions SET Parent=@Parent WHERE Conception=@Conception";
			SqlCommand command=new SqlCommand(sql,this.Connection);
            // A null parent is written as an empty string, not SQL NULL, while the lookups here
            // stop walking only at a DBNull parent.
            command.Parameters.AddWithValue("@Parent", parent ?? "");
            command.Parameters.AddWithValue("@Conception", conception ?? "");
			
			try
			{
				command.Connection .Open() ;
				command.ExecuteNonQuery() ;
			}
			finally
			{
				if(command.Connection.State==ConnectionState.Open)
					command.Connection.Close();
			}
		}

		public bool AddConception(string conception,string parent)
		{
			SqlCommand command = new SqlCommand();
			command.Connection = this.Connection;
           command.CommandText = "INSERT INTO Conceptions (Conception, Parent) VALUES (@Conception,@Parent)";
           command.Parameters.AddWithValue("@Conception", conception ?? "");
           command.Parameters.AddWithValue("@Parent", parent ?? "");
			
			try
			{
				command.Connection.Open() ;
				// The result is true when at least one row was inserted. The connection is closed
				// here already, and the finally block closes it only if an exception left it open.
				int resnum=command.ExecuteNonQuery() ;
				command.Connection.Close() ;
				if(resnum>0)
					return  true;
				else
					return  false;
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				if(command.Connection.State==ConnectionState.Open)
				{
					command.Connection.Close();
				}
			}
		}

        /// <summary>
        /// Lists ancestors from the nearest parent to the root, without endconception itself. For
        /// example, with cat→animal→thing and a NULL Parent on thing, the result is
        /// {"animal","thing"}.
        /// </summary>
        public string[]GetConceptionHierarchy(string endconception)
        {
            ArrayList res = new ArrayList() ;
            // This loop stops when GetParentConception returns null, and throws if a parent
            // repeats. It has no depth cap, unlike GetRootConception.
            while(true)
            {
                string parent=GetParentConception(endconception) ;
                if(parent==null)
                   break;
                // Parents are compared after trimming. For example, with a→b→a and a start at a,
                // the list becomes {b, a}, and the next parent, b, is already present, so the loop
                // throws.
                if(res.Contains(parent.Trim()))
                   throw new Exception("Cycle in Parent links of Conceptions");
                res.Add(parent.Trim()) ;
                endconception=parent ;
            }
            return (string[]) res.ToArray(typeof(string)) ;
        }

        /// <summary>
        /// Runs the GetConceptionHierarchy stored procedure and returns its NChar(200) output
        /// parameter as a string.
        /// </summary>
        private string Test(string endconception)
        {
            if (sqlGetConceptionHierarchy == null)
            {
                sqlGetConceptionHierarchy = new SqlCommand();
                sqlGetConceptionHierarchy.Connection = this.Connection;
                sqlGetConceptionHierarchy.CommandType = CommandType.StoredProcedure;
                sqlGetConceptionHierarchy.CommandText = "GetConceptionHierarchy";
                sqlGetConceptionHierarchy.Parameters.Add("@EndConception", SqlDbType.NChar, 20);
                SqlParameter p = sqlGetConceptionHierarchy.Parameters.Add("@ConceptionHierarchy", SqlDbType.NChar, 200);
                p.Direction = ParameterDirection.Output;
            }

            sqlGetConceptionHierarchy.Parameters["@EndConception"].Value=endconception;
            // Before each call, this clears the output value left by the previous call on the
            // cached parameter.
            sqlGetConceptionHierarchy.Parameters["@ConceptionHierarchy"].Value = DBNull.Value;

            try
            {
                sqlGetConceptionHierarchy.Connection.Open();
                sqlGetConceptionHierarchy.ExecuteNonQuery();
                sqlGetConceptionHierarchy.Connection.Close();
                return (string)sqlGetConceptionHierarchy.Parameters["@ConceptionHierarchy"].Value ; 

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (sqlGetConceptionHierarchy.Connection.State == ConnectionState.Open)
                    sqlGetConceptionHierarchy.Connection.Close();
            }
        }

		/// <summary>
		/// Sets up the bulk adapter. Its select reads every column, while the insert, update and
		/// delete texts come from resources. The update and delete commands match rows on their
		/// Original values, and each IsNull_ parameter is set to 1 when that original column was
		/// null.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CoConceptions));
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.sqlSelectCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlInsertCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlUpdateCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlDeleteCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlAdapterConceptions = new System.Data.SqlClient.SqlDataAdapter();
			// 
			// sqlConnection1
			// 
			this.sqlConnection1.ConnectionString = "Data Source=localhost\\SQLExpress;Initial Catalog=IntelliAgent;Integrated Security" +
				"=True";
			this.sqlConnection1.FireInfoMessageEventOnUserErrors = false;
			// 
			// sqlSelectCommand1
			// 
			this.sqlSelectCommand1.CommandText = "SELECT Conceptions.*\r\nFROM Conceptions";
			this.sqlSelectCommand1.Connection = this.sqlConnection1;
			// 
			// sqlInsertCommand1
			// 
			this.sqlInsertCommand1.CommandText = resources.GetString("sqlInsertCommand1.CommandText");
			this.sqlInsertCommand1.Connection = this.sqlConnection1;
			this.sqlInsertCommand1.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
																									 new System.Data.SqlClient.SqlParameter("@Conception", System.Data.SqlDbType.NChar, 0, "Conception"),
																									 new System.Data.SqlClient.SqlParameter("@Parent", System.Data.SqlDbType.NChar, 0, "Parent"),
																									 new System.Data.SqlClient.SqlParameter("@Synonym", System.Data.SqlDbType.NChar, 0, "Synonym"),
																									 new System.Data.SqlClient.SqlParameter("@EngWord", System.Data.SqlDbType.NChar, 0, "EngWord"),
																									 new System.Data.SqlClient.SqlParameter("@UpdateDate", System.Data.SqlDbType.DateTime, 0, "UpdateDate"),
																									 new System.Data.SqlClient.SqlParameter("@IsSemantic", System.Data.SqlDbType.Bit, 0, "IsSemantic")});
			// 
			// sqlUpdateCommand1
			// 
			this.sqlUpdateCommand1.CommandText = resources.GetString("sqlUpdateCommand1.CommandText");
			this.sqlUpdateCommand1.Connection = this.sqlConnection1;
			this.sqlUpdateCommand1.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
																									 new System.Data.SqlClient.SqlParameter("@Conception", System.Data.SqlDbType.NChar, 0, "Conception"),
																									 new System.Data.SqlClient.SqlParameter("@Parent", System.Data.SqlDbType.NChar, 0, "Parent"),
																									 new System.Data.SqlClient.SqlParameter("@Synonym", System.Data.SqlDbType.NChar, 0, "Synonym"),
																									 new System.Data.SqlClient.SqlParameter("@EngWord", System.Data.SqlDbType.NChar, 0, "EngWord"),
																									 new System.Data.SqlClient.SqlParameter("@UpdateDate", System.Data.SqlDbType.DateTime, 0, "UpdateDate"),
																									 new System.Data.SqlClient.SqlParameter("@IsSemantic", System.Data.SqlDbType.Bit, 0, "IsSemantic"),
																									 new System.Data.SqlClient.SqlParameter("@Original_Conception", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Conception", System.Data.DataRowVersion.Original, null),
																									 new System.Data.SqlClient.SqlParameter("@IsNull_Parent", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, ((System.Byte)(0)), ((System.Byte)(0)), "Parent", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									 new System.Data.SqlClient.SqlParameter("@Original_Parent", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Parent", System.Data.DataRowVersion.Original, null),
																									 new System.Data.SqlClient.SqlParameter("@IsNull_Synonym", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, ((System.Byte)(0)), ((System.Byte)(0)), "Synonym", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									 new System.Data.SqlClient.SqlParameter("@Original_Synonym", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Synonym", System.Data.DataRowVersion.Original, null),
																									 new System.Data.SqlClient.SqlParameter("@IsNull_EngWord", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, ((System.Byte)(0)), ((System.Byte)(0)), "EngWord", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									 new System.Data.SqlClient.SqlParameter("@Original_EngWord", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "EngWord", System.Data.DataRowVersion.Original, null),
																									 new System.Data.SqlClient.SqlParameter("@IsNull_UpdateDate", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, ((System.Byte)(0)), ((System.Byte)(0)), "UpdateDate", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									 new System.Data.SqlClient.SqlParameter("@Original_UpdateDate", System.Data.SqlDbType.DateTime, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "UpdateDate", System.Data.DataRowVersion.Original, null),
																									 new System.Data.SqlClient.SqlParameter("@IsNull_IsSemantic", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, ((System.Byte)(0)), ((System.Byte)(0)), "IsSemantic", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									 new System.Data.SqlClient.SqlParameter("@Original_IsSemantic", System.Data.SqlDbType.Bit, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "IsSemantic", System.Data.DataRowVersion.Original, null)});
			// 
			// sqlDeleteCommand1
			// 
			this.sqlDeleteCommand1.CommandText = resources.GetString("sqlDeleteCommand1.CommandText");
			this.sqlDeleteCommand1.Connection = this.sqlConnection1;
			this.sqlDeleteCommand1.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
																									 new System.Data.SqlClient.SqlParameter("@Original_Conception", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Conception", System.Data.DataRowVersion.Original, null),
																									 new System.Data.SqlClient.SqlParameter("@IsNull_Parent", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, ((System.Byte)(0)), ((System.Byte)(0)), "Parent", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									 new System.Data.SqlClient.SqlParameter("@Original_Parent", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Parent", System.Data.DataRowVersion.Original, null),
																									 new System.Data.SqlClient.SqlParameter("@IsNull_Synonym", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, ((System.Byte)(0)), ((System.Byte)(0)), "Synonym", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									 new System.Data.SqlClient.SqlParameter("@Original_Synonym", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Synonym", System.Data.DataRowVersion.Original, null),
																									 new System.Data.SqlClient.SqlParameter("@IsNull_EngWord", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, ((System.Byte)(0)), ((System.Byte)(0)), "EngWord", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									 new System.Data.SqlClient.SqlParameter("@Original_EngWord", System.Data.SqlDbType.NChar, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "EngWord", System.Data.DataRowVersion.Original, null),
																									 new System.Data.SqlClient.SqlParameter("@IsNull_UpdateDate", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, ((System.Byte)(0)), ((System.Byte)(0)), "UpdateDate", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									 new System.Data.SqlClient.SqlParameter("@Original_UpdateDate", System.Data.SqlDbType.DateTime, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "UpdateDate", System.Data.DataRowVersion.Original, null),
																									 new System.Data.SqlClient.SqlParameter("@IsNull_IsSemantic", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, ((System.Byte)(0)), ((System.Byte)(0)), "IsSemantic", System.Data.DataRowVersion.Original, true, null, "", "", ""),
																									 new System.Data.SqlClient.SqlParameter("@Original_IsSemantic", System.Data.SqlDbType.Bit, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "IsSemantic", System.Data.DataRowVersion.Original, null)});
			// 
			// sqlAdapterConceptions
			// 
			this.sqlAdapterConceptions.DeleteCommand = this.sqlDeleteCommand1;
			this.sqlAdapterConceptions.InsertCommand = this.sqlInsertCommand1;
			this.sqlAdapterConceptions.SelectCommand = this.sqlSelectCommand1;
			this.sqlAdapterConceptions.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
																											new System.Data.Common.DataTableMapping("Table", "Conceptions", new System.Data.Common.DataColumnMapping[] {
																																																			new System.Data.Common.DataColumnMapping("Conception", "Conception"),
																																																			new System.Data.Common.DataColumnMapping("Parent", "Parent"),
																																																			new System.Data.Common.DataColumnMapping("Synonym", "Synonym"),
																																																			new System.Data.Common.DataColumnMapping("EngWord", "EngWord"),
																																																			new System.Data.Common.DataColumnMapping("UpdateDate", "UpdateDate"),
																																																			new System.Data.Common.DataColumnMapping("IsSemantic", "IsSemantic")})});
			this.sqlAdapterConceptions.UpdateCommand = this.sqlUpdateCommand1;

		}
	}
}
