#pragma warning disable 1591

namespace Telvenex.Mind.DataAccess {
    
    /// <summary>
    ///Represents a set of data operations.
    ///</summary>
    public class CoLogicData : global::System.ComponentModel.Component {
        
        private global::System.Data.SqlClient.SqlCommand sqlSelectCommand1;
        
        private global::System.Data.SqlClient.SqlConnection sqlConnection1;
        
        private global::System.Data.SqlClient.SqlCommand sqlInsertCommand1;
        
        private global::System.Data.SqlClient.SqlCommand sqlUpdateCommand1;
        
        private global::System.Data.SqlClient.SqlCommand sqlDeleteCommand1;
        
        private global::System.Data.SqlClient.SqlDataAdapter sqlAdapterFact;
        
        private global::System.Data.SqlClient.SqlCommand sqlSelectCommand2;
        
        private global::System.Data.SqlClient.SqlCommand sqlInsertCommand2;
        
        private global::System.Data.SqlClient.SqlCommand sqlUpdateCommand2;
        
        private global::System.Data.SqlClient.SqlCommand sqlDeleteCommand2;

        private global::System.Data.SqlClient.SqlDataAdapter sqlAdapterRelation;
        
        private global::System.ComponentModel.IContainer components = null;
        
        public CoLogicData() {
            this.InitializeComponent();
        }
        
        public CoLogicData(global::System.ComponentModel.IContainer container) {
            container.Add(this);
            this.InitializeComponent();
        }

        public string GetRelationFormat(string relation) {
            {
                global::System.Data.SqlClient.SqlCommand command = new global::System.Data.SqlClient.SqlCommand();
                command.Connection = this.sqlConnection1;
                command.CommandText = "SELECT @format=Format FROM Relation WHERE Relation=@relation";
                {
                    global::System.Data.SqlClient.SqlParameter relationParameter = command.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@relation", global::System.Data.SqlDbType.NChar, 10));
                    relationParameter.Value = relation;
                }
                {
                    global::System.Data.SqlClient.SqlParameter formatParameter = command.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@format", global::System.Data.SqlDbType.NChar, 10));
                    formatParameter.Direction = global::System.Data.ParameterDirection.Output;
                }
                try {
                    command.Connection.Open();
                    int rowsAffected = command.ExecuteNonQuery();
                    command.Connection.Close();
                    if (command.Parameters["@format"].Value is global::System.DBNull) return null;
                    return ((string) (command.Parameters["@format"].Value)).Trim();
                } catch (global::System.Exception exc) {
                    throw exc;
                } finally {
                    if (command.Connection.State == global::System.Data.ConnectionState.Open) command.Connection.Close();
                };
            };
        }
        
        public int InsertFact(string relation, string individuals) {
            this.sqlInsertCommand1.Parameters["@relation"].Value = relation;
            this.sqlInsertCommand1.Parameters["@subtype"].Value = global::System.DBNull.Value;
            this.sqlInsertCommand1.Parameters["@individuals"].Value = individuals;
            try {
                this.sqlInsertCommand1.Connection.Open();
                int result = this.sqlInsertCommand1.ExecuteNonQuery();
                this.sqlInsertCommand1.Connection.Close();
                return result;
            } catch (global::System.Data.SqlClient.SqlException e) {
                int number = e.Number;
                if ((number != 2601)) {
                } else throw e;
                throw e;
            } catch (global::System.Exception exc) {
                throw exc;
            } finally {
                if (this.sqlInsertCommand1.Connection.State == global::System.Data.ConnectionState.Open) this.sqlInsertCommand1.Connection.Close();
            };
        }

