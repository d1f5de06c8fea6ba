namespace Semantics.UI
{
    partial class GraphControl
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.listViewNodes = new System.Windows.Forms.ListView();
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
            this.label2 = new System.Windows.Forms.Label();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.contextMenuStripNodes.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.contextMenuStripEdges.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.listViewNodes);
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer3);
            this.splitContainer1.Panel2.Controls.Add(this.label2);
            this.splitContainer1.Size = new System.Drawing.Size(510, 381);
            this.splitContainer1.SplitterDistance = 243;
            this.splitContainer1.TabIndex = 2;
            // 
            // listViewNodes
            // 
            this.listViewNodes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5,
            this.columnHeader4,
            this.columnHeader6,
            this.columnHeader7,
            this.columnHeader8});
            this.listViewNodes.ContextMenuStrip = this.contextMenuStripNodes;
            this.listViewNodes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewNodes.FullRowSelect = true;
            this.listViewNodes.GridLines = true;
            this.listViewNodes.Location = new System.Drawing.Point(0, 12);
            this.listViewNodes.Name = "listViewNodes";
            this.listViewNodes.Size = new System.Drawing.Size(243, 369);
            this.listViewNodes.TabIndex = 0;
            this.listViewNodes.UseCompatibleStateImageBehavior = false;
            this.listViewNodes.View = System.Windows.Forms.View.Details;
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
            this.contextMenuStripNodes.Size = new System.Drawing.Size(119, 92);
            // 
            // ToolStripMenuItemOpenNode
            // 
            this.ToolStripMenuItemOpenNode.Name = "ToolStripMenuItemOpenNode";
            this.ToolStripMenuItemOpenNode.Size = new System.Drawing.Size(118, 22);
            this.ToolStripMenuItemOpenNode.Text = "打开节点";
            // 
            // toolStripMenuItemAddNode
            // 
            this.toolStripMenuItemAddNode.Name = "toolStripMenuItemAddNode";
            this.toolStripMenuItemAddNode.Size = new System.Drawing.Size(118, 22);
            this.toolStripMenuItemAddNode.Text = "添加节点";
            this.toolStripMenuItemAddNode.Click += new System.EventHandler(this.toolStripMenuItemAddNode_Click);
            // 
            // ToolStripMenuItemDeleteNode
            // 
            this.ToolStripMenuItemDeleteNode.Name = "ToolStripMenuItemDeleteNode";
            this.ToolStripMenuItemDeleteNode.Size = new System.Drawing.Size(118, 22);
            this.ToolStripMenuItemDeleteNode.Text = "删除节点";
            this.ToolStripMenuItemDeleteNode.Click += new System.EventHandler(this.ToolStripMenuItemDeleteNode_Click);
            // 
            // ToolStripMenuItemAcceptNode
            // 
            this.ToolStripMenuItemAcceptNode.Name = "ToolStripMenuItemAcceptNode";
            this.ToolStripMenuItemAcceptNode.Size = new System.Drawing.Size(118, 22);
            this.ToolStripMenuItemAcceptNode.Text = "接受节点";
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
            this.splitContainer3.Panel1.Controls.Add(this.listViewEdges);
            this.splitContainer3.Size = new System.Drawing.Size(263, 369);
            this.splitContainer3.SplitterDistance = 260;
            this.splitContainer3.TabIndex = 2;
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
            this.listViewEdges.Size = new System.Drawing.Size(263, 260);
            this.listViewEdges.TabIndex = 0;
            this.listViewEdges.UseCompatibleStateImageBehavior = false;
            this.listViewEdges.View = System.Windows.Forms.View.Details;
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
            this.contextMenuStripEdges.Size = new System.Drawing.Size(107, 92);
            // 
            // toolStripMenuItemOpenEdge
            // 
            this.toolStripMenuItemOpenEdge.Name = "toolStripMenuItemOpenEdge";
            this.toolStripMenuItemOpenEdge.Size = new System.Drawing.Size(106, 22);
            this.toolStripMenuItemOpenEdge.Text = "打开边";
            // 
            // toolStripMenuItemAddEdge
            // 
            this.toolStripMenuItemAddEdge.Name = "toolStripMenuItemAddEdge";
            this.toolStripMenuItemAddEdge.Size = new System.Drawing.Size(106, 22);
            this.toolStripMenuItemAddEdge.Text = "添加边";
            // 
            // toolStripMenuItemDeleteEdge
            // 
            this.toolStripMenuItemDeleteEdge.Name = "toolStripMenuItemDeleteEdge";
            this.toolStripMenuItemDeleteEdge.Size = new System.Drawing.Size(106, 22);
            this.toolStripMenuItemDeleteEdge.Text = "删除边";
            this.toolStripMenuItemDeleteEdge.Click += new System.EventHandler(this.toolStripMenuItemDeleteEdge_Click);
            // 
            // ToolStripMenuItemAcceptEdge
            // 
            this.ToolStripMenuItemAcceptEdge.Name = "ToolStripMenuItemAcceptEdge";
            this.ToolStripMenuItemAcceptEdge.Size = new System.Drawing.Size(106, 22);
            this.ToolStripMenuItemAcceptEdge.Text = "接受边";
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
            // GraphControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "GraphControl";
            this.Size = new System.Drawing.Size(510, 381);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.contextMenuStripNodes.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            this.contextMenuStripEdges.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ListView listViewNodes;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.ListView listViewEdges;
        private System.Windows.Forms.ColumnHeader columnConnectionId;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnIsEdgeAccepted;
        private System.Windows.Forms.ColumnHeader columnEdgeSourceId;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripNodes;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemOpenNode;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddNode;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemDeleteNode;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemAcceptNode;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripEdges;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOpenEdge;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddEdge;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDeleteEdge;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemAcceptEdge;
    }
}
