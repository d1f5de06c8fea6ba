/*
 * A Windows Forms dialog that shows one edge. The right panel gives the edge itself to an editable
 * NodeControl, and the left panel shows its outgoing and incoming nodes as read-only text.
 * Double-clicking either text box opens a modal NodeDialog for that node, owned by this form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace KnowledgeBase.UI
{
    public class EdgeDialog : Form
    {
        private SplitContainer splitContainer1;
        private Pyramid.NodeControl nodeControl1;
        private Label label2;
        private Label label1;
        private TextBox textBoxOutgoing;
        private TextBox textBoxIncoming;
        private Pyramid.Edge Edge;

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.splitContainer1 = new SplitContainer();
            this.nodeControl1 = new Pyramid.NodeControl();
            this.textBoxIncoming = new TextBox();
            this.textBoxOutgoing = new TextBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.label2);
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            this.splitContainer1.Panel1.Controls.Add(this.textBoxOutgoing);
            this.splitContainer1.Panel1.Controls.Add(this.textBoxIncoming);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.nodeControl1);
            this.splitContainer1.Size = new Size(605, 326);
            this.splitContainer1.SplitterDistance = 201;
            this.splitContainer1.TabIndex = 0;
            // 
            // nodeControl1
            // 
            this.nodeControl1.Dock = DockStyle.Fill;
            this.nodeControl1.Location = new Point(0, 0);
            this.nodeControl1.Name = "nodeControl1";
            this.nodeControl1.Node = null;
            this.nodeControl1.ReadOnly = false;
            this.nodeControl1.Size = new Size(400, 326);
            this.nodeControl1.TabIndex = 0;
            // 
            // textBoxIncoming
            // 
            this.textBoxIncoming.Location = new Point(3, 150);
            this.textBoxIncoming.Multiline = true;
            this.textBoxIncoming.Name = "textBoxIncoming";
            this.textBoxIncoming.ReadOnly = true;
            this.textBoxIncoming.Size = new Size(195, 84);
            this.textBoxIncoming.TabIndex = 0;
            this.textBoxIncoming.DoubleClick += new EventHandler(this.textBoxIncoming_DoubleClick);
            // 
            // textBoxOutgoing
            // 
            this.textBoxOutgoing.Location = new Point(3, 33);
            this.textBoxOutgoing.Multiline = true;
            this.textBoxOutgoing.Name = "textBoxOutgoing";
            this.textBoxOutgoing.ReadOnly = true;
            this.textBoxOutgoing.Size = new Size(195, 84);
            this.textBoxOutgoing.TabIndex = 0;
            this.textBoxOutgoing.DoubleClick += new EventHandler(this.textBoxOutgoing_DoubleClick);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new Size(83, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "Outgoing Node";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 135);
            this.label2.Name = "label2";
            this.label2.Size = new Size(83, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "Incoming Node";
            // 
            // EdgeDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(605, 326);
            this.Controls.Add(this.splitContainer1);
            this.Name = "EdgeDialog";
            this.Text = "EdgeDialog";
            this.Load += new EventHandler(this.EdgeDialog_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The edge is only stored here, and the Load handler copies it into the controls that
        /// InitializeComponent has just built.
        /// </summary>
        public EdgeDialog(Pyramid.Edge edge)
        {
            InitializeComponent();

            Edge = edge;
        }

        private void EdgeDialog_Load(object sender, EventArgs e)
        {
            nodeControl1.Node = Edge;
            // The endpoint texts are set once, at load, from each node's ToString.
            textBoxOutgoing.Text = this.Edge.Outgoing.ToString();
            textBoxIncoming.Text = this.Edge.Incoming.ToString();
        }

        private void textBoxIncoming_DoubleClick(object sender, EventArgs e)
        {
            // ShowDialog(this) blocks this form until the node dialog closes.
            NodeDialog dialog = new NodeDialog(this.Edge.Incoming);
            dialog.ShowDialog(this);
        }

        private void textBoxOutgoing_DoubleClick(object sender, EventArgs e)
        {
            NodeDialog dialog = new NodeDialog(this.Edge.Outgoing);
            dialog.ShowDialog(this);
        }
    }
}
