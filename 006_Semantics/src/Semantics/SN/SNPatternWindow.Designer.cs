namespace Semantics.SN
{
    partial class SNPatternWindow
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SNPatternWindow));
            this.listViewTexts = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItemRetrieve = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemParse = new System.Windows.Forms.ToolStripMenuItem();
            this.asorbToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonLoadFromDatabase = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonNewPattern = new System.Windows.Forms.ToolStripButton();
            this.snUserControl1 = new SNUserControl();
            this.toolStripTextBoxPatternWords = new System.Windows.Forms.ToolStripTextBox();
            this.contextMenuStrip1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewTexts
            // 
            this.listViewTexts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.listViewTexts.ContextMenuStrip = this.contextMenuStrip1;
            this.listViewTexts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewTexts.FullRowSelect = true;
            this.listViewTexts.GridLines = true;
            this.listViewTexts.Location = new System.Drawing.Point(0, 25);
            this.listViewTexts.Name = "listViewTexts";
            this.listViewTexts.Size = new System.Drawing.Size(515, 477);
            this.listViewTexts.SmallImageList = this.imageList1;
            this.listViewTexts.TabIndex = 0;
            this.listViewTexts.UseCompatibleStateImageBehavior = false;
            this.listViewTexts.View = System.Windows.Forms.View.Details;
            this.listViewTexts.SelectedIndexChanged += new System.EventHandler(this.listViewTexts_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "ID";
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "DateTime";
            this.columnHeader2.Width = 100;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Text";
            this.columnHeader3.Width = 264;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Answer";
            this.columnHeader4.Width = 248;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemRetrieve,
            this.ToolStripMenuItemParse,
            this.asorbToolStripMenuItem,
            this.ToolStripMenuItemDelete});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(119, 92);
            // 
            // ToolStripMenuItemRetrieve
            // 
            this.ToolStripMenuItemRetrieve.Name = "ToolStripMenuItemRetrieve";
            this.ToolStripMenuItemRetrieve.Size = new System.Drawing.Size(118, 22);
            this.ToolStripMenuItemRetrieve.Text = "Retrieve";
            this.ToolStripMenuItemRetrieve.Click += new System.EventHandler(this.ToolStripMenuItemRetrieve_Click);
            // 
            // ToolStripMenuItemParse
            // 
            this.ToolStripMenuItemParse.Name = "ToolStripMenuItemParse";
            this.ToolStripMenuItemParse.Size = new System.Drawing.Size(118, 22);
            this.ToolStripMenuItemParse.Text = "Parse";
            this.ToolStripMenuItemParse.Click += new System.EventHandler(this.ToolStripMenuItemParse_Click);
            // 
            // asorbToolStripMenuItem
            // 
            this.asorbToolStripMenuItem.Name = "asorbToolStripMenuItem";
            this.asorbToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
            this.asorbToolStripMenuItem.Text = "Asorb";
            // 
            // ToolStripMenuItemDelete
            // 
            this.ToolStripMenuItemDelete.Name = "ToolStripMenuItemDelete";
            this.ToolStripMenuItemDelete.Size = new System.Drawing.Size(118, 22);
            this.ToolStripMenuItemDelete.Text = "删除";
            this.ToolStripMenuItemDelete.Click += new System.EventHandler(this.ToolStripMenuItemDelete_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "CHECKMRK.ICO");
            this.imageList1.Images.SetKeyName(1, "TRFFC13.ICO");
            this.imageList1.Images.SetKeyName(2, "MISC02.ICO");
            this.imageList1.Images.SetKeyName(3, "TRFFC14.ICO");
            this.imageList1.Images.SetKeyName(4, "MISC06.ICO");
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.listViewTexts);
            this.splitContainer1.Panel1.Controls.Add(this.toolStrip1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.snUserControl1);
            this.splitContainer1.Size = new System.Drawing.Size(863, 502);
            this.splitContainer1.SplitterDistance = 515;
            this.splitContainer1.TabIndex = 1;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonLoadFromDatabase,
            this.toolStripTextBoxPatternWords,
            this.toolStripButtonNewPattern});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(515, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButtonLoadFromDatabase
            // 
            this.toolStripButtonLoadFromDatabase.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonLoadFromDatabase.Image")));
            this.toolStripButtonLoadFromDatabase.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonLoadFromDatabase.Name = "toolStripButtonLoadFromDatabase";
            this.toolStripButtonLoadFromDatabase.Size = new System.Drawing.Size(97, 22);
            this.toolStripButtonLoadFromDatabase.Text = "从数据库装载";
            this.toolStripButtonLoadFromDatabase.Click += new System.EventHandler(this.toolStripButtonLoadFromDatabase_Click);
            // 
            // toolStripButtonNewPattern
            // 
            this.toolStripButtonNewPattern.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonNewPattern.Image")));
            this.toolStripButtonNewPattern.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonNewPattern.Name = "toolStripButtonNewPattern";
            this.toolStripButtonNewPattern.Size = new System.Drawing.Size(91, 22);
            this.toolStripButtonNewPattern.Text = "添加Pattern";
            this.toolStripButtonNewPattern.ToolTipText = "添加Pattern";
            this.toolStripButtonNewPattern.Click += new System.EventHandler(this.toolStripButtonNewPattern_Click);
            // 
            // snUserControl1
            // 
            this.snUserControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.snUserControl1.Location = new System.Drawing.Point(0, 0);
            this.snUserControl1.Name = "snUserControl1";
            this.snUserControl1.Size = new System.Drawing.Size(344, 502);
            this.snUserControl1.TabIndex = 0;
            // 
            // toolStripTextBoxPatternWords
            // 
            this.toolStripTextBoxPatternWords.Name = "toolStripTextBoxPatternWords";
            this.toolStripTextBoxPatternWords.Size = new System.Drawing.Size(150, 25);
            // 
            // SNPatternWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(863, 502);
            this.Controls.Add(this.splitContainer1);
            this.Name = "SNPatternWindow";
            this.Text = "SN Pattern Window";
            this.Load += new System.EventHandler(this.SNPatternWindow_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView listViewTexts;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemRetrieve;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemParse;
        private System.Windows.Forms.ToolStripMenuItem asorbToolStripMenuItem;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButtonLoadFromDatabase;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemDelete;
        private SNUserControl snUserControl1;
        private System.Windows.Forms.ToolStripButton toolStripButtonNewPattern;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBoxPatternWords;
    }
}
