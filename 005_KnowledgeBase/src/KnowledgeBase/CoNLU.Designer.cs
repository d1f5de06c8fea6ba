namespace KnowledgeBase {
    public class CoNLU : global::System.ComponentModel.Component {
        
        private global::System.Data.SqlClient.SqlConnection sqlConnection1;
        
        protected override void Dispose(bool disposing) {
            if ((disposing && (this.components != null))) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        private void InitializeComponent() {
            this.sqlConnection1 = new global::System.Data.SqlClient.SqlConnection();
            // 
            // sqlConnection1
            // 
            this.sqlConnection1.ConnectionString = "Data Source=localhost\\SQLExpress;Initial Catalog=NLU;Persist Security Info=True;" +
                "User ID=sa;Password=<password>";
            this.sqlConnection1.FireInfoMessageEventOnUserErrors = false;
        }

        #endregion

        private global::System.ComponentModel.IContainer components = null;

        public CoNLU() {
            this.InitializeComponent();
        }

        public CoNLU(global::System.ComponentModel.IContainer container) {
            container.Add(this);
            this.InitializeComponent();
        }
    }
}