        /// <summary>
        ///Clean up any resources being used.
        ///</summary>
        protected override void Dispose(bool disposing) {
            if ((disposing && (this.components != null))) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        ///Required method for Designer support - do not modify
        ///the contents of this method with the code editor.
        ///</summary>
        private void InitializeComponent() {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(CoLogicData));
            this.sqlSelectCommand1 = new global::System.Data.SqlClient.SqlCommand();
            this.sqlConnection1 = new global::System.Data.SqlClient.SqlConnection();
            this.sqlInsertCommand1 = new global::System.Data.SqlClient.SqlCommand();
            this.sqlUpdateCommand1 = new global::System.Data.SqlClient.SqlCommand();
            this.sqlDeleteCommand1 = new global::System.Data.SqlClient.SqlCommand();
            this.sqlAdapterFact = new global::System.Data.SqlClient.SqlDataAdapter();
            this.sqlSelectCommand2 = new global::System.Data.SqlClient.SqlCommand();
            this.sqlInsertCommand2 = new global::System.Data.SqlClient.SqlCommand();
            this.sqlUpdateCommand2 = new global::System.Data.SqlClient.SqlCommand();
            this.sqlDeleteCommand2 = new global::System.Data.SqlClient.SqlCommand();
            this.sqlAdapterRelation = new global::System.Data.SqlClient.SqlDataAdapter();
            // 
            // sqlSelectCommand1
            // 
            this.sqlSelectCommand1.CommandText = "SELECT Fact.*\r\nFROM Fact";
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
            this.sqlInsertCommand1.CommandText = "INSERT INTO [Fact] ([relation], [subtype], [individuals]) VALUES (@relation, @sub" +
                "type, @individuals);\r\nSELECT factid, relation, subtype, individuals FROM Fact " +
                "WHERE (factid = SCOPE_IDENTITY())";
            this.sqlInsertCommand1.Connection = this.sqlConnection1;
            this.sqlInsertCommand1.Parameters.AddRange(new global::System.Data.SqlClient.SqlParameter[] {
                        new global::System.Data.SqlClient.SqlParameter("@relation", global::System.Data.SqlDbType.NChar, 0, "relation"),
                        new global::System.Data.SqlClient.SqlParameter("@subtype", global::System.Data.SqlDbType.NChar, 0, "subtype"),
                        new global::System.Data.SqlClient.SqlParameter("@individuals", global::System.Data.SqlDbType.NChar, 0, "individuals")});
            // 
            // sqlUpdateCommand1
            // 
            this.sqlUpdateCommand1.CommandText = resources.GetString("sqlUpdateCommand1.CommandText");
            this.sqlUpdateCommand1.Connection = this.sqlConnection1;
            this.sqlUpdateCommand1.Parameters.AddRange(new global::System.Data.SqlClient.SqlParameter[] {
                        new global::System.Data.SqlClient.SqlParameter("@relation", global::System.Data.SqlDbType.NChar, 0, "relation"),
                        new global::System.Data.SqlClient.SqlParameter("@subtype", global::System.Data.SqlDbType.NChar, 0, "subtype"),
                        new global::System.Data.SqlClient.SqlParameter("@individuals", global::System.Data.SqlDbType.NChar, 0, "individuals"),
                        new global::System.Data.SqlClient.SqlParameter("@Original_factid", global::System.Data.SqlDbType.Int, 0, global::System.Data.ParameterDirection.Input, false, 0, 0, "factid", global::System.Data.DataRowVersion.Original, null),
                        new global::System.Data.SqlClient.SqlParameter("@IsNull_relation", global::System.Data.SqlDbType.Int, 0, global::System.Data.ParameterDirection.Input, 0, 0, "relation", global::System.Data.DataRowVersion.Original, true, null, "", "", ""),
                        new global::System.Data.SqlClient.SqlParameter("@Original_relation", global::System.Data.SqlDbType.NChar, 0, global::System.Data.ParameterDirection.Input, false, 0, 0, "relation", global::System.Data.DataRowVersion.Original, null),
                        new global::System.Data.SqlClient.SqlParameter("@IsNull_subtype", global::System.Data.SqlDbType.Int, 0, global::System.Data.ParameterDirection.Input, 0, 0, "subtype", global::System.Data.DataRowVersion.Original, true, null, "", "", ""),
                        new global::System.Data.SqlClient.SqlParameter("@Original_subtype", global::System.Data.SqlDbType.NChar, 0, global::System.Data.ParameterDirection.Input, false, 0, 0, "subtype", global::System.Data.DataRowVersion.Original, null),
                        new global::System.Data.SqlClient.SqlParameter("@IsNull_individuals", global::System.Data.SqlDbType.Int, 0, global::System.Data.ParameterDirection.Input, 0, 0, "individuals", global::System.Data.DataRowVersion.Original, true, null, "", "", ""),
                        new global::System.Data.SqlClient.SqlParameter("@Original_individuals", global::System.Data.SqlDbType.NChar, 0, global::System.Data.ParameterDirection.Input, false, 0, 0, "individuals", global::System.Data.DataRowVersion.Original, null),
                        new global::System.Data.SqlClient.SqlParameter("@factid", global::System.Data.SqlDbType.Int, 4, "factid")});
            // 
            // sqlDeleteCommand1
            // 
            this.sqlDeleteCommand1.CommandText = resources.GetString("sqlDeleteCommand1.CommandText");
            this.sqlDeleteCommand1.Connection = this.sqlConnection1;
            this.sqlDeleteCommand1.Parameters.AddRange(new global::System.Data.SqlClient.SqlParameter[] {
                        new global::System.Data.SqlClient.SqlParameter("@Original_factid", global::System.Data.SqlDbType.Int, 0, global::System.Data.ParameterDirection.Input, false, 0, 0, "factid", global::System.Data.DataRowVersion.Original, null),
                        new global::System.Data.SqlClient.SqlParameter("@IsNull_relation", global::System.Data.SqlDbType.Int, 0, global::System.Data.ParameterDirection.Input, 0, 0, "relation", global::System.Data.DataRowVersion.Original, true, null, "", "", ""),
                        new global::System.Data.SqlClient.SqlParameter("@Original_relation", global::System.Data.SqlDbType.NChar, 0, global::System.Data.ParameterDirection.Input, false, 0, 0, "relation", global::System.Data.DataRowVersion.Original, null),
                        new global::System.Data.SqlClient.SqlParameter("@IsNull_subtype", global::System.Data.SqlDbType.Int, 0, global::System.Data.ParameterDirection.Input, 0, 0, "subtype", global::System.Data.DataRowVersion.Original, true, null, "", "", ""),
                        new global::System.Data.SqlClient.SqlParameter("@Original_subtype", global::System.Data.SqlDbType.NChar, 0, global::System.Data.ParameterDirection.Input, false, 0, 0, "subtype", global::System.Data.DataRowVersion.Original, null),
                        new global::System.Data.SqlClient.SqlParameter("@IsNull_individuals", global::System.Data.SqlDbType.Int, 0, global::System.Data.ParameterDirection.Input, 0, 0, "individuals", global::System.Data.DataRowVersion.Original, true, null, "", "", ""),
                        new global::System.Data.SqlClient.SqlParameter("@Original_individuals", global::System.Data.SqlDbType.NChar, 0, global::System.Data.ParameterDirection.Input, false, 0, 0, "individuals", global::System.Data.DataRowVersion.Original, null)});
            // 
            // sqlAdapterFact
            // 
            this.sqlAdapterFact.DeleteCommand = this.sqlDeleteCommand1;
            this.sqlAdapterFact.InsertCommand = this.sqlInsertCommand1;
            this.sqlAdapterFact.SelectCommand = this.sqlSelectCommand1;
            this.sqlAdapterFact.TableMappings.AddRange(new global::System.Data.Common.DataTableMapping[] {
                        new global::System.Data.Common.DataTableMapping("Table", "Fact", new global::System.Data.Common.DataColumnMapping[] {
                                new global::System.Data.Common.DataColumnMapping("factid", "factid"),
                                new global::System.Data.Common.DataColumnMapping("relation", "relation"),
                                new global::System.Data.Common.DataColumnMapping("subtype", "subtype"),
                                new global::System.Data.Common.DataColumnMapping("individuals", "individuals")})});
            this.sqlAdapterFact.UpdateCommand = this.sqlUpdateCommand1;
            // 
            // sqlSelectCommand2
            // 
            this.sqlSelectCommand2.CommandText = "SELECT Relation.*\r\nFROM Relation";
            this.sqlSelectCommand2.Connection = this.sqlConnection1;
            // 
            // sqlInsertCommand2
            // 
            this.sqlInsertCommand2.CommandText = "INSERT INTO [Relation] ([Relation], [Format]) VALUES (@Relation, @Format);\r\nSELE" +
                "CT relationid, Relation, Format FROM Relation WHERE (relationid = SCOPE_IDENTIT" +
                "Y())";
            this.sqlInsertCommand2.Connection = this.sqlConnection1;
            this.sqlInsertCommand2.Parameters.AddRange(new global::System.Data.SqlClient.SqlParameter[] {
                        new global::System.Data.SqlClient.SqlParameter("@Relation", global::System.Data.SqlDbType.NChar, 0, "Relation"),
                        new global::System.Data.SqlClient.SqlParameter("@Format", global::System.Data.SqlDbType.NChar, 0, "Format")});
            // 
            // sqlUpdateCommand2
            // 
            this.sqlUpdateCommand2.CommandText = resources.GetString("sqlUpdateCommand2.CommandText");
            this.sqlUpdateCommand2.Connection = this.sqlConnection1;
            this.sqlUpdateCommand2.Parameters.AddRange(new global::System.Data.SqlClient.SqlParameter[] {
                        new global::System.Data.SqlClient.SqlParameter("@Relation", global::System.Data.SqlDbType.NChar, 0, "Relation"),
                        new global::System.Data.SqlClient.SqlParameter("@Format", global::System.Data.SqlDbType.NChar, 0, "Format"),
                        new global::System.Data.SqlClient.SqlParameter("@Original_relationid", global::System.Data.SqlDbType.Int, 0, global::System.Data.ParameterDirection.Input, false, 0, 0, "relationid", global::System.Data.DataRowVersion.Original, null),
                        new global::System.Data.SqlClient.SqlParameter("@Original_Relation", global::System.Data.SqlDbType.NChar, 0, global::System.Data.ParameterDirection.Input, false, 0, 0, "Relation", global::System.Data.DataRowVersion.Original, null),
                        new global::System.Data.SqlClient.SqlParameter("@IsNull_Format", global::System.Data.SqlDbType.Int, 0, global::System.Data.ParameterDirection.Input, 0, 0, "Format", global::System.Data.DataRowVersion.Original, true, null, "", "", ""),
                        new global::System.Data.SqlClient.SqlParameter("@Original_Format", global::System.Data.SqlDbType.NChar, 0, global::System.Data.ParameterDirection.Input, false, 0, 0, "Format", global::System.Data.DataRowVersion.Original, null),
                        new global::System.Data.SqlClient.SqlParameter("@relationid", global::System.Data.SqlDbType.Int, 4, "relationid")});
            // 
            // sqlDeleteCommand2
            // 
            this.sqlDeleteCommand2.CommandText = "DELETE FROM [Relation] WHERE (([relationid] = @Original_relationid) AND ([Relatio" +
                "n] = @Original_Relation) AND ((@IsNull_Format = 1 AND [Format] IS NULL) OR ([Fo" +
                "rmat] = @Original_Format)))";
            this.sqlDeleteCommand2.Connection = this.sqlConnection1;
            this.sqlDeleteCommand2.Parameters.AddRange(new global::System.Data.SqlClient.SqlParameter[] {
                        new global::System.Data.SqlClient.SqlParameter("@Original_relationid", global::System.Data.SqlDbType.Int, 0, global::System.Data.ParameterDirection.Input, false, 0, 0, "relationid", global::System.Data.DataRowVersion.Original, null),
                        new global::System.Data.SqlClient.SqlParameter("@Original_Relation", global::System.Data.SqlDbType.NChar, 0, global::System.Data.ParameterDirection.Input, false, 0, 0, "Relation", global::System.Data.DataRowVersion.Original, null),
                        new global::System.Data.SqlClient.SqlParameter("@IsNull_Format", global::System.Data.SqlDbType.Int, 0, global::System.Data.ParameterDirection.Input, 0, 0, "Format", global::System.Data.DataRowVersion.Original, true, null, "", "", ""),
                        new global::System.Data.SqlClient.SqlParameter("@Original_Format", global::System.Data.SqlDbType.NChar, 0, global::System.Data.ParameterDirection.Input, false, 0, 0, "Format", global::System.Data.DataRowVersion.Original, null)});
            // 
            // sqlAdapterRelation
            // 
            this.sqlAdapterRelation.DeleteCommand = this.sqlDeleteCommand2;
            this.sqlAdapterRelation.InsertCommand = this.sqlInsertCommand2;
            this.sqlAdapterRelation.SelectCommand = this.sqlSelectCommand2;
            this.sqlAdapterRelation.TableMappings.AddRange(new global::System.Data.Common.DataTableMapping[] {
                        new global::System.Data.Common.DataTableMapping("Table", "Relation", new global::System.Data.Common.DataColumnMapping[] {
                                new global::System.Data.Common.DataColumnMapping("relationid", "relationid"),
                                new global::System.Data.Common.DataColumnMapping("Relation", "Relation"),
                                new global::System.Data.Common.DataColumnMapping("Format", "Format")})});
            this.sqlAdapterRelation.UpdateCommand = this.sqlUpdateCommand2;
        }
    }
}

#pragma warning restore 1591
