namespace KnowledgeBase.Pattern
{
    partial class SemanticPatternControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SemanticPatternControl));
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("Outgoing");
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("Relation");
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("Incoming");
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.listViewLanguageNodesSequence = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnPriority = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStripSemanticRoles = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.setCoreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setAsEntityRoleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.comboBoxRoleType = new System.Windows.Forms.ComboBox();
            this.buttonSetCenterNode = new System.Windows.Forms.Button();
            this.buttonApplynNodeRole = new System.Windows.Forms.Button();
            this.textBoxRoleNode = new System.Windows.Forms.TextBox();
            this.comboBoxAttribute = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.buttonDeleteEdge = new System.Windows.Forms.Button();
            this.buttonAddEdge = new System.Windows.Forms.Button();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.listViewSemanticStarAttributes = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.comboBoxSequence = new System.Windows.Forms.ComboBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.buttonSelectNode = new System.Windows.Forms.Button();
            this.buttonParseExample = new System.Windows.Forms.Button();
            this.buttonSaveExample = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxPatternType = new System.Windows.Forms.ComboBox();
            this.buttonCreateRule = new System.Windows.Forms.Button();
            this.textBoxRule = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.textBoxNodeConception = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.textBoxRuleId = new System.Windows.Forms.TextBox();
            this.textBoxConceptionNode = new System.Windows.Forms.TextBox();
            this.textBoxExample = new System.Windows.Forms.TextBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.buttonSelecteRoleNode = new System.Windows.Forms.Button();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.textBox4 = new System.Windows.Forms.TextBox();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.listViewOverPatterns = new System.Windows.Forms.ListView();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
            this.label10 = new System.Windows.Forms.Label();
            this.listViewUnderPatterns = new System.Windows.Forms.ListView();
            this.columnHeader15 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader17 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader18 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader19 = new System.Windows.Forms.ColumnHeader();
            this.label11 = new System.Windows.Forms.Label();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.instancesListControl1 = new KnowledgeBase.UI.InstancesListControl();
            this.contextMenuStripInstanceList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemRefineInstance = new System.Windows.Forms.ToolStripMenuItem();
            this.labelSemanticInstance = new System.Windows.Forms.Label();
            this.semanticNodeControl1 = new Telvenex.Mind.SemanticNodeControl();
            this.contextMenuStripSemanticInstance = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.resolveWordConceptionNodeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabPageHierarchy = new System.Windows.Forms.TabPage();
            this.graphLatticeTreeControl1 = new KnowledgeBase.UI.GraphLatticeTreeControl();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.nodeControl1 = new Pyramid.NodeControl();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.buttonSelectImplicitNode = new System.Windows.Forms.Button();
            this.radioButtonImplicit = new System.Windows.Forms.RadioButton();
            this.radioButtonExplicit = new System.Windows.Forms.RadioButton();
            this.radioButtonSubsuming = new System.Windows.Forms.RadioButton();
            this.textBoxImplicitNode = new System.Windows.Forms.TextBox();
            this.listViewStarEdge = new System.Windows.Forms.ListView();
            this.columnHeader20 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader21 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader22 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader23 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader24 = new System.Windows.Forms.ColumnHeader();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.textBox5 = new System.Windows.Forms.TextBox();
            this.comboBoxStarCenterRole = new System.Windows.Forms.ComboBox();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.listViewDetails = new System.Windows.Forms.ListView();
            this.columnHeader27 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader28 = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStripDeleteLower = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItemDeleteOverPattern = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripDeleteSuper = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItemDeleteDefeatedPK = new System.Windows.Forms.ToolStripMenuItem();
            this.relateRolesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox2.SuspendLayout();
            this.contextMenuStripSemanticRoles.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.contextMenuStripInstanceList.SuspendLayout();
            this.contextMenuStripSemanticInstance.SuspendLayout();
            this.tabPageHierarchy.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.tabPage6.SuspendLayout();
            this.contextMenuStripDeleteLower.SuspendLayout();
            this.contextMenuStripDeleteSuper.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.listViewLanguageNodesSequence);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox2.Location = new System.Drawing.Point(3, 120);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(540, 206);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Language Nodes";
            // 
            // listViewLanguageNodesSequence
            // 
            this.listViewLanguageNodesSequence.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6,
            this.columnPriority});
            this.listViewLanguageNodesSequence.ContextMenuStrip = this.contextMenuStripSemanticRoles;
            this.listViewLanguageNodesSequence.Dock = System.Windows.Forms.DockStyle.Left;
            this.listViewLanguageNodesSequence.FullRowSelect = true;
            this.listViewLanguageNodesSequence.GridLines = true;
            this.listViewLanguageNodesSequence.Location = new System.Drawing.Point(3, 17);
            this.listViewLanguageNodesSequence.Name = "listViewLanguageNodesSequence";
            this.listViewLanguageNodesSequence.Size = new System.Drawing.Size(442, 186);
            this.listViewLanguageNodesSequence.SmallImageList = this.imageList1;
            this.listViewLanguageNodesSequence.TabIndex = 6;
            this.listViewLanguageNodesSequence.UseCompatibleStateImageBehavior = false;
            this.listViewLanguageNodesSequence.View = System.Windows.Forms.View.Details;
            this.listViewLanguageNodesSequence.SelectedIndexChanged += new System.EventHandler(this.listViewLanguageNodesSequence_SelectedIndexChanged);
            this.listViewLanguageNodesSequence.DoubleClick += new System.EventHandler(this.listViewLanguageNodesSequence_DoubleClick);
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Index";
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Node";
            this.columnHeader4.Width = 120;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Role";
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "RoleConception";
            this.columnHeader6.Width = 80;
            // 
            // columnPriority
            // 
            this.columnPriority.Text = "优先级";
            // 
            // contextMenuStripSemanticRoles
            // 
            this.contextMenuStripSemanticRoles.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.setCoreToolStripMenuItem,
            this.setAsEntityRoleToolStripMenuItem,
            this.insertToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.relateRolesToolStripMenuItem});
            this.contextMenuStripSemanticRoles.Name = "contextMenuStripSemanticRoles";
            this.contextMenuStripSemanticRoles.Size = new System.Drawing.Size(180, 136);
            // 
            // setCoreToolStripMenuItem
            // 
            this.setCoreToolStripMenuItem.Name = "setCoreToolStripMenuItem";
            this.setCoreToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.setCoreToolStripMenuItem.Text = "SetAsCoreRole";
            this.setCoreToolStripMenuItem.Click += new System.EventHandler(this.setCoreToolStripMenuItem_Click);
            // 
            // setAsEntityRoleToolStripMenuItem
            // 
            this.setAsEntityRoleToolStripMenuItem.Name = "setAsEntityRoleToolStripMenuItem";
            this.setAsEntityRoleToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.setAsEntityRoleToolStripMenuItem.Text = "SetAsEntityRole";
            this.setAsEntityRoleToolStripMenuItem.Click += new System.EventHandler(this.setAsEntityRoleToolStripMenuItem_Click);
            // 
            // insertToolStripMenuItem
            // 
            this.insertToolStripMenuItem.Name = "insertToolStripMenuItem";
            this.insertToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.insertToolStripMenuItem.Text = "Insert";
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "eventlogSuccessAudit.ico");
            // 
            // comboBoxRoleType
            // 
            this.comboBoxRoleType.FormattingEnabled = true;
            this.comboBoxRoleType.Location = new System.Drawing.Point(39, 400);
            this.comboBoxRoleType.Name = "comboBoxRoleType";
            this.comboBoxRoleType.Size = new System.Drawing.Size(121, 20);
            this.comboBoxRoleType.TabIndex = 10;
            this.comboBoxRoleType.SelectedIndexChanged += new System.EventHandler(this.comboBoxRoleType_SelectedIndexChanged);
            // 
            // buttonSetCenterNode
            // 
            this.buttonSetCenterNode.Location = new System.Drawing.Point(425, 399);
            this.buttonSetCenterNode.Name = "buttonSetCenterNode";
            this.buttonSetCenterNode.Size = new System.Drawing.Size(115, 36);
            this.buttonSetCenterNode.TabIndex = 9;
            this.buttonSetCenterNode.Text = "  设为中心节点   (复制概念/属性)";
            this.buttonSetCenterNode.UseVisualStyleBackColor = true;
            this.buttonSetCenterNode.Click += new System.EventHandler(this.buttonSetCenterNode_Click);
            // 
            // buttonApplynNodeRole
            // 
            this.buttonApplynNodeRole.Location = new System.Drawing.Point(324, 398);
            this.buttonApplynNodeRole.Name = "buttonApplynNodeRole";
            this.buttonApplynNodeRole.Size = new System.Drawing.Size(74, 23);
            this.buttonApplynNodeRole.TabIndex = 9;
            this.buttonApplynNodeRole.Text = "更改";
            this.buttonApplynNodeRole.UseVisualStyleBackColor = true;
            this.buttonApplynNodeRole.Click += new System.EventHandler(this.buttonApplynNodeRole_Click);
            // 
            // textBoxRoleNode
            // 
            this.textBoxRoleNode.Location = new System.Drawing.Point(39, 343);
            this.textBoxRoleNode.Multiline = true;
            this.textBoxRoleNode.Name = "textBoxRoleNode";
            this.textBoxRoleNode.Size = new System.Drawing.Size(500, 50);
            this.textBoxRoleNode.TabIndex = 8;
            // 
            // comboBoxAttribute
            // 
            this.comboBoxAttribute.FormattingEnabled = true;
            this.comboBoxAttribute.Items.AddRange(new object[] {
            "[概念]",
            "[成员]",
            "[关系]",
            "[SF]",
            "[主体]",
            "[客体]"});
            this.comboBoxAttribute.Location = new System.Drawing.Point(197, 400);
            this.comboBoxAttribute.Name = "comboBoxAttribute";
            this.comboBoxAttribute.Size = new System.Drawing.Size(121, 20);
            this.comboBoxAttribute.TabIndex = 7;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(9, 340);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(29, 29);
            this.label4.TabIndex = 4;
            this.label4.Text = "Role Node";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(167, 402);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(29, 12);
            this.label13.TabIndex = 4;
            this.label13.Text = "Role";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(9, 399);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(29, 27);
            this.label5.TabIndex = 4;
            this.label5.Text = "Role Type";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.textBox1);
            this.groupBox1.Controls.Add(this.buttonDeleteEdge);
            this.groupBox1.Controls.Add(this.buttonAddEdge);
            this.groupBox1.Controls.Add(this.textBox2);
            this.groupBox1.Controls.Add(this.listViewSemanticStarAttributes);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(3, 64);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(540, 190);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Semantic Star Attributes";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(396, 20);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(115, 21);
            this.textBox1.TabIndex = 8;
            // 
            // buttonDeleteEdge
            // 
            this.buttonDeleteEdge.Location = new System.Drawing.Point(396, 116);
            this.buttonDeleteEdge.Name = "buttonDeleteEdge";
            this.buttonDeleteEdge.Size = new System.Drawing.Size(115, 23);
            this.buttonDeleteEdge.TabIndex = 9;
            this.buttonDeleteEdge.Text = "删除";
            this.buttonDeleteEdge.UseVisualStyleBackColor = true;
            this.buttonDeleteEdge.Click += new System.EventHandler(this.buttonDeleteEdge_Click);
            // 
            // buttonAddEdge
            // 
            this.buttonAddEdge.Location = new System.Drawing.Point(396, 87);
            this.buttonAddEdge.Name = "buttonAddEdge";
            this.buttonAddEdge.Size = new System.Drawing.Size(115, 23);
            this.buttonAddEdge.TabIndex = 9;
            this.buttonAddEdge.Text = "增加";
            this.buttonAddEdge.UseVisualStyleBackColor = true;
            this.buttonAddEdge.Click += new System.EventHandler(this.buttonAddEdge_Click);
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(396, 47);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(115, 21);
            this.textBox2.TabIndex = 8;
            // 
            // listViewSemanticStarAttributes
            // 
            this.listViewSemanticStarAttributes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader7,
            this.columnHeader8,
            this.columnHeader9});
            this.listViewSemanticStarAttributes.Dock = System.Windows.Forms.DockStyle.Left;
            this.listViewSemanticStarAttributes.FullRowSelect = true;
            this.listViewSemanticStarAttributes.GridLines = true;
            this.listViewSemanticStarAttributes.Location = new System.Drawing.Point(3, 17);
            this.listViewSemanticStarAttributes.Name = "listViewSemanticStarAttributes";
            this.listViewSemanticStarAttributes.Size = new System.Drawing.Size(360, 170);
            this.listViewSemanticStarAttributes.TabIndex = 6;
            this.listViewSemanticStarAttributes.UseCompatibleStateImageBehavior = false;
            this.listViewSemanticStarAttributes.View = System.Windows.Forms.View.Details;
            this.listViewSemanticStarAttributes.SelectedIndexChanged += new System.EventHandler(this.listViewSemanticStarAttributes_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Index";
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Node";
            this.columnHeader2.Width = 120;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Role";
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "RoleConception";
            this.columnHeader8.Width = 80;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "优先级";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(366, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "Node";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(366, 54);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "Role";
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(391, 188);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(115, 23);
            this.button2.TabIndex = 9;
            this.button2.Text = "更改";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // comboBoxSequence
            // 
            this.comboBoxSequence.Enabled = false;
            this.comboBoxSequence.FormattingEnabled = true;
            this.comboBoxSequence.Location = new System.Drawing.Point(28, 64);
            this.comboBoxSequence.Name = "comboBoxSequence";
            this.comboBoxSequence.Size = new System.Drawing.Size(121, 20);
            this.comboBoxSequence.TabIndex = 7;
            this.comboBoxSequence.SelectedIndexChanged += new System.EventHandler(this.comboBoxSequence_SelectedIndexChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.buttonSelectNode);
            this.groupBox3.Controls.Add(this.buttonParseExample);
            this.groupBox3.Controls.Add(this.buttonSaveExample);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.comboBoxPatternType);
            this.groupBox3.Controls.Add(this.buttonCreateRule);
            this.groupBox3.Controls.Add(this.textBoxRule);
            this.groupBox3.Controls.Add(this.label12);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.textBoxNodeConception);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.textBoxRuleId);
            this.groupBox3.Controls.Add(this.textBoxConceptionNode);
            this.groupBox3.Controls.Add(this.textBoxExample);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox3.Location = new System.Drawing.Point(3, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(540, 117);
            this.groupBox3.TabIndex = 11;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Semantic Pattern Info";
            // 
            // buttonSelectNode
            // 
            this.buttonSelectNode.Image = ((System.Drawing.Image)(resources.GetObject("buttonSelectNode.Image")));
            this.buttonSelectNode.Location = new System.Drawing.Point(514, 66);
            this.buttonSelectNode.Name = "buttonSelectNode";
            this.buttonSelectNode.Size = new System.Drawing.Size(22, 23);
            this.buttonSelectNode.TabIndex = 8;
            this.buttonSelectNode.UseVisualStyleBackColor = true;
            this.buttonSelectNode.Click += new System.EventHandler(this.buttonSelectNode_Click);
            // 
            // buttonParseExample
            // 
            this.buttonParseExample.Location = new System.Drawing.Point(472, 92);
            this.buttonParseExample.Name = "buttonParseExample";
            this.buttonParseExample.Size = new System.Drawing.Size(48, 23);
            this.buttonParseExample.TabIndex = 5;
            this.buttonParseExample.Text = "Parse";
            this.buttonParseExample.UseVisualStyleBackColor = true;
            this.buttonParseExample.Click += new System.EventHandler(this.buttonParseExample_Click);
            // 
            // buttonSaveExample
            // 
            this.buttonSaveExample.Location = new System.Drawing.Point(401, 92);
            this.buttonSaveExample.Name = "buttonSaveExample";
            this.buttonSaveExample.Size = new System.Drawing.Size(63, 23);
            this.buttonSaveExample.TabIndex = 5;
            this.buttonSaveExample.Text = "保存例句";
            this.buttonSaveExample.UseVisualStyleBackColor = true;
            this.buttonSaveExample.Click += new System.EventHandler(this.buttonSaveExample_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(11, 16);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(47, 12);
            this.label7.TabIndex = 4;
            this.label7.Text = "Pattern";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(11, 96);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "例句";
            // 
            // comboBoxPatternType
            // 
            this.comboBoxPatternType.FormattingEnabled = true;
            this.comboBoxPatternType.Location = new System.Drawing.Point(166, 40);
            this.comboBoxPatternType.Name = "comboBoxPatternType";
            this.comboBoxPatternType.Size = new System.Drawing.Size(121, 20);
            this.comboBoxPatternType.TabIndex = 7;
            this.comboBoxPatternType.SelectedIndexChanged += new System.EventHandler(this.comboBoxPatternType_SelectedIndexChanged);
            // 
            // buttonCreateRule
            // 
            this.buttonCreateRule.Enabled = false;
            this.buttonCreateRule.Location = new System.Drawing.Point(472, 11);
            this.buttonCreateRule.Name = "buttonCreateRule";
            this.buttonCreateRule.Size = new System.Drawing.Size(66, 23);
            this.buttonCreateRule.TabIndex = 1;
            this.buttonCreateRule.Text = "创建规则";
            this.buttonCreateRule.UseVisualStyleBackColor = true;
            // 
            // textBoxRule
            // 
            this.textBoxRule.Location = new System.Drawing.Point(69, 13);
            this.textBoxRule.Name = "textBoxRule";
            this.textBoxRule.ReadOnly = true;
            this.textBoxRule.Size = new System.Drawing.Size(395, 21);
            this.textBoxRule.TabIndex = 3;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(11, 71);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(41, 12);
            this.label12.TabIndex = 4;
            this.label12.Text = "P Node";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(303, 44);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(77, 12);
            this.label6.TabIndex = 4;
            this.label6.Text = "P Conception";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(119, 44);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(41, 12);
            this.label8.TabIndex = 4;
            this.label8.Text = "P Type";
            // 
            // textBoxNodeConception
            // 
            this.textBoxNodeConception.Location = new System.Drawing.Point(384, 39);
            this.textBoxNodeConception.Name = "textBoxNodeConception";
            this.textBoxNodeConception.Size = new System.Drawing.Size(127, 21);
            this.textBoxNodeConception.TabIndex = 3;
            this.textBoxNodeConception.TextChanged += new System.EventHandler(this.textBoxNodeConception_TextChanged);
            this.textBoxNodeConception.Leave += new System.EventHandler(this.textBoxNodeConception_Leave);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(11, 43);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(23, 12);
            this.label9.TabIndex = 4;
            this.label9.Text = "PId";
            // 
            // textBoxRuleId
            // 
            this.textBoxRuleId.Location = new System.Drawing.Point(69, 39);
            this.textBoxRuleId.Name = "textBoxRuleId";
            this.textBoxRuleId.ReadOnly = true;
            this.textBoxRuleId.Size = new System.Drawing.Size(51, 21);
            this.textBoxRuleId.TabIndex = 3;
            // 
            // textBoxConceptionNode
            // 
            this.textBoxConceptionNode.Location = new System.Drawing.Point(69, 66);
            this.textBoxConceptionNode.Name = "textBoxConceptionNode";
            this.textBoxConceptionNode.ReadOnly = true;
            this.textBoxConceptionNode.Size = new System.Drawing.Size(442, 21);
            this.textBoxConceptionNode.TabIndex = 3;
            // 
            // textBoxExample
            // 
            this.textBoxExample.Location = new System.Drawing.Point(69, 93);
            this.textBoxExample.Name = "textBoxExample";
            this.textBoxExample.ReadOnly = true;
            this.textBoxExample.Size = new System.Drawing.Size(326, 21);
            this.textBoxExample.TabIndex = 3;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPageHierarchy);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Controls.Add(this.tabPage6);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(554, 500);
            this.tabControl1.TabIndex = 10;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.buttonSelecteRoleNode);
            this.tabPage1.Controls.Add(this.buttonSetCenterNode);
            this.tabPage1.Controls.Add(this.comboBoxRoleType);
            this.tabPage1.Controls.Add(this.buttonApplynNodeRole);
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Controls.Add(this.comboBoxAttribute);
            this.tabPage1.Controls.Add(this.groupBox3);
            this.tabPage1.Controls.Add(this.label13);
            this.tabPage1.Controls.Add(this.label15);
            this.tabPage1.Controls.Add(this.label14);
            this.tabPage1.Controls.Add(this.textBoxRoleNode);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.label5);
            this.tabPage1.Controls.Add(this.textBox4);
            this.tabPage1.Controls.Add(this.textBox3);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(546, 474);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "PatternDetail";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // buttonSelecteRoleNode
            // 
            this.buttonSelecteRoleNode.Image = ((System.Drawing.Image)(resources.GetObject("buttonSelecteRoleNode.Image")));
            this.buttonSelecteRoleNode.Location = new System.Drawing.Point(11, 370);
            this.buttonSelecteRoleNode.Name = "buttonSelecteRoleNode";
            this.buttonSelecteRoleNode.Size = new System.Drawing.Size(22, 23);
            this.buttonSelecteRoleNode.TabIndex = 8;
            this.buttonSelecteRoleNode.UseVisualStyleBackColor = true;
            this.buttonSelecteRoleNode.Click += new System.EventHandler(this.buttonSelecteRoleNode_Click);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(14, 454);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(65, 12);
            this.label15.TabIndex = 4;
            this.label15.Text = "EntityRole";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(14, 432);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(53, 12);
            this.label14.TabIndex = 4;
            this.label14.Text = "CoreRole";
            // 
            // textBox4
            // 
            this.textBox4.Location = new System.Drawing.Point(72, 449);
            this.textBox4.Name = "textBox4";
            this.textBox4.ReadOnly = true;
            this.textBox4.Size = new System.Drawing.Size(442, 21);
            this.textBox4.TabIndex = 3;
            // 
            // textBox3
            // 
            this.textBox3.Location = new System.Drawing.Point(72, 427);
            this.textBox3.Name = "textBox3";
            this.textBox3.ReadOnly = true;
            this.textBox3.Size = new System.Drawing.Size(442, 21);
            this.textBox3.TabIndex = 3;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.splitContainer1);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(546, 474);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "PatternPK";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 3);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.listViewOverPatterns);
            this.splitContainer1.Panel1.Controls.Add(this.label10);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.listViewUnderPatterns);
            this.splitContainer1.Panel2.Controls.Add(this.label11);
            this.splitContainer1.Size = new System.Drawing.Size(540, 468);
            this.splitContainer1.SplitterDistance = 227;
            this.splitContainer1.TabIndex = 4;
            // 
            // listViewOverPatterns
            // 
            this.listViewOverPatterns.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader10,
            this.columnHeader11,
            this.columnHeader12,
            this.columnHeader13,
            this.columnHeader14});
            this.listViewOverPatterns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewOverPatterns.FullRowSelect = true;
            this.listViewOverPatterns.GridLines = true;
            this.listViewOverPatterns.Location = new System.Drawing.Point(0, 12);
            this.listViewOverPatterns.Name = "listViewOverPatterns";
            this.listViewOverPatterns.Size = new System.Drawing.Size(540, 215);
            this.listViewOverPatterns.TabIndex = 2;
            this.listViewOverPatterns.UseCompatibleStateImageBehavior = false;
            this.listViewOverPatterns.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text = "PatternId";
            this.columnHeader10.Width = 76;
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "Conception";
            this.columnHeader11.Width = 80;
            // 
            // columnHeader12
            // 
            this.columnHeader12.Text = "Pattern";
            this.columnHeader12.Width = 287;
            // 
            // columnHeader13
            // 
            this.columnHeader13.Text = "Type";
            this.columnHeader13.Width = 100;
            // 
            // columnHeader14
            // 
            this.columnHeader14.Text = "Example";
            this.columnHeader14.Width = 150;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Dock = System.Windows.Forms.DockStyle.Top;
            this.label10.Location = new System.Drawing.Point(0, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(359, 12);
            this.label10.TabIndex = 3;
            this.label10.Text = "Defeat Over(This pattern is superior to following patterns)";
            // 
            // listViewUnderPatterns
            // 
            this.listViewUnderPatterns.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader15,
            this.columnHeader16,
            this.columnHeader17,
            this.columnHeader18,
            this.columnHeader19});
            this.listViewUnderPatterns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewUnderPatterns.FullRowSelect = true;
            this.listViewUnderPatterns.GridLines = true;
            this.listViewUnderPatterns.Location = new System.Drawing.Point(0, 12);
            this.listViewUnderPatterns.Name = "listViewUnderPatterns";
            this.listViewUnderPatterns.Size = new System.Drawing.Size(540, 225);
            this.listViewUnderPatterns.TabIndex = 4;
            this.listViewUnderPatterns.UseCompatibleStateImageBehavior = false;
            this.listViewUnderPatterns.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader15
            // 
            this.columnHeader15.Text = "PatternId";
            this.columnHeader15.Width = 76;
            // 
            // columnHeader16
            // 
            this.columnHeader16.Text = "Conception";
            this.columnHeader16.Width = 80;
            // 
            // columnHeader17
            // 
            this.columnHeader17.Text = "Pattern";
            this.columnHeader17.Width = 287;
            // 
            // columnHeader18
            // 
            this.columnHeader18.Text = "Type";
            this.columnHeader18.Width = 100;
            // 
            // columnHeader19
            // 
            this.columnHeader19.Text = "Example";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Dock = System.Windows.Forms.DockStyle.Top;
            this.label11.Location = new System.Drawing.Point(0, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(335, 12);
            this.label11.TabIndex = 0;
            this.label11.Text = "Defeated By (this pattern is subordinate to followings)";
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.splitContainer3);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(546, 474);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Source/Example";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(3, 3);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.instancesListControl1);
            this.splitContainer3.Panel1.Controls.Add(this.labelSemanticInstance);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.semanticNodeControl1);
            this.splitContainer3.Size = new System.Drawing.Size(540, 468);
            this.splitContainer3.SplitterDistance = 227;
            this.splitContainer3.TabIndex = 3;
            // 
            // instancesListControl1
            // 
            this.instancesListControl1.ContextMenuStrip = this.contextMenuStripInstanceList;
            this.instancesListControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.instancesListControl1.FullRowSelect = true;
            this.instancesListControl1.GridLines = true;
            this.instancesListControl1.Location = new System.Drawing.Point(0, 12);
            this.instancesListControl1.Name = "instancesListControl1";
            this.instancesListControl1.Size = new System.Drawing.Size(540, 215);
            this.instancesListControl1.TabIndex = 3;
            this.instancesListControl1.UseCompatibleStateImageBehavior = false;
            this.instancesListControl1.View = System.Windows.Forms.View.Details;
            this.instancesListControl1.SelectedIndexChanged += new System.EventHandler(this.instancesListControl1_SelectedIndexChanged);
            this.instancesListControl1.DoubleClick += new System.EventHandler(this.instancesListControl1_DoubleClick);
            // 
            // contextMenuStripInstanceList
            // 
            this.contextMenuStripInstanceList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemRefineInstance});
            this.contextMenuStripInstanceList.Name = "contextMenuStripInstance";
            this.contextMenuStripInstanceList.Size = new System.Drawing.Size(180, 26);
            // 
            // toolStripMenuItemRefineInstance
            // 
            this.toolStripMenuItemRefineInstance.Name = "toolStripMenuItemRefineInstance";
            this.toolStripMenuItemRefineInstance.Size = new System.Drawing.Size(179, 22);
            this.toolStripMenuItemRefineInstance.Text = "Refine Instance";
            this.toolStripMenuItemRefineInstance.Click += new System.EventHandler(this.toolStripMenuItemRefineInstance_Click);
            // 
            // labelSemanticInstance
            // 
            this.labelSemanticInstance.AutoSize = true;
            this.labelSemanticInstance.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSemanticInstance.Location = new System.Drawing.Point(0, 0);
            this.labelSemanticInstance.Name = "labelSemanticInstance";
            this.labelSemanticInstance.Size = new System.Drawing.Size(47, 12);
            this.labelSemanticInstance.TabIndex = 2;
            this.labelSemanticInstance.Text = "label12";
            // 
            // semanticNodeControl1
            // 
            this.semanticNodeControl1.ContextMenuStrip = this.contextMenuStripSemanticInstance;
            this.semanticNodeControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.semanticNodeControl1.Location = new System.Drawing.Point(0, 0);
            this.semanticNodeControl1.Name = "semanticNodeControl1";
            this.semanticNodeControl1.ReadOnly = true;
            this.semanticNodeControl1.RootNode = null;
            this.semanticNodeControl1.Size = new System.Drawing.Size(540, 237);
            this.semanticNodeControl1.TabIndex = 1;
            // 
            // contextMenuStripSemanticInstance
            // 
            this.contextMenuStripSemanticInstance.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resolveWordConceptionNodeToolStripMenuItem});
            this.contextMenuStripSemanticInstance.Name = "contextMenuStripSemanticInstance";
            this.contextMenuStripSemanticInstance.Size = new System.Drawing.Size(250, 26);
            // 
            // resolveWordConceptionNodeToolStripMenuItem
            // 
            this.resolveWordConceptionNodeToolStripMenuItem.Name = "resolveWordConceptionNodeToolStripMenuItem";
            this.resolveWordConceptionNodeToolStripMenuItem.Size = new System.Drawing.Size(249, 22);
            this.resolveWordConceptionNodeToolStripMenuItem.Text = "ResolveWordConceptionNode";
            this.resolveWordConceptionNodeToolStripMenuItem.Click += new System.EventHandler(this.resolveWordConceptionNodeToolStripMenuItem_Click);
            // 
            // tabPageHierarchy
            // 
            this.tabPageHierarchy.Controls.Add(this.graphLatticeTreeControl1);
            this.tabPageHierarchy.Location = new System.Drawing.Point(4, 22);
            this.tabPageHierarchy.Name = "tabPageHierarchy";
            this.tabPageHierarchy.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageHierarchy.Size = new System.Drawing.Size(546, 474);
            this.tabPageHierarchy.TabIndex = 3;
            this.tabPageHierarchy.Text = "Hierarchy";
            this.tabPageHierarchy.UseVisualStyleBackColor = true;
            // 
            // graphLatticeTreeControl1
            // 
            this.graphLatticeTreeControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graphLatticeTreeControl1.Location = new System.Drawing.Point(3, 3);
            this.graphLatticeTreeControl1.Name = "graphLatticeTreeControl1";
            this.graphLatticeTreeControl1.Size = new System.Drawing.Size(540, 468);
            this.graphLatticeTreeControl1.TabIndex = 0;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.nodeControl1);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(546, 474);
            this.tabPage4.TabIndex = 4;
            this.tabPage4.Text = "Node";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // nodeControl1
            // 
            this.nodeControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nodeControl1.Location = new System.Drawing.Point(3, 3);
            this.nodeControl1.Name = "nodeControl1";
            this.nodeControl1.Node = null;
            this.nodeControl1.ReadOnly = false;
            this.nodeControl1.Size = new System.Drawing.Size(540, 468);
            this.nodeControl1.TabIndex = 0;
            this.nodeControl1.Load += new System.EventHandler(this.nodeControl1_Load);
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.groupBox1);
            this.tabPage5.Controls.Add(this.groupBox4);
            this.tabPage5.Controls.Add(this.groupBox6);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(546, 474);
            this.tabPage5.TabIndex = 5;
            this.tabPage5.Text = "Graph";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.groupBox5);
            this.groupBox4.Controls.Add(this.listViewStarEdge);
            this.groupBox4.Controls.Add(this.button2);
            this.groupBox4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBox4.Location = new System.Drawing.Point(3, 254);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(540, 217);
            this.groupBox4.TabIndex = 11;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "groupBox4";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.buttonSelectImplicitNode);
            this.groupBox5.Controls.Add(this.radioButtonImplicit);
            this.groupBox5.Controls.Add(this.radioButtonExplicit);
            this.groupBox5.Controls.Add(this.radioButtonSubsuming);
            this.groupBox5.Controls.Add(this.comboBoxSequence);
            this.groupBox5.Controls.Add(this.textBoxImplicitNode);
            this.groupBox5.Location = new System.Drawing.Point(368, 6);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(166, 176);
            this.groupBox5.TabIndex = 10;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "groupBox5";
            // 
            // buttonSelectImplicitNode
            // 
            this.buttonSelectImplicitNode.Enabled = false;
            this.buttonSelectImplicitNode.Image = ((System.Drawing.Image)(resources.GetObject("buttonSelectImplicitNode.Image")));
            this.buttonSelectImplicitNode.Location = new System.Drawing.Point(127, 90);
            this.buttonSelectImplicitNode.Name = "buttonSelectImplicitNode";
            this.buttonSelectImplicitNode.Size = new System.Drawing.Size(22, 23);
            this.buttonSelectImplicitNode.TabIndex = 11;
            this.buttonSelectImplicitNode.UseVisualStyleBackColor = true;
            // 
            // radioButtonImplicit
            // 
            this.radioButtonImplicit.AutoSize = true;
            this.radioButtonImplicit.Location = new System.Drawing.Point(23, 90);
            this.radioButtonImplicit.Name = "radioButtonImplicit";
            this.radioButtonImplicit.Size = new System.Drawing.Size(71, 16);
            this.radioButtonImplicit.TabIndex = 10;
            this.radioButtonImplicit.TabStop = true;
            this.radioButtonImplicit.Text = "Implicit";
            this.radioButtonImplicit.UseVisualStyleBackColor = true;
            this.radioButtonImplicit.CheckedChanged += new System.EventHandler(this.radioButtonImplicit_CheckedChanged);
            // 
            // radioButtonExplicit
            // 
            this.radioButtonExplicit.AutoSize = true;
            this.radioButtonExplicit.Location = new System.Drawing.Point(23, 42);
            this.radioButtonExplicit.Name = "radioButtonExplicit";
            this.radioButtonExplicit.Size = new System.Drawing.Size(71, 16);
            this.radioButtonExplicit.TabIndex = 9;
            this.radioButtonExplicit.TabStop = true;
            this.radioButtonExplicit.Text = "Explicit";
            this.radioButtonExplicit.UseVisualStyleBackColor = true;
            this.radioButtonExplicit.CheckedChanged += new System.EventHandler(this.radioButtonExplicit_CheckedChanged);
            // 
            // radioButtonSubsuming
            // 
            this.radioButtonSubsuming.AutoSize = true;
            this.radioButtonSubsuming.Location = new System.Drawing.Point(23, 20);
            this.radioButtonSubsuming.Name = "radioButtonSubsuming";
            this.radioButtonSubsuming.Size = new System.Drawing.Size(77, 16);
            this.radioButtonSubsuming.TabIndex = 8;
            this.radioButtonSubsuming.TabStop = true;
            this.radioButtonSubsuming.Text = "Subsuming";
            this.radioButtonSubsuming.UseVisualStyleBackColor = true;
            this.radioButtonSubsuming.CheckedChanged += new System.EventHandler(this.radioButtonSubsuming_CheckedChanged);
            // 
            // textBoxImplicitNode
            // 
            this.textBoxImplicitNode.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.textBoxImplicitNode.Location = new System.Drawing.Point(3, 112);
            this.textBoxImplicitNode.Multiline = true;
            this.textBoxImplicitNode.Name = "textBoxImplicitNode";
            this.textBoxImplicitNode.ReadOnly = true;
            this.textBoxImplicitNode.Size = new System.Drawing.Size(160, 61);
            this.textBoxImplicitNode.TabIndex = 12;
            // 
            // listViewStarEdge
            // 
            this.listViewStarEdge.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader20,
            this.columnHeader21,
            this.columnHeader22,
            this.columnHeader23,
            this.columnHeader24});
            this.listViewStarEdge.Dock = System.Windows.Forms.DockStyle.Left;
            this.listViewStarEdge.FullRowSelect = true;
            this.listViewStarEdge.GridLines = true;
            this.listViewStarEdge.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3});
            this.listViewStarEdge.Location = new System.Drawing.Point(3, 17);
            this.listViewStarEdge.Name = "listViewStarEdge";
            this.listViewStarEdge.Size = new System.Drawing.Size(360, 197);
            this.listViewStarEdge.TabIndex = 7;
            this.listViewStarEdge.UseCompatibleStateImageBehavior = false;
            this.listViewStarEdge.View = System.Windows.Forms.View.Details;
            this.listViewStarEdge.SelectedIndexChanged += new System.EventHandler(this.listViewStarEdge_SelectedIndexChanged);
            // 
            // columnHeader20
            // 
            this.columnHeader20.Text = "Index";
            this.columnHeader20.Width = 73;
            // 
            // columnHeader21
            // 
            this.columnHeader21.Text = "Node";
            this.columnHeader21.Width = 120;
            // 
            // columnHeader22
            // 
            this.columnHeader22.Text = "Role";
            // 
            // columnHeader23
            // 
            this.columnHeader23.Text = "RoleConception";
            this.columnHeader23.Width = 80;
            // 
            // columnHeader24
            // 
            this.columnHeader24.Text = "优先级";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.textBox5);
            this.groupBox6.Controls.Add(this.comboBoxStarCenterRole);
            this.groupBox6.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox6.Location = new System.Drawing.Point(3, 3);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(540, 61);
            this.groupBox6.TabIndex = 10;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "SemanticStar Center";
            // 
            // textBox5
            // 
            this.textBox5.Location = new System.Drawing.Point(161, 19);
            this.textBox5.Multiline = true;
            this.textBox5.Name = "textBox5";
            this.textBox5.Size = new System.Drawing.Size(370, 36);
            this.textBox5.TabIndex = 1;
            // 
            // comboBoxStarCenterRole
            // 
            this.comboBoxStarCenterRole.FormattingEnabled = true;
            this.comboBoxStarCenterRole.Location = new System.Drawing.Point(3, 20);
            this.comboBoxStarCenterRole.Name = "comboBoxStarCenterRole";
            this.comboBoxStarCenterRole.Size = new System.Drawing.Size(149, 20);
            this.comboBoxStarCenterRole.TabIndex = 0;
            this.comboBoxStarCenterRole.SelectedIndexChanged += new System.EventHandler(this.comboBoxStarCenterRole_SelectedIndexChanged);
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.listViewDetails);
            this.tabPage6.Location = new System.Drawing.Point(4, 22);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage6.Size = new System.Drawing.Size(546, 474);
            this.tabPage6.TabIndex = 6;
            this.tabPage6.Text = "Summary";
            this.tabPage6.UseVisualStyleBackColor = true;
            // 
            // listViewDetails
            // 
            this.listViewDetails.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader27,
            this.columnHeader28});
            this.listViewDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewDetails.FullRowSelect = true;
            this.listViewDetails.GridLines = true;
            this.listViewDetails.Location = new System.Drawing.Point(3, 3);
            this.listViewDetails.Name = "listViewDetails";
            this.listViewDetails.Size = new System.Drawing.Size(540, 468);
            this.listViewDetails.TabIndex = 11;
            this.listViewDetails.UseCompatibleStateImageBehavior = false;
            this.listViewDetails.View = System.Windows.Forms.View.Details;
            this.listViewDetails.SelectedIndexChanged += new System.EventHandler(this.listViewDetails_SelectedIndexChanged);
            // 
            // columnHeader27
            // 
            this.columnHeader27.Text = "Member";
            this.columnHeader27.Width = 80;
            // 
            // columnHeader28
            // 
            this.columnHeader28.Text = "Value";
            this.columnHeader28.Width = 500;
            // 
            // contextMenuStripDeleteLower
            // 
            this.contextMenuStripDeleteLower.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemDeleteOverPattern});
            this.contextMenuStripDeleteLower.Name = "contextMenuStripDeleteLower";
            this.contextMenuStripDeleteLower.Size = new System.Drawing.Size(167, 26);
            // 
            // ToolStripMenuItemDeleteOverPattern
            // 
            this.ToolStripMenuItemDeleteOverPattern.Name = "ToolStripMenuItemDeleteOverPattern";
            this.ToolStripMenuItemDeleteOverPattern.Size = new System.Drawing.Size(166, 22);
            this.ToolStripMenuItemDeleteOverPattern.Text = "删除被干掉的PK";
            this.ToolStripMenuItemDeleteOverPattern.Click += new System.EventHandler(this.ToolStripMenuItemDeleteOverPattern_Click);
            // 
            // contextMenuStripDeleteSuper
            // 
            this.contextMenuStripDeleteSuper.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemDeleteDefeatedPK});
            this.contextMenuStripDeleteSuper.Name = "contextMenuStripDeleteSuper";
            this.contextMenuStripDeleteSuper.Size = new System.Drawing.Size(167, 26);
            // 
            // ToolStripMenuItemDeleteDefeatedPK
            // 
            this.ToolStripMenuItemDeleteDefeatedPK.Name = "ToolStripMenuItemDeleteDefeatedPK";
            this.ToolStripMenuItemDeleteDefeatedPK.Size = new System.Drawing.Size(166, 22);
            this.ToolStripMenuItemDeleteDefeatedPK.Text = "删除更优先的PK";
            this.ToolStripMenuItemDeleteDefeatedPK.Click += new System.EventHandler(this.ToolStripMenuItemDeleteDefeatedPK_Click);
            // 
            // relateRolesToolStripMenuItem
            // 
            this.relateRolesToolStripMenuItem.Name = "relateRolesToolStripMenuItem";
            this.relateRolesToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.relateRolesToolStripMenuItem.Text = "RelateRoles";
            this.relateRolesToolStripMenuItem.Click += new System.EventHandler(this.relateRolesToolStripMenuItem_Click);
            // 
            // SemanticPatternControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "SemanticPatternControl";
            this.Size = new System.Drawing.Size(554, 500);
            this.Load += new System.EventHandler(this.SemanticPatternControl_Load);
            this.groupBox2.ResumeLayout(false);
            this.contextMenuStripSemanticRoles.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel1.PerformLayout();
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            this.contextMenuStripInstanceList.ResumeLayout(false);
            this.contextMenuStripSemanticInstance.ResumeLayout(false);
            this.tabPageHierarchy.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.tabPage6.ResumeLayout(false);
            this.contextMenuStripDeleteLower.ResumeLayout(false);
            this.contextMenuStripDeleteSuper.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button buttonSetCenterNode;
        private System.Windows.Forms.Button buttonApplynNodeRole;
        private System.Windows.Forms.TextBox textBoxRoleNode;
        private System.Windows.Forms.ComboBox comboBoxAttribute;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.ComboBox comboBoxSequence;
        private System.Windows.Forms.ListView listViewSemanticStarAttributes;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button buttonCreateRule;
        private System.Windows.Forms.TextBox textBoxRule;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox textBoxNodeConception;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox textBoxRuleId;
        private System.Windows.Forms.TextBox textBoxExample;
        private System.Windows.Forms.Button buttonParseExample;
        private System.Windows.Forms.Button buttonSaveExample;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ListView listViewOverPatterns;
        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.ColumnHeader columnHeader11;
        private System.Windows.Forms.ColumnHeader columnHeader12;
        private System.Windows.Forms.ColumnHeader columnHeader13;
        private System.Windows.Forms.ColumnHeader columnHeader14;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ListView listViewUnderPatterns;
        private System.Windows.Forms.ColumnHeader columnHeader15;
        private System.Windows.Forms.ColumnHeader columnHeader16;
        private System.Windows.Forms.ColumnHeader columnHeader17;
        private System.Windows.Forms.ColumnHeader columnHeader18;
        private System.Windows.Forms.ColumnHeader columnHeader19;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private Telvenex.Mind.SemanticNodeControl semanticNodeControl1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripDeleteLower;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemDeleteOverPattern;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripDeleteSuper;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemDeleteDefeatedPK;
        private System.Windows.Forms.ComboBox comboBoxPatternType;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label labelSemanticInstance;
        private System.Windows.Forms.TabPage tabPageHierarchy;
        private KnowledgeBase.UI.GraphLatticeTreeControl graphLatticeTreeControl1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripSemanticInstance;
        private System.Windows.Forms.ToolStripMenuItem resolveWordConceptionNodeToolStripMenuItem;
        private System.Windows.Forms.TabPage tabPage4;
        private Pyramid.NodeControl nodeControl1;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Button buttonSelectNode;
        private System.Windows.Forms.TextBox textBoxConceptionNode;
        private System.Windows.Forms.ComboBox comboBoxRoleType;
        private System.Windows.Forms.Label label13;
        private KnowledgeBase.UI.InstancesListControl instancesListControl1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripInstanceList;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRefineInstance;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.ListView listViewStarEdge;
        private System.Windows.Forms.ColumnHeader columnHeader20;
        private System.Windows.Forms.ColumnHeader columnHeader21;
        private System.Windows.Forms.ColumnHeader columnHeader22;
        private System.Windows.Forms.ColumnHeader columnHeader23;
        private System.Windows.Forms.ColumnHeader columnHeader24;
        private System.Windows.Forms.Button buttonDeleteEdge;
        private System.Windows.Forms.Button buttonAddEdge;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.RadioButton radioButtonImplicit;
        private System.Windows.Forms.RadioButton radioButtonExplicit;
        private System.Windows.Forms.RadioButton radioButtonSubsuming;
        private System.Windows.Forms.Button buttonSelectImplicitNode;
        private System.Windows.Forms.TextBox textBoxImplicitNode;
        private System.Windows.Forms.Button buttonSelecteRoleNode;
        private System.Windows.Forms.ListView listViewLanguageNodesSequence;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnPriority;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripSemanticRoles;
        private System.Windows.Forms.ToolStripMenuItem setCoreToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setAsEntityRoleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox textBox4;
        private System.Windows.Forms.TextBox textBox3;
        private System.Windows.Forms.TabPage tabPage6;
        private System.Windows.Forms.ListView listViewDetails;
        private System.Windows.Forms.ColumnHeader columnHeader27;
        private System.Windows.Forms.ColumnHeader columnHeader28;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.ComboBox comboBoxStarCenterRole;
        private System.Windows.Forms.TextBox textBox5;
        private System.Windows.Forms.ToolStripMenuItem relateRolesToolStripMenuItem;
    }
}
