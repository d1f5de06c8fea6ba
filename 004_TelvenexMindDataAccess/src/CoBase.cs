using System;
using System.Data;
using System.Data.SqlClient;

namespace Telvenex.Mind.DataAccess
{
	/// <summary>
	/// Database class layer, used by Data Abstraction Layer (DAL) class
	/// </summary>
	public class CoBase :  System.ComponentModel.Component
    {
        private System.Data.SqlClient.SqlConnection sqlConnection1;
        /// <summary>
        /// SQL connection instance, used by DAL class.
        /// </summary>
		private SqlConnection m_SqlConnection;
		/// <summary>
		/// Dispose database connection.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
        private void InitializeComponent()
        {
            this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
            this.sqlConnection1.ConnectionString = "Data Source=localhost\\SQLExpress;Initial Catalog=IntelliAgent;Integrated Security=True";
            this.sqlConnection1.FireInfoMessageEventOnUserErrors = false;
        }
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Creates a new instance of CoBase's class, and uses the configured connection string.
        /// </summary>
        public CoBase()
        {
            InitializeComponent();
            // This runs after InitializeComponent, so the configured connection string replaces
            // the designer one for every operation through Connection.
            m_SqlConnection = new SqlConnection(Semantics.Base.Config.EOSConfiguration.ConnectionString);
        }
		/// <summary>
		/// Creates a new instance of CoBase class with specified configuration parameters.
		/// </summary>
		/// <param name="SqlServerInstance">SQL Server instance.</param>
		/// <param name="Database">Database in database server.</param>
		public CoBase( string SqlServerInstance, string Database )
		{
			// This constructor skips InitializeComponent, so sqlConnection1 stays null. For
			// example, ("srv\\SQLExpress", "Db") gives "Data Source=srv\\SQLExpress;Initial
			// Catalog=Db;Integrated Security=True".
			m_SqlConnection = new SqlConnection( 
				"Data Source="+SqlServerInstance+";Initial Catalog="+Database+";Integrated Security=True" );
		}
        /// <summary>
        /// Connection variable property.
        /// </summary>
		public virtual SqlConnection Connection { get { 
            // Only the container constructor leaves m_SqlConnection null. In that case the
            // designer connection from InitializeComponent is used, and the value is kept for
            // later calls.
            if (m_SqlConnection == null)
                m_SqlConnection = sqlConnection1;
            return m_SqlConnection; }
        }
        /// <summary>
        /// Creates a new Base Object insert in a container
        /// </summary>
        public CoBase(System.ComponentModel.IContainer container)
        {
            // Registering with the container ties this component's disposal to the container's.
            container.Add(this);
            InitializeComponent();
        }
        /// <summary>
        /// Executes the SQL query.
        /// </summary>
        /// <param name="sql">SQL query.</param>
        /// <returns>No. of affected rows.</returns>
        public int ExecuteSql(string sql)
        {
            SqlCommand cmd = new SqlCommand(sql, Connection);
            try
            {
                // Every method shares one connection, and opening a SqlConnection that is already
                // open throws. Calls on one instance must therefore not overlap.
                cmd.Connection.Open();
                return cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Open itself may have failed, so the connection is closed only when it actually
                // reached the Open state.
                if (cmd.Connection.State == ConnectionState.Open)
                    cmd.Connection.Close();
            }
        }
		/// <summary>
		/// Gets specified data row.
		/// </summary>
		/// <param name="table">table name.</param>
		/// <param name="condition">where clause condition.</param>
		/// <returns>Datarow if found, otherwise returns null.</returns>
		public DataRow GetDataRow( string table, string condition )
		{
			DataSet ds	= new DataSet();

			// One SELECT fills a single table. The returned count is the number of rows added to
			// it.
			int rows = FillDataSetWithCondition(table, condition, ds);

			// Zero matches return null and one match returns that row. Two or more matches throw
			// instead of picking one.
			if (rows > 1)
				throw new Exception("Invalid condition, result datarows more than 1");

			if (rows == 1)
			{
				return ds.Tables[0].Rows[0];
			}

			return null;
		}
		/// <summary>
		/// Fill specified data set with table name.
		/// </summary>
		/// <param name="dataset">data set, normally it's a funding data set.</param>
		/// <returns>No. of affected datarows.</returns>
		public int FillDataSet( string table,DataSet dataset )
		{
			SqlCommand command	= new SqlCommand();

			command.Connection	= Connection;
			command.CommandText = "SELECT * FROM "+table;

			SqlDataAdapter adapter	= new SqlDataAdapter();
			
			adapter.SelectCommand	= command;
		
			// Fill opens a closed connection itself and closes it again afterwards, so no explicit
			// Open or Close is needed here.
			return adapter.Fill(dataset);
		}
		/// <summary>
		/// Fill specified data set with specified condition.
		/// </summary>
		///<param name="table">database table.</param>
		///<param name="condition">SQL WHERE string, for example:"userid='18'" or "id>18",but please don't include "WHERE" string itself.</param>
		/// <param name="dataset">data set, normally it's a funding data set.</param>
		/// <returns>No. of affected datarows.</returns>
		public int FillDataSetWithCondition( string table, string condition,DataSet dataset )
		{
			SqlCommand command	= new SqlCommand();

			command.Connection	= Connection;
			command.CommandText = "SELECT * FROM "+table+" WHERE "+condition;

			SqlDataAdapter adapter	= new SqlDataAdapter();
			
			adapter.SelectCommand	= command;

			return adapter.Fill(dataset);
		}
        /// <summary>
        /// Fill DataTable with specified condition.
        /// </summary>
        /// <param name="table">database table.</param>
        /// <param name="condition">SQL WHERE string, without "WHERE" itself.</param>
        /// <param name="datatable">data table to fill.</param>
        /// <returns>No. of affected datarows.</returns>
        public int FillDataSetWithCondition(string table, string condition, DataTable datatable)
        {
            SqlCommand command = new SqlCommand();

            command.Connection = Connection;
            command.CommandText = "SELECT * FROM " + table + " WHERE " + condition;

            SqlDataAdapter adapter = new SqlDataAdapter();

            adapter.SelectCommand = command;

            return adapter.Fill(datatable);
        }
        /// <summary>
        /// Fill specified data set with specified condition and sort direction.
        /// </summary>
        /// <param name="table">database table.</param>
        /// <param name="condition">SQL WHERE string, for example:"userid='18'" or "id>18",but please don't include "WHERE" string itself. can be null.</param>
        /// <param name="sort">sort direction, for example:	 "id asc" or "id desc",but please don't include "ORDER BY" string itself, can be null.</param>
        /// <param name="dataset">data set, normally it's a funding data set.</param>
        /// <returns>No. of affected datarows.</returns>
        public int FillDataSetByConditionAndSort(string table, string condition, string sort, DataSet dataset)
        {
            SqlCommand command = new SqlCommand();
            command.Connection = Connection;
            command.CommandText = "SELECT * FROM " + table;
            // Only null omits a clause. An empty string still appends the keyword. For example,
            // ("Users", "id>18", "id desc") builds "SELECT * FROM Users WHERE id>18 ORDER BY id
            // desc".
            if (condition != null)
                command.CommandText += " WHERE " + condition;
            if (sort != null)
                command.CommandText += " ORDER BY " + sort;

            SqlDataAdapter adapter = new SqlDataAdapter();

            adapter.SelectCommand = command;

            return adapter.Fill(dataset);
        }

