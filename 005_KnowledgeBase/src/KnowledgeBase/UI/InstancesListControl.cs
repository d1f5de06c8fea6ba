using System.Collections.Generic;
using System.Windows.Forms;

using Telvenex.Mind;

namespace KnowledgeBase.UI
{
    /// <summary>
    /// ListView showing one row per semantic instance. Each row's Tag holds its SemanticNode.
    /// </summary>
    public class InstancesListControl : ListView
    {
        private System.Windows.Forms.ColumnHeader columnHeader20;
        private System.Windows.Forms.ColumnHeader columnHeader21;
        private System.Windows.Forms.ColumnHeader columnHeader22;
        private System.Windows.Forms.ColumnHeader columnHeaderInstanceId;
        private System.Windows.Forms.ColumnHeader columnHeader24;
        private System.Windows.Forms.ColumnHeader columnHeader25;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ColumnHeader columnHeader26;

        public InstancesListControl()
        {
            InitializeComponent();
        }
        public void ShowSemanticInstances(List<SemanticNode> instances)
        {
            for (int i = 0; i < instances.Count; i++)
            {
                SemanticNode instance = (SemanticNode)instances[i];
                ShowSemanticInstance(instance);             
            }
        }
        public void ShowSemanticInstance(SemanticNode instance)
        {
            // Subitems must follow the column order: InstanceId, SentenceId/Start/Length,
            // TreePath, Words, Example. The pattern, when present, fills the untitled sixth
            // column, so rows without a pattern have one cell fewer.
            ListViewItem item = Items.Add(instance.InstanceId.ToString());

            item.SubItems.Add(instance.SentenceId + "/" + instance.Start + "/" + instance.Length);
            item.SubItems.Add(instance.Address);
            item.SubItems.Add(instance.ToString());

            string grammar = MakeInstanceCoreNodeText(instance);
            item.SubItems.Add(grammar);
            if (instance.Pattern != null)
                item.SubItems.Add(instance.Pattern.ToString());
            item.Tag = instance;
        }
        private string MakeInstanceCoreNodeText(SemanticNode instance)
        {
            // Joins the grammar nodes of direct children with no separator. Children without one
            // are skipped, and no children gives "".
            string s = "";
            foreach (SemanticConnection c in instance.Children)
            {
                if (c.Child.GrammarNode != null)
                    s += c.Child.GrammarNode.ToString();
            }
            return s;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.columnHeaderInstanceId = new System.Windows.Forms.ColumnHeader();
            this.columnHeader20 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader21 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader22 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader24 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader25 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader26 = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // columnHeaderInstanceId
            // 
            this.columnHeaderInstanceId.Text = "InstanceId";
            this.columnHeaderInstanceId.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeaderInstanceId.Width = 80;
            // 
            // columnHeader20
            // 
            this.columnHeader20.Text = "SentenceId";
            this.columnHeader20.Width = 70;
            // 
            // columnHeader21
            // 
            this.columnHeader21.Text = "TreePath";
            this.columnHeader21.Width = 80;
            // 
            // columnHeader22
            // 
            this.columnHeader22.Text = "Words";
            this.columnHeader22.Width = 216;
            // 
            // columnHeader24
            // 
            this.columnHeader24.Text = "Example";
            this.columnHeader24.Width = 150;
            // 
            // columnHeader25
            // 
            this.columnHeader25.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader25.Width = 80;
            // 
            // columnHeader26
            // 
            this.columnHeader26.Width = 50;
            // 
            // InstancesListControl
            // 
            this.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderInstanceId,
            this.columnHeader20,
            this.columnHeader21,
            this.columnHeader22,
            this.columnHeader24,
            this.columnHeader25,
            this.columnHeader26});
            this.FullRowSelect = true;
            this.GridLines = true;
            this.View = System.Windows.Forms.View.Details;
            this.ResumeLayout(false);

        }
    }
}
