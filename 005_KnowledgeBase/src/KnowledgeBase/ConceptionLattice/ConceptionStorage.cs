/*
 * Reads and writes the concept lattice tables through one shared SqlConnection built from the
 * configured connection string. Init_Load and Pattern_Load copy whole tables into in-memory
 * DataSets for lookups such as Find_DataRow. The Add, Update, Insert and Delete methods instead
 * send single parameterized commands straight to the database, each opening the shared connection
 * and closing it in a finally block. AddConception stores a concept row and then hands over to
 * AddConceptionAttribute, which inserts one ConceptionAttributes row per attribute.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Telvenex.Mind.Config;
using Telvenex.Mind;
using EOSConfiguration = Semantics.Base.Config.EOSConfiguration;

namespace KnowledgeBase.ConceptionLattice
{
    /// <summary>
    /// 与语义概念格数据库进行交互
    /// </summary>
    public sealed class ConceptionStorage : IConceptionStorage
    {
        /// <summary>
        /// Every loader and command below uses this connection; the command methods open and close
        /// it themselves, so it must be closed whenever one of them is called, because opening an
        /// already open SqlConnection throws.
        /// </summary>
        SqlConnection thisConnection = new SqlConnection(EOSConfiguration.ConnectionString);
        /// <summary>
        /// These four fields belong to whichever of Init_Load or Pattern_Load ran last; a later
        /// call replaces the adapter, builder, set and table.
        /// </summary>
        public SqlDataAdapter thisAdapter=null;
        public SqlCommandBuilder thisBuilder=null;
        public DataSet thisDataSet=null;
        public DataTable thisDataTable=null;
        //携带概念属性的适配器
        public SqlDataAdapter attributeAdapter = null;
        /// <summary>
        /// Only Init_Load fills these, so they stay null until it runs; Pattern_Load leaves them
        /// unchanged.
        /// </summary>
        public SqlCommandBuilder attributeBuilder = null;
        public DataSet attributeDataSet = null;
        public DataTable attributeDataTable = null;

        public void Init_Load()
        {
            //初始化适配器对象,得到单表的数据
            thisAdapter = new SqlDataAdapter("select * from Conceptions",thisConnection);
            // When the adapter is asked to update, the builder derives INSERT, UPDATE and DELETE
            // commands from the select text, which needs the table to have a primary key.
            thisBuilder = new SqlCommandBuilder(thisAdapter);
            thisDataSet = new DataSet();
            // Fill opens and closes the connection itself when it is closed, and loads every row
            // of the table into memory.
            thisAdapter.Fill(thisDataSet,"Conceptions");
            thisDataTable = thisDataSet.Tables["Conceptions"];

            //初始化带概念属性的适配器信息
            attributeAdapter = new SqlDataAdapter("select * from ConceptionAttributes",thisConnection);
            attributeBuilder = new SqlCommandBuilder(attributeAdapter);
            attributeDataSet = new DataSet();
            attributeAdapter.Fill(attributeDataSet,"ConceptionAttributes");
            attributeDataTable = attributeDataSet.Tables["ConceptionAttributes"];

        }

        public void Pattern_Load()
        {
            //初始化语义模式的适配器,得到单表的数据
            thisAdapter = new SqlDataAdapter("select * from SemanticPattern",thisConnection);
            thisBuilder = new SqlCommandBuilder(thisAdapter);
            thisDataSet = new DataSet();
            thisAdapter.Fill(thisDataSet,"SemanticPattern");
            thisDataTable = thisDataSet.Tables["SemanticPattern"];
        }

        public DataRow Find_DataRow(DataTable thisTable,string str,string str_Column)
        {
            // A linear scan compares each cell's string form, so a DBNull cell matches an empty
            // str. When several rows match, the last one is returned; when none does, null is
            // returned. A column name absent from the table throws.
            DataRow found = null;

            foreach (DataRow item in thisTable.Rows)
                if(item[str_Column].ToString().Equals(str))
                    found = item;

            return found;
        }

        private static string SqlText(object value)
        {
            // Null becomes an empty string, so a null Value is stored or matched as '' rather than
            // as NULL.
            return value == null ? string.Empty : value.ToString();
        }

        public void UpdateConceptionParent(Conception conception)
        {
            string thisCommandString;
            // A null Parent writes the NULL literal and adds no @Value parameter; the two Parent
            // checks must stay in step, or the second text runs without the parameter it names.
            if(conception.Parent==null)
                thisCommandString = "UPDATE Conceptions SET Parent=null WHERE Conception=@Where";
            else
            {
                thisCommandString = "UPDATE Conceptions SET Parent=@Value WHERE Conception=@Where";
            }
            SqlCommand thisCommand = new SqlCommand(thisCommandString,thisConnection);
            thisCommand.Parameters.AddWithValue("@Where", SqlText(conception.Value));
            if(conception.Parent!=null)
                thisCommand.Parameters.AddWithValue("@Value", SqlText(conception.Parent.Value));

            // Opened only around the one statement and closed in finally even when ExecuteNonQuery
            // throws, so the shared connection is closed again for the next call.
            thisCommand.Connection.Open();
            try
            {
                thisCommand.ExecuteNonQuery();
            }
            finally
            {
                thisCommand.Connection.Close ();
            }
        }

        /// <summary>
        /// 修改数据库里面的概念名字
        /// </summary>
        /// <param name="past"></param>
        /// <param name="now"></param>
        public void UpdateConceptionName(string past,string now)
        {	
            // Renames only Conceptions rows whose key equals past; ConceptionAttributes rows and
            // Parent columns holding the old name are not changed here.
            string thisCommandString = "UPDATE Conceptions SET Conception=@Value WHERE Conception=@Where";
			
            SqlCommand thisCommand = new SqlCommand(thisCommandString,thisConnection);
            thisCommand.Parameters.AddWithValue("@Value", SqlText(now));
            thisCommand.Parameters.AddWithValue("@Where", SqlText(past));

            thisCommand.Connection.Open();
            try
            {
                thisCommand.ExecuteNonQuery();
            }
            finally
            {
                thisCommand.Connection.Close ();
            }

        }

        public void InsertConceptionAttribute(ConceptionAttribute attribute,Conception conception)
        {
            // Writes one row per call; repeating the same pair inserts a second row unless the
            // table's keys reject it.
            string thisCommandString =  "INSERT INTO ConceptionAttributes(Conception, Attribute) VALUES(@Conception,@Attribute)";
            SqlCommand thisCommand = new SqlCommand(thisCommandString,thisConnection);
            thisCommand.Parameters.AddWithValue("@Conception", SqlText(conception.Value));
            thisCommand.Parameters.AddWithValue("@Attribute", SqlText(attribute.Name));

            thisCommand.Connection.Open();
            try
            {
                thisCommand.ExecuteNonQuery();
            }
            finally
            {
                thisCommand.Connection.Close ();
            }
        }

        public void DeleteConceptionAttribute(ConceptionAttribute attribute,Conception conception)
        {
            // Removes every row matching the concept and attribute name pair, and does nothing
            // when none matches.
            string thisCommandString = "DELETE FROM ConceptionAttributes WHERE Conception=@Conception AND Attribute=@Attribute";
            SqlCommand thisCommand = new SqlCommand(thisCommandString,thisConnection);
            thisCommand.Parameters.AddWithValue("@Conception", SqlText(conception.Value));
            thisCommand.Parameters.AddWithValue("@Attribute", SqlText(attribute.Name));

            thisCommand.Connection.Open();
            try
            {
                thisCommand.ExecuteNonQuery();
            }
            finally
            {
                thisCommand.Connection.Close ();
            }
        }

        public void AddConceptionAttribute(Conception conception)
        {
            if(conception.Attributes.Count!=0)
            {
                // Each attribute is its own INSERT with its own open and close, so three
                // attributes make three round trips; an exception stops the loop and keeps the
                // rows already inserted.
                for(int i=0 ; i<conception.Attributes.Count ; i++)
                    InsertConceptionAttribute(conception.Attributes[i],conception);
            }
        }

        /// <summary>
        /// 根据 conception 增加一条记录到相应的表中
        /// </summary>
        /// <param name="conception"></param>
        public void AddConception(Conception conception)
        {
            string thisCommandString;
            // A root concept leaves the Parent column out of the insert, so it takes the column's
            // default.
            if(conception.Parent==null)
                thisCommandString = "INSERT INTO Conceptions(Conception) VALUES(@Conception)";
            else
            {
                thisCommandString = "INSERT INTO Conceptions(Conception,Parent) VALUES(@Conception,@Parent)";
            }
            SqlCommand thisCommand = new SqlCommand(thisCommandString,thisConnection);
            thisCommand.Parameters.AddWithValue("@Conception", SqlText(conception.Value));
            if(conception.Parent!=null)
                thisCommand.Parameters.AddWithValue("@Parent", SqlText(conception.Parent.Value));

            thisCommand.Connection.Open();
            try
            {
                thisCommand.ExecuteNonQuery();
            }
            finally
            {
                thisCommand.Connection.Close ();
            }

            // Runs after the concept row is written and outside any transaction, so if an
            // attribute insert fails the concept row remains.
            AddConceptionAttribute(conception);//save the attribute of the conception
  
        }

        /// <summary>
        /// 根据 conception 删除一条记录
        /// </summary>
        /// <param name="conception"></param>
        public void DeleteConception(Conception conception)
        {
            // Deletes by name only; attribute rows, and concepts naming this one as Parent, are
            // not removed by this method.
            string thisCommandString = "DELETE FROM Conceptions WHERE Conception=@Conception";
            SqlCommand thisCommand = new SqlCommand(thisCommandString,thisConnection);
            thisCommand.Parameters.AddWithValue("@Conception", SqlText(conception.Value));

            thisCommand.Connection.Open();
            try
            {
                thisCommand.ExecuteNonQuery();
            }
            finally
            {
                thisCommand.Connection.Close ();
            }
        }
    }
}