		/// <summary>
		/// Insert into table : XXX (FIELDS) VALUES (VALUES)
		/// Example: sqlhelper.InsertRow("locations", "uuid,p_uuid", "NEWID(),'4'");
		/// </summary>
		/// <param name="tablename">table name</param>
		/// <param name="fields">comma seperated fields name</param>
		/// <param name="values">comma sepereated fields  value</param>
		/// <returns>True if the statement was executed.</returns>
		public bool InsertRow(string tablename, string fields, string values)
		{
			string sql = "INSERT INTO " + tablename + "(" + fields + ") VALUES(" + values + ")";
			SqlCommand cmd = new SqlCommand(sql, Connection);
			try
			{
				cmd.Connection.Open();
				cmd.ExecuteNonQuery();
				// The result is true whenever no exception occurs; the affected row count is not
				// checked. Any database error propagates as an exception instead of returning
				// false.
				return true;
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				if (cmd.Connection.State == ConnectionState.Open)
					cmd.Connection.Close();
			}
		}
        /// <summary>
        /// Updates table field with specified value.
        /// </summary>
        /// <param name="tablename">Table name.</param>
        /// <param name="fieldname_value">Table field name and value, for example:"age=18"</param>
        /// <param name="condition">SQL WHERE string, for example:"userid='18'" or "id>18",but please don't include "WHERE" string itself.</param>
        /// <returns>True if succeed, otherwise false.</returns>
        public bool UpdateField(string tablename, string fieldname_value, string condition)
        {
            string sql = "UPDATE " + tablename + " SET " + fieldname_value + " WHERE " + condition;
            SqlCommand cmd = new SqlCommand(sql, Connection);
            try
            {
                cmd.Connection.Open();
                int result = cmd.ExecuteNonQuery();
                // False means no row matched the condition. Database errors propagate as
                // exceptions rather than returning false.
                if (result >= 1)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (cmd.Connection.State == ConnectionState.Open)
                    cmd.Connection.Close();
            }
        }
		/// <summary>
		/// Only string fields , not include numeric field
		/// </summary>
		public bool UpdateStringField(string tablename, string fieldname, string value, string condition)
		{
			// The parameter name is built from the field name. For example, "Name" gives "UPDATE T
			// SET Name=@Name WHERE id=1", so the field name must also work as a parameter
			// identifier.
			string sql = "UPDATE " + tablename + " SET " + fieldname + "=" + "@" + fieldname  + " WHERE " + condition;
			SqlCommand cmd = new SqlCommand(sql, Connection);
			// The value is always sent as NVarChar, whatever the column's type.
			SqlParameter parm = cmd.Parameters.Add("@"+fieldname, SqlDbType.NVarChar);
			parm.Value = value;
			try
			{
				cmd.Connection.Open();
				int result = cmd.ExecuteNonQuery();
				if (result >= 1)
					return true;
				else
					return false;
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				if (cmd.Connection.State == ConnectionState.Open)
					cmd.Connection.Close();
			}
		}
	}
}
