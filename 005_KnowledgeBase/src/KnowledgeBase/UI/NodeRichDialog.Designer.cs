using System;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;

namespace KnowledgeBase.UI
{
    public class NodeRichDialog : Form
    {
        private NodeRichControl nodeControl1;
        private Pyramid.Node Node;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.nodeControl1 = new KnowledgeBase.NodeRichControl();
            this.SuspendLayout();
            // 
            // nodeControl1
            // 
            this.nodeControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nodeControl1.Location = new System.Drawing.Point(0, 0);
            this.nodeControl1.Name = "nodeControl1";
            this.nodeControl1.ReadOnly = false;
            this.nodeControl1.Size = new System.Drawing.Size(565, 372);
            this.nodeControl1.TabIndex = 0;
            // 
            // NodeDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(565, 372);
            this.Controls.Add(this.nodeControl1);
            this.Name = "NodeDialog";
            this.Text = "NodeDialog";
            this.Load += new System.EventHandler(this.NodeDialog_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components = null;

        public NodeRichDialog(Pyramid.Node node)
        {
            InitializeComponent();

            Node = node;
        }

        private void NodeDialog_Load(object sender, EventArgs e)
        {
            nodeControl1.ShowNode(Node);
        }
    }
}
