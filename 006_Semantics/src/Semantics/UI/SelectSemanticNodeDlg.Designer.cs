using Pyramid.TELRARA;

namespace Semantics.UI
{
    partial class SelectSemanticNodeDlg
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.semanticTreeEditControl1 = new SemanticTreeEditControl();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.semanticNodeDetailControl1 = new SemanticNodeDetailControl();
            this.panel1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonCancel);
            this.panel1.Controls.Add(this.buttonOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 504);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(819, 29);
            this.panel1.TabIndex = 0;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(192, 6);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 15;
            this.buttonCancel.Text = "取消";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(91, 6);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 14;
            this.buttonOK.Text = "确认";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // semanticTreeEditControl1
            // 
            this.semanticTreeEditControl1.CheckBoxes = true;
            this.semanticTreeEditControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.semanticTreeEditControl1.Location = new System.Drawing.Point(0, 0);
            this.semanticTreeEditControl1.Name = "semanticTreeEditControl1";
            this.semanticTreeEditControl1.RootNode = null;
            this.semanticTreeEditControl1.Size = new System.Drawing.Size(384, 504);
            this.semanticTreeEditControl1.TabIndex = 1;
            this.semanticTreeEditControl1.DoubleClick += new System.EventHandler(this.semanticTreeEditControl1_DoubleClick);
            this.semanticTreeEditControl1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.semanticTreeEditControl1_AfterSelect);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.semanticTreeEditControl1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.semanticNodeDetailControl1);
            this.splitContainer1.Size = new System.Drawing.Size(819, 504);
            this.splitContainer1.SplitterDistance = 384;
            this.splitContainer1.TabIndex = 2;
            // 
            // semanticNodeDetailControl1
            // 
            this.semanticNodeDetailControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.semanticNodeDetailControl1.Location = new System.Drawing.Point(0, 0);
            this.semanticNodeDetailControl1.Name = "semanticNodeDetailControl1";
            this.semanticNodeDetailControl1.SemanticNode = null;
            this.semanticNodeDetailControl1.Size = new System.Drawing.Size(431, 504);
            this.semanticNodeDetailControl1.TabIndex = 0;
            // 
            // SelectSemanticNodeDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(819, 533);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel1);
            this.Name = "SelectSemanticNodeDlg";
            this.Text = "SelectSemanticNodeDlg";
            this.Load += new System.EventHandler(this.SelectSemanticNodeDlg_Load);
            this.panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private SemanticTreeEditControl semanticTreeEditControl1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private SemanticNodeDetailControl semanticNodeDetailControl1;
    }
}
