namespace Pyramid.SN
{
    partial class SemanticNetworkForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SemanticNetworkForm));
            this.listViewEdges = new System.Windows.Forms.ListView();
            this.columnConnectionId = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnIsEdgeAccepted = new System.Windows.Forms.ColumnHeader();
            this.columnEdgeSourceId = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStripEdges = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemOpenEdge = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAddEdge = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDeleteEdge = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemAcceptEdge = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.listViewConceptions = new System.Windows.Forms.ListView();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStripNodes = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItemOpenNode = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAddNode = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemDeleteNode = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemAcceptNode = new System.Windows.Forms.ToolStripMenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.nodeControl1 = new KnowledgeBase.NodeRichControl();
            this.label2 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.semanticTreeUserControl2 = new Pyramid.TELRARA.SemanticTreeUserControl();
            this.label3 = new System.Windows.Forms.Label();
            this.semanticNodeUserControl1 = new Pyramid.TELRARA.ConceptionUserControl();
            this.label4 = new System.Windows.Forms.Label();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.semanticWebVisualControl1 = new Pyramid.SN.SNVisualControl();
            this.toolStripButtonNewNode = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonNewEdge = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonSaveAsPattern = new System.Windows.Forms.ToolStripButton();
            this.toolStripTextBoxSearch = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripButtonSearch = new System.Windows.Forms.ToolStripButton();
            this.toolStripComboBoxOntologys = new System.Windows.Forms.ToolStripComboBox();
            this.contextMenuStripEdges.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.contextMenuStripNodes.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewEdges
            // 
            this.listViewEdges.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnConnectionId,
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnIsEdgeAccepted,
            this.columnEdgeSourceId});
            this.listViewEdges.ContextMenuStrip = this.contextMenuStripEdges;
            this.listViewEdges.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewEdges.GridLines = true;
            this.listViewEdges.Location = new System.Drawing.Point(0, 0);
            this.listViewEdges.Name = "listViewEdges";
            this.listViewEdges.Size = new System.Drawing.Size(405, 313);
            this.listViewEdges.TabIndex = 0;
            this.listViewEdges.UseCompatibleStateImageBehavior = false;
            this.listViewEdges.View = System.Windows.Forms.View.Details;
            this.listViewEdges.SelectedIndexChanged += new System.EventHandler(this.listViewEdges_SelectedIndexChanged);
            // 
            // columnConnectionId
            // 
            this.columnConnectionId.Text = "ID";
            this.columnConnectionId.Width = 40;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Conception";
            this.columnHeader1.Width = 150;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Attribute";
            this.columnHeader2.Width = 96;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Value";
            this.columnHeader3.Width = 150;
            // 
            // contextMenuStripEdges
            // 
            this.contextMenuStripEdges.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemOpenEdge,
            this.toolStripMenuItemAddEdge,
            this.toolStripMenuItemDeleteEdge,
            this.ToolStripMenuItemAcceptEdge});
            this.contextMenuStripEdges.Name = "contextMenuStripNodes";
            this.contextMenuStripEdges.Size = new System.Drawing.Size(113, 92);
            // 
            // toolStripMenuItemOpenEdge
            // 
            this.toolStripMenuItemOpenEdge.Name = "toolStripMenuItemOpenEdge";
            this.toolStripMenuItemOpenEdge.Size = new System.Drawing.Size(112, 22);
            this.toolStripMenuItemOpenEdge.Text = "打开边";
            this.toolStripMenuItemOpenEdge.Click += new System.EventHandler(this.toolStripMenuItemOpenEdge_Click);
            // 
            // toolStripMenuItemAddEdge
            // 
            this.toolStripMenuItemAddEdge.Name = "toolStripMenuItemAddEdge";
            this.toolStripMenuItemAddEdge.Size = new System.Drawing.Size(112, 22);
            this.toolStripMenuItemAddEdge.Text = "添加边";
            this.toolStripMenuItemAddEdge.Click += new System.EventHandler(this.toolStripMenuItemAddEdge_Click);
            // 
            // toolStripMenuItemDeleteEdge
            // 
            this.toolStripMenuItemDeleteEdge.Name = "toolStripMenuItemDeleteEdge";
            this.toolStripMenuItemDeleteEdge.Size = new System.Drawing.Size(112, 22);
            this.toolStripMenuItemDeleteEdge.Text = "删除边";
            this.toolStripMenuItemDeleteEdge.Click += new System.EventHandler(this.toolStripMenuItemDeleteEdge_Click);
            // 
            // ToolStripMenuItemAcceptEdge
            // 
            this.ToolStripMenuItemAcceptEdge.Name = "ToolStripMenuItemAcceptEdge";
            this.ToolStripMenuItemAcceptEdge.Size = new System.Drawing.Size(112, 22);
            this.ToolStripMenuItemAcceptEdge.Text = "接受边";
            this.ToolStripMenuItemAcceptEdge.Click += new System.EventHandler(this.ToolStripMenuItemAcceptEdge_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 25);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(799, 488);
            this.tabControl1.TabIndex = 1;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.splitContainer1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(791, 462);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "关系";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 3);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.listViewConceptions);
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer3);
            this.splitContainer1.Panel2.Controls.Add(this.label2);
            this.splitContainer1.Size = new System.Drawing.Size(785, 456);
            this.splitContainer1.SplitterDistance = 376;
            this.splitContainer1.TabIndex = 1;
            // 
            // listViewConceptions
            // 
            this.listViewConceptions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5,
            this.columnHeader4,
            this.columnHeader6,
            this.columnHeader7,
            this.columnHeader8});
            this.listViewConceptions.ContextMenuStrip = this.contextMenuStripNodes;
            this.listViewConceptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewConceptions.FullRowSelect = true;
            this.listViewConceptions.GridLines = true;
            this.listViewConceptions.Location = new System.Drawing.Point(0, 12);
            this.listViewConceptions.Name = "listViewConceptions";
            this.listViewConceptions.Size = new System.Drawing.Size(376, 444);
            this.listViewConceptions.TabIndex = 0;
            this.listViewConceptions.UseCompatibleStateImageBehavior = false;
            this.listViewConceptions.View = System.Windows.Forms.View.Details;
            this.listViewConceptions.SelectedIndexChanged += new System.EventHandler(this.listViewConceptions_SelectedIndexChanged);
            this.listViewConceptions.DoubleClick += new System.EventHandler(this.listViewConceptions_DoubleClick);
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "ID";
            this.columnHeader5.Width = 40;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Conception";
            this.columnHeader4.Width = 150;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Hash";
            this.columnHeader6.Width = 100;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Accepted";
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "Source";
            // 
            // contextMenuStripNodes
            // 
            this.contextMenuStripNodes.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemOpenNode,
            this.toolStripMenuItemAddNode,
            this.ToolStripMenuItemDeleteNode,
            this.ToolStripMenuItemAcceptNode});
            this.contextMenuStripNodes.Name = "contextMenuStripNodes";
            this.contextMenuStripNodes.Size = new System.Drawing.Size(125, 92);
            // 
            // ToolStripMenuItemOpenNode
            // 
            this.ToolStripMenuItemOpenNode.Name = "ToolStripMenuItemOpenNode";
            this.ToolStripMenuItemOpenNode.Size = new System.Drawing.Size(124, 22);
            this.ToolStripMenuItemOpenNode.Text = "打开节点";
            this.ToolStripMenuItemOpenNode.Click += new System.EventHandler(this.ToolStripMenuItemOpenNode_Click);
            // 
            // toolStripMenuItemAddNode
            // 
            this.toolStripMenuItemAddNode.Name = "toolStripMenuItemAddNode";
            this.toolStripMenuItemAddNode.Size = new System.Drawing.Size(124, 22);
            this.toolStripMenuItemAddNode.Text = "添加节点";
            this.toolStripMenuItemAddNode.Click += new System.EventHandler(this.toolStripMenuItemAddNode_Click);
            // 
            // ToolStripMenuItemDeleteNode
            // 
            this.ToolStripMenuItemDeleteNode.Name = "ToolStripMenuItemDeleteNode";
            this.ToolStripMenuItemDeleteNode.Size = new System.Drawing.Size(124, 22);
            this.ToolStripMenuItemDeleteNode.Text = "删除节点";
            this.ToolStripMenuItemDeleteNode.Click += new System.EventHandler(this.ToolStripMenuItemDeleteNode_Click);
            // 
            // ToolStripMenuItemAcceptNode
            // 
            this.ToolStripMenuItemAcceptNode.Name = "ToolStripMenuItemAcceptNode";
            this.ToolStripMenuItemAcceptNode.Size = new System.Drawing.Size(124, 22);
            this.ToolStripMenuItemAcceptNode.Text = "接受节点";
            this.ToolStripMenuItemAcceptNode.Click += new System.EventHandler(this.ToolStripMenuItemAcceptNode_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "节点";
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(0, 12);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.listViewEdges);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.nodeControl1);
            this.splitContainer3.Size = new System.Drawing.Size(405, 444);
            this.splitContainer3.SplitterDistance = 313;
            this.splitContainer3.TabIndex = 2;
            // 
            // nodeControl1
            // 
            this.nodeControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nodeControl1.Location = new System.Drawing.Point(0, 0);
            this.nodeControl1.Name = "nodeControl1";
            this.nodeControl1.ReadOnly = false;
            this.nodeControl1.Size = new System.Drawing.Size(405, 127);
            this.nodeControl1.TabIndex = 0;
            this.nodeControl1.AddEdgeEvent += new KnowledgeBase.NodeRichControl.AddEdgeEventHandler(this.nodeControl1_AddEdgeEvent);
            this.nodeControl1.AcceptEdgeEvent += new KnowledgeBase.NodeRichControl.AcceptEdgeEventHandler(this.nodeControl1_AcceptEdgeEvent);
            this.nodeControl1.DeleteEdgeEvent += new KnowledgeBase.NodeRichControl.DeleteEdgeEventHandler(this.nodeControl1_DeleteEdgeEvent);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "关系";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.splitContainer2);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(791, 462);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "语义树";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(3, 3);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.semanticTreeUserControl2);
            this.splitContainer2.Panel1.Controls.Add(this.label3);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.semanticNodeUserControl1);
            this.splitContainer2.Panel2.Controls.Add(this.label4);
            this.splitContainer2.Size = new System.Drawing.Size(785, 456);
            this.splitContainer2.SplitterDistance = 314;
            this.splitContainer2.TabIndex = 1;
            // 
            // semanticTreeUserControl2
            // 
            this.semanticTreeUserControl2.AllowDragAway = false;
            this.semanticTreeUserControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.semanticTreeUserControl2.Location = new System.Drawing.Point(0, 12);
            this.semanticTreeUserControl2.Name = "semanticTreeUserControl2";
            this.semanticTreeUserControl2.ReadOnly = true;
            this.semanticTreeUserControl2.RootNode = null;
            this.semanticTreeUserControl2.SentenceId = -1;
            this.semanticTreeUserControl2.Size = new System.Drawing.Size(314, 444);
            this.semanticTreeUserControl2.TabIndex = 0;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3.Location = new System.Drawing.Point(0, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 12);
            this.label3.TabIndex = 1;
            this.label3.Text = "语义树";
            // 
            // semanticNodeUserControl1
            // 
            this.semanticNodeUserControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.semanticNodeUserControl1.ImageIndex = 0;
            this.semanticNodeUserControl1.Location = new System.Drawing.Point(0, 12);
            this.semanticNodeUserControl1.Name = "semanticNodeUserControl1";
            this.semanticNodeUserControl1.SelectedImageIndex = 0;
            this.semanticNodeUserControl1.Size = new System.Drawing.Size(467, 444);
            this.semanticNodeUserControl1.TabIndex = 0;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Dock = System.Windows.Forms.DockStyle.Top;
            this.label4.Location = new System.Drawing.Point(0, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(77, 12);
            this.label4.TabIndex = 1;
            this.label4.Text = "层次概念属性";
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.semanticWebVisualControl1);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(791, 462);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "语义网络";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // semanticWebVisualControl1
            // 
            this.semanticWebVisualControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.semanticWebVisualControl1.Location = new System.Drawing.Point(3, 3);
            this.semanticWebVisualControl1.Name = "semanticWebVisualControl1";
            this.semanticWebVisualControl1.Size = new System.Drawing.Size(785, 456);
            this.semanticWebVisualControl1.TabIndex = 0;
            // 
            // toolStripButtonNewNode
            // 
            this.toolStripButtonNewNode.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonNewNode.Image")));
            this.toolStripButtonNewNode.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonNewNode.Name = "toolStripButtonNewNode";
            this.toolStripButtonNewNode.Size = new System.Drawing.Size(76, 22);
            this.toolStripButtonNewNode.Text = "新建节点";
            this.toolStripButtonNewNode.ToolTipText = "新建节点";
            this.toolStripButtonNewNode.Click += new System.EventHandler(this.toolStripButtonNewNode_Click);
            // 
            // toolStripButtonNewEdge
            // 
            this.toolStripButtonNewEdge.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonNewEdge.Image")));
            this.toolStripButtonNewEdge.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonNewEdge.Name = "toolStripButtonNewEdge";
            this.toolStripButtonNewEdge.Size = new System.Drawing.Size(76, 22);
            this.toolStripButtonNewEdge.Text = "新建关系";
            this.toolStripButtonNewEdge.ToolTipText = "新建关系";
            this.toolStripButtonNewEdge.Click += new System.EventHandler(this.toolStripButtonNewEdge_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNewNode,
            this.toolStripButtonNewEdge,
            this.toolStripButtonSaveAsPattern,
            this.toolStripTextBoxSearch,
            this.toolStripButtonSearch,
            this.toolStripComboBoxOntologys});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(799, 25);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButtonSaveAsPattern
            // 
            this.toolStripButtonSaveAsPattern.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSaveAsPattern.Image")));
            this.toolStripButtonSaveAsPattern.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSaveAsPattern.Name = "toolStripButtonSaveAsPattern";
            this.toolStripButtonSaveAsPattern.Size = new System.Drawing.Size(76, 22);
            this.toolStripButtonSaveAsPattern.Text = "存为模式";
            this.toolStripButtonSaveAsPattern.Click += new System.EventHandler(this.toolStripButtonSaveAsPattern_Click);
            // 
            // toolStripTextBoxSearch
            // 
            this.toolStripTextBoxSearch.Name = "toolStripTextBoxSearch";
            this.toolStripTextBoxSearch.Size = new System.Drawing.Size(100, 25);
            // 
            // toolStripButtonSearch
            // 
            this.toolStripButtonSearch.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSearch.Image")));
            this.toolStripButtonSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSearch.Name = "toolStripButtonSearch";
            this.toolStripButtonSearch.Size = new System.Drawing.Size(52, 22);
            this.toolStripButtonSearch.Text = "搜索";
            this.toolStripButtonSearch.Click += new System.EventHandler(this.toolStripButtonSearch_Click);
            // 
            // toolStripComboBoxOntologys
            // 
            this.toolStripComboBoxOntologys.Items.AddRange(new object[] {
            "Pyramid",
            "ChineseTreebank"});
            this.toolStripComboBoxOntologys.Name = "toolStripComboBoxOntologys";
            this.toolStripComboBoxOntologys.Size = new System.Drawing.Size(121, 25);
            this.toolStripComboBoxOntologys.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBoxOntologys_SelectedIndexChanged);
            // 
            // SemanticNetworkForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(799, 513);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "SemanticNetworkForm";
            this.Load += new System.EventHandler(this.RetrieveForm_Load);
            this.contextMenuStripEdges.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.contextMenuStripNodes.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            this.splitContainer2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
