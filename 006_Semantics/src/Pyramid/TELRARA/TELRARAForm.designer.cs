namespace Pyramid.TELRARA
{
	partial class TELRARAForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TELRARAForm));
            this.contextMenuStripSemanticPosition = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItemNodeProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemInsertNode = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemDeleteNode = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemMoveUp = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemMoveDown = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemVerify = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemWord = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.semanticNodeUserControl1 = new Pyramid.TELRARA.ConceptionUserControl();
            this.semanticTreeEditControl1 = new Pyramid.TELRARA.SemanticTreeEditControl();
            this.contextMenuStripSemanticPosition.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStripSemanticPosition
            // 
            this.contextMenuStripSemanticPosition.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemNodeProperties,
            this.ToolStripMenuItemInsertNode,
            this.ToolStripMenuItemDeleteNode,
            this.toolStripMenuItemEdit,
            this.ToolStripMenuItemVerify,
            this.ToolStripMenuItemWord});
            this.contextMenuStripSemanticPosition.Name = "contextMenuStrip1";
            this.contextMenuStripSemanticPosition.Size = new System.Drawing.Size(153, 136);
            // 
            // ToolStripMenuItemNodeProperties
            // 
            this.ToolStripMenuItemNodeProperties.Name = "ToolStripMenuItemNodeProperties";
            this.ToolStripMenuItemNodeProperties.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItemNodeProperties.Text = "句法节点属性";
            // 
            // ToolStripMenuItemInsertNode
            // 
            this.ToolStripMenuItemInsertNode.Name = "ToolStripMenuItemInsertNode";
            this.ToolStripMenuItemInsertNode.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItemInsertNode.Text = "插入节点";
            // 
            // ToolStripMenuItemDeleteNode
            // 
            this.ToolStripMenuItemDeleteNode.Name = "ToolStripMenuItemDeleteNode";
            this.ToolStripMenuItemDeleteNode.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItemDeleteNode.Text = "删除";
            // 
            // toolStripMenuItemEdit
            // 
            this.toolStripMenuItemEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemMoveUp,
            this.ToolStripMenuItemMoveDown});
            this.toolStripMenuItemEdit.Name = "toolStripMenuItemEdit";
            this.toolStripMenuItemEdit.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemEdit.Text = "编辑";
            // 
            // ToolStripMenuItemMoveUp
            // 
            this.ToolStripMenuItemMoveUp.Name = "ToolStripMenuItemMoveUp";
            this.ToolStripMenuItemMoveUp.Size = new System.Drawing.Size(100, 22);
            this.ToolStripMenuItemMoveUp.Text = "上移";
            // 
            // ToolStripMenuItemMoveDown
            // 
            this.ToolStripMenuItemMoveDown.Name = "ToolStripMenuItemMoveDown";
            this.ToolStripMenuItemMoveDown.Size = new System.Drawing.Size(100, 22);
            this.ToolStripMenuItemMoveDown.Text = "下移";
            // 
            // ToolStripMenuItemVerify
            // 
            this.ToolStripMenuItemVerify.Name = "ToolStripMenuItemVerify";
            this.ToolStripMenuItemVerify.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItemVerify.Text = "验证";
            // 
            // ToolStripMenuItemWord
            // 
            this.ToolStripMenuItemWord.Name = "ToolStripMenuItemWord";
            this.ToolStripMenuItemWord.Size = new System.Drawing.Size(152, 22);
            this.ToolStripMenuItemWord.Text = "词语";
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
            this.imageList1.Images.SetKeyName(5, "eventlogSuccessAudit.ico");
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(12, 482);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "确定";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(122, 482);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "取消";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // semanticNodeUserControl1
            // 
            this.semanticNodeUserControl1.ImageIndex = 0;
            this.semanticNodeUserControl1.Location = new System.Drawing.Point(12, 511);
            this.semanticNodeUserControl1.Name = "semanticNodeUserControl1";
            this.semanticNodeUserControl1.SelectedImageIndex = 0;
            this.semanticNodeUserControl1.Size = new System.Drawing.Size(185, 177);
            this.semanticNodeUserControl1.TabIndex = 0;
            // 
            // semanticTreeEditControl1
            // 
            this.semanticTreeEditControl1.CheckBoxes = true;
            this.semanticTreeEditControl1.Dock = System.Windows.Forms.DockStyle.Right;
            this.semanticTreeEditControl1.Location = new System.Drawing.Point(692, 0);
            this.semanticTreeEditControl1.Name = "semanticTreeEditControl1";
            this.semanticTreeEditControl1.RootNode = null;
            this.semanticTreeEditControl1.Size = new System.Drawing.Size(300, 688);
            this.semanticTreeEditControl1.TabIndex = 3;
            this.semanticTreeEditControl1.NodeComposistedEvent += new Pyramid.TELRARA.SemanticTreeEditControl.NodeComposistedEventHandler(this.semanticTreeEditControl1_NodeComposistedEvent);
            // 
            // TELRARAForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1009, 673);
            this.Controls.Add(this.semanticTreeEditControl1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.semanticNodeUserControl1);
            this.Name = "TELRARAForm";
            this.Text = "TELRARAForm";
            this.Load += new System.EventHandler(this.TELRARAForm_Load);
            this.SizeChanged += new System.EventHandler(this.TELRARAForm_SizeChanged);
            this.contextMenuStripSemanticPosition.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion

		private ConceptionUserControl semanticNodeUserControl1;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripSemanticPosition;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemNodeProperties;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemInsertNode;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemDeleteNode;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemEdit;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemMoveUp;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemMoveDown;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemVerify;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemWord;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private SemanticTreeEditControl semanticTreeEditControl1;
	}
}
