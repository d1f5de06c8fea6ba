namespace Pyramid
{
    partial class MainFrame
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
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSaveSnapshot = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemExit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemParse = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripTextBoxSentence = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripMenuItemSegment = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemTELRARA = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemFENSALIX = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemKnowledge = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemHierarchy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSemanticNetwork = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSemanticPatterns = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemPatternPriority = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCorpus = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSNPattern = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemServices = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemQALog = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSessionPool = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripComboBoxKnowledgeSet = new System.Windows.Forms.ToolStripComboBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelKnowledgeSet = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemFile,
            this.toolStripMenuItemParse,
            this.toolStripMenuItemKnowledge,
            this.toolStripMenuItemServices,
            this.toolStripComboBoxKnowledgeSet});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(800, 25);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // toolStripMenuItemFile
            // 
            this.toolStripMenuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemSaveSnapshot,
            this.toolStripMenuItemExit});
            this.toolStripMenuItemFile.Name = "toolStripMenuItemFile";
            this.toolStripMenuItemFile.Size = new System.Drawing.Size(44, 20);
            this.toolStripMenuItemFile.Text = "文件";
            // 
            // toolStripMenuItemSaveSnapshot
            // 
            this.toolStripMenuItemSaveSnapshot.Name = "toolStripMenuItemSaveSnapshot";
            this.toolStripMenuItemSaveSnapshot.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemSaveSnapshot.Text = "保存快照";
            this.toolStripMenuItemSaveSnapshot.Click += new System.EventHandler(this.toolStripMenuItemSaveSnapshot_Click);
            // 
            // toolStripMenuItemExit
            // 
            this.toolStripMenuItemExit.Name = "toolStripMenuItemExit";
            this.toolStripMenuItemExit.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemExit.Text = "退出";
            this.toolStripMenuItemExit.Click += new System.EventHandler(this.toolStripMenuItemExit_Click);
            // 
            // toolStripMenuItemParse
            // 
            this.toolStripMenuItemParse.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripTextBoxSentence,
            this.toolStripMenuItemSegment,
            this.toolStripMenuItemTELRARA,
            this.toolStripMenuItemFENSALIX});
            this.toolStripMenuItemParse.Name = "toolStripMenuItemParse";
            this.toolStripMenuItemParse.Size = new System.Drawing.Size(44, 20);
            this.toolStripMenuItemParse.Text = "分析";
            // 
            // toolStripTextBoxSentence
            // 
            this.toolStripTextBoxSentence.Name = "toolStripTextBoxSentence";
            this.toolStripTextBoxSentence.Size = new System.Drawing.Size(200, 23);
            this.toolStripTextBoxSentence.ToolTipText = "句子";
            // 
            // toolStripMenuItemSegment
            // 
            this.toolStripMenuItemSegment.Name = "toolStripMenuItemSegment";
            this.toolStripMenuItemSegment.Size = new System.Drawing.Size(260, 22);
            this.toolStripMenuItemSegment.Text = "分词";
            this.toolStripMenuItemSegment.Click += new System.EventHandler(this.toolStripMenuItemSegment_Click);
            // 
            // toolStripMenuItemTELRARA
            // 
            this.toolStripMenuItemTELRARA.Name = "toolStripMenuItemTELRARA";
            this.toolStripMenuItemTELRARA.Size = new System.Drawing.Size(260, 22);
            this.toolStripMenuItemTELRARA.Text = "TELRARA 分析";
            this.toolStripMenuItemTELRARA.Click += new System.EventHandler(this.toolStripMenuItemTELRARA_Click);
            // 
            // toolStripMenuItemFENSALIX
            // 
            this.toolStripMenuItemFENSALIX.Name = "toolStripMenuItemFENSALIX";
            this.toolStripMenuItemFENSALIX.Size = new System.Drawing.Size(260, 22);
            this.toolStripMenuItemFENSALIX.Text = "FENSALIX 分析 (词/词类 …)";
            this.toolStripMenuItemFENSALIX.Click += new System.EventHandler(this.toolStripMenuItemFENSALIX_Click);
            // 
            // toolStripMenuItemKnowledge
            // 
            this.toolStripMenuItemKnowledge.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemHierarchy,
            this.toolStripMenuItemSemanticNetwork,
            this.toolStripMenuItemSemanticPatterns,
            this.toolStripMenuItemPatternPriority,
            this.toolStripMenuItemCorpus,
            this.toolStripMenuItemSNPattern});
            this.toolStripMenuItemKnowledge.Name = "toolStripMenuItemKnowledge";
            this.toolStripMenuItemKnowledge.Size = new System.Drawing.Size(44, 20);
            this.toolStripMenuItemKnowledge.Text = "知识";
            // 
            // toolStripMenuItemHierarchy
            // 
            this.toolStripMenuItemHierarchy.Name = "toolStripMenuItemHierarchy";
            this.toolStripMenuItemHierarchy.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemHierarchy.Text = "概念层次";
            this.toolStripMenuItemHierarchy.Click += new System.EventHandler(this.toolStripMenuItemHierarchy_Click);
            // 
            // toolStripMenuItemSemanticNetwork
            // 
            this.toolStripMenuItemSemanticNetwork.Name = "toolStripMenuItemSemanticNetwork";
            this.toolStripMenuItemSemanticNetwork.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemSemanticNetwork.Text = "语义网络";
            this.toolStripMenuItemSemanticNetwork.Click += new System.EventHandler(this.toolStripMenuItemSemanticNetwork_Click);
            // 
            // toolStripMenuItemSemanticPatterns
            // 
            this.toolStripMenuItemSemanticPatterns.Name = "toolStripMenuItemSemanticPatterns";
            this.toolStripMenuItemSemanticPatterns.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemSemanticPatterns.Text = "语义模式";
            this.toolStripMenuItemSemanticPatterns.Click += new System.EventHandler(this.toolStripMenuItemSemanticPatterns_Click);
            // 
            // toolStripMenuItemPatternPriority
            // 
            this.toolStripMenuItemPatternPriority.Name = "toolStripMenuItemPatternPriority";
            this.toolStripMenuItemPatternPriority.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemPatternPriority.Text = "模式优先级";
            this.toolStripMenuItemPatternPriority.Click += new System.EventHandler(this.toolStripMenuItemPatternPriority_Click);
            // 
            // toolStripMenuItemCorpus
            // 
            this.toolStripMenuItemCorpus.Name = "toolStripMenuItemCorpus";
            this.toolStripMenuItemCorpus.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemCorpus.Text = "语料";
            this.toolStripMenuItemCorpus.Click += new System.EventHandler(this.toolStripMenuItemCorpus_Click);
            // 
            // toolStripMenuItemSNPattern
            // 
            this.toolStripMenuItemSNPattern.Name = "toolStripMenuItemSNPattern";
            this.toolStripMenuItemSNPattern.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemSNPattern.Text = "语义网络模式";
            this.toolStripMenuItemSNPattern.Click += new System.EventHandler(this.toolStripMenuItemSNPattern_Click);
            // 
            // toolStripMenuItemServices
            // 
            this.toolStripMenuItemServices.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemQALog,
            this.toolStripMenuItemSessionPool});
            this.toolStripMenuItemServices.Name = "toolStripMenuItemServices";
            this.toolStripMenuItemServices.Size = new System.Drawing.Size(44, 20);
            this.toolStripMenuItemServices.Text = "服务";
            // 
            // toolStripMenuItemQALog
            // 
            this.toolStripMenuItemQALog.Name = "toolStripMenuItemQALog";
            this.toolStripMenuItemQALog.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemQALog.Text = "问答日志";
            this.toolStripMenuItemQALog.Click += new System.EventHandler(this.toolStripMenuItemQALog_Click);
            // 
            // toolStripMenuItemSessionPool
            // 
            this.toolStripMenuItemSessionPool.Name = "toolStripMenuItemSessionPool";
            this.toolStripMenuItemSessionPool.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemSessionPool.Text = "会话池";
            this.toolStripMenuItemSessionPool.Click += new System.EventHandler(this.toolStripMenuItemSessionPool_Click);
            // 
            // toolStripComboBoxKnowledgeSet
            // 
            this.toolStripComboBoxKnowledgeSet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBoxKnowledgeSet.Items.AddRange(new object[] {
            "订餐小秘书",
            "Treebank",
            "Pyramid"});
            this.toolStripComboBoxKnowledgeSet.Name = "toolStripComboBoxKnowledgeSet";
            this.toolStripComboBoxKnowledgeSet.Size = new System.Drawing.Size(120, 21);
            this.toolStripComboBoxKnowledgeSet.ToolTipText = "知识集";
            this.toolStripComboBoxKnowledgeSet.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBoxKnowledgeSet_SelectedIndexChanged);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelKnowledgeSet});
            this.statusStrip1.Location = new System.Drawing.Point(0, 538);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(800, 22);
            this.statusStrip1.TabIndex = 1;
            // 
            // toolStripStatusLabelKnowledgeSet
            // 
            this.toolStripStatusLabelKnowledgeSet.Name = "toolStripStatusLabelKnowledgeSet";
            this.toolStripStatusLabelKnowledgeSet.Size = new System.Drawing.Size(0, 17);
            // 
            // MainFrame
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 560);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainFrame";
            this.Text = "Pyramid";
            this.Load += new System.EventHandler(this.MainFrame_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainFrame_FormClosed);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFile;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSaveSnapshot;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExit;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemParse;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBoxSentence;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSegment;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemKnowledge;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemHierarchy;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSemanticNetwork;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSemanticPatterns;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPatternPriority;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCorpus;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemTELRARA;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFENSALIX;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSNPattern;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemServices;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemQALog;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSessionPool;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBoxKnowledgeSet;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelKnowledgeSet;
    }
}
