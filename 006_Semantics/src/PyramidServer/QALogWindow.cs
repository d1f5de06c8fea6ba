/*
 * Shows a running log of question-answer exchanges and lets the user inspect and rework any logged
 * question. On Load the window subscribes to Mind.QA.QAEvent. Each event is marshalled onto the UI
 * thread and appended as a list row, with the question's semantic node kept in the row's Tag. Rows
 * can also be reloaded from the QALog table through CoLogger. Selecting a row shows its Tag in the
 * semantic tree control. The context-menu actions read the row's columns by the COLUMNFIELDS
 * positions, and VerifyParseCurrent parses the question text on demand and caches the result back
 * in the Tag.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Semantics;
using Telvenex.Mind.DataAccess;
using Semantics.Brain;
using Semantics.Brain.QAInfo;
using Semantics.Base;
using Semantics.IR;
using Pyramid.TELRARA;
using Semantics.WordSegment;
using Pyramid;
using Pyramid.Brain;
using Pyramid.IR;
using Telvenex.Mind;
using Pyramid.WordSegment;
using SemanticNode = Telvenex.Mind.SemanticNode;

namespace PyramidServer
{
	public class QALogWindow : System.Windows.Forms.Form
	{

        /// <summary>
        /// Kept in a field so that FormClosing removes the same delegate instance that Load added
        /// to the event.
        /// </summary>
        private Pyramid.Brain.QuestionAnswer.QAEventHandler QAEventHandler;


		/// <summary>
		/// Has the same signature as the QA event, so the event arguments can be forwarded
		/// unchanged through Control.Invoke.
		/// </summary>
		private delegate void CrossThreadQADelegate(QuestionAnswer sender,QuestionAnswer.QAEventArgs e);

		/// <summary>
		/// Created on the first event and reused for every later one.
		/// </summary>
		private CrossThreadQADelegate InterThreadQA;
		private System.Windows.Forms.ListView listViewTexts;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private ColumnHeader columnHeader4;
        private SemanticTreeUserControl semanticTreeUserControl1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem ToolStripMenuItemRetrieve;
        private ToolStripMenuItem ToolStripMenuItemParse;
        private ToolStripMenuItem ToolStripMenuItemNamedEntityRecognize;
        private ToolStripMenuItem ToolStripMenuItemAnswer;
        private ToolStripMenuItem ToolStripMenuItemDoInput;
        private ImageList imageList1;
        private ToolStripMenuItem ToolStripMenuItemTutor;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButtonLoadFromDatabase;
        private ToolStripMenuItem ToolStripMenuItemDelete;
        private ColumnHeader columnCorrespondentId;
        private ToolStripMenuItem saveCorpusToolStripMenuItem;
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        public QALogWindow()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
        }

        private void QALogWindow_Load(object sender, EventArgs e)
        {
            try
            {
                // Subscribed here rather than in the designer code, so unsubscription is tied to
                // the same window that subscribed.
                this.FormClosing += new FormClosingEventHandler(QALogWindow_FormClosing);
                QAEventHandler = new Pyramid.Brain.QuestionAnswer.QAEventHandler(QA_QAEvent);
                // If anything in this block throws, the exception is shown and the window stays
                // open without live logging.
                Mind.QA.QAEvent += QAEventHandler;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.ToString());
            }
        }
        private void QALogWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Without this, the event source would keep a reference to the closed form and Invoke
            // would be attempted on it.
            Mind.QA.QAEvent -= QAEventHandler;
        }
        private void QA_QAEvent(QuestionAnswer sender, QuestionAnswer.QAEventArgs e)
        {
            if (InterThreadQA == null)
                InterThreadQA = new CrossThreadQADelegate(CrossThreadQA);
            // Invoke runs CrossThreadQA on the UI thread and blocks the raising thread until the
            // row has been added.
            this.Invoke(this.InterThreadQA, new object[] { sender, e });
        }

        private void CrossThreadQA(QuestionAnswer sender, QuestionAnswer.QAEventArgs e)
        {
            // A question asked in a dialogue session (its unit) knows its logged id and
            // correspondent; one asked otherwise is logged after it is answered.
            ListViewItem li = listViewTexts.Items.Add(e.Unit == null ? "" : e.Unit.WordsId.ToString());
            li.SubItems.Add(e.Unit == null ? "" : e.Unit.CorrespondentId.ToString());
            // Uses the local time the event reaches the window, for example 03-14 09:05:07, not a
            // time taken from the event.
            li.SubItems.Add(DateTime.Now.ToString("MM-dd HH:mm:ss"));
            li.SubItems.Add(e.QuestionText);
            li.SubItems.Add(e.Answer);
            // Only live rows get this sixth value (SUCCESS); rows loaded from the database stop at
            // RESPONSE.
            li.SubItems.Add(e.Success.ToString());
            // May be null. The selection handler then leaves the tree control showing whatever it
            // showed before.
            li.Tag = e.QNode;
        }

        private void listViewTexts_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Multi-selection is possible, but only the first selected row drives the tree view.
            if (this.listViewTexts.SelectedItems.Count == 0)
                return;

            object semNode = this.listViewTexts.SelectedItems[0].Tag;
            if (semNode != null)
                semanticTreeUserControl1.RootNode = (SemanticNode)semNode;
        }

        private void ToolStripMenuItemParse_Click(object sender, EventArgs e)
        {
            if (this.listViewTexts.SelectedItems.Count == 0)
                return;
            ListViewItem li = this.listViewTexts.SelectedItems[0];
            // SubItems index 0 is the item's own text (ID), so INPUT = 3 is the fourth column, the
            // question text.
            string text = li.SubItems[(int)COLUMNFIELDS.INPUT].Text;
            try
            {
                TELRARATree telraraTree = new WordParser(KnowledgeBase.Reference.KnowledgeSet).Parse(text);
                // Deserialize must run on the parsed tree before GetParsingResult can yield a
                // semantic node.
                new Deserializer(KnowledgeBase.Reference.KnowledgeSet).Deserialize(telraraTree);
                TELRARAForm telraraForm = new TELRARAForm(telraraTree, -1);
                telraraForm.Show(this);
                SemanticNode semanticTree = telraraTree.GetParsingResult();
                if (semanticTree != null)
                {
                    // Caches the tree so that Answer and Retrieve reuse it through
                    // VerifyParseCurrent instead of parsing again.
                    li.Tag = semanticTree;
                    // Marks the row with the first image of imageList1; -1 below removes the mark.
                    li.ImageIndex = 0;
                    li.SubItems[(int)COLUMNFIELDS.RESPONSE].Text = "Parse succeed!";
                }
                else
                {
                    li.ImageIndex = -1;
                    // Clearing the Tag makes the next VerifyParseCurrent try a fresh parse.
                    li.Tag = null;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Returns the first selected row's cached tree, or parses its INPUT text when the Tag is
        /// empty. It returns null when nothing is selected or the parse yields no tree. Parser
        /// exceptions are not caught here and reach the caller's catch block.
        /// </summary>
        private SemanticNode VerifyParseCurrent()
        {

            if (this.listViewTexts.SelectedItems.Count == 0)
                return null;
            ListViewItem li = this.listViewTexts.SelectedItems[0];
            SemanticNode semanticTree = (SemanticNode)li.Tag;
            //进行本句解析
            if (semanticTree == null)
            {
                string text = li.SubItems[(int)COLUMNFIELDS.INPUT].Text;

                //解析句子
                TELRARATree telraraTree = new WordParser(KnowledgeBase.Reference.KnowledgeSet).Parse(text);
                new Deserializer(KnowledgeBase.Reference.KnowledgeSet).Deserialize(telraraTree);
                semanticTree = telraraTree.GetParsingResult();
                // On failure the Tag stays null, so a later call parses again rather than caching
                // the failure.
                if (semanticTree == null)
                    li.SubItems[(int)COLUMNFIELDS.RESPONSE].Text = "Parse failed!";
                else
                    li.Tag = semanticTree;
            }
            return semanticTree;
        }
        /// <summary>
        /// Positions in ListViewItem.SubItems, in the order the rows are built by CrossThreadQA and
        /// the database load.
        /// </summary>
        private enum COLUMNFIELDS : int
        {
            QID = 0,
            CID = 1,
            DATETIME = 2,
            INPUT = 3,
            RESPONSE = 4,
            SUCCESS = 5
        }
        private void ToolStripMenuItemAnswer_Click(object sender, EventArgs e)
        {
            try
            {
                SemanticNode semanticTree = VerifyParseCurrent();
                if (semanticTree == null)
                {
                    return;
                }
                Conception semTreeConception = semanticTree.Conception;
                // Shown modelessly, so several answer windows can be open against the same brain
                // at once.
                QuestionAnswerForm qaForm = new QuestionAnswerForm(Mind.Brain, semanticTree);
                qaForm.Show(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.ToString());
            }
        }

        private void ToolStripMenuItemTutor_Click(object sender, EventArgs e)
        {
            if (this.listViewTexts.SelectedItems.Count == 0)
                return;
            ListViewItem li = this.listViewTexts.SelectedItems[0];
            // A live row logged without a dialogue unit has an empty ID, which Convert.ToInt32
            // cannot parse. No catch surrounds this call.
            int id = Convert.ToInt32(li.Text);
            string text = li.SubItems[(int)COLUMNFIELDS.INPUT].Text;
            TutorForm tutorForm = new TutorForm(-1, id, text, null);
            tutorForm.ShowDialog(this);
        }

        private void toolStripButtonLoadFromDatabase_Click(object sender, EventArgs e)
        {
            // Replaces the whole list, including live rows added by events, with the table
            // contents.
            listViewTexts.Items.Clear();
            CoLogger bl = new CoLogger();
            System.Data.DataSet ds = new System.Data.DataSet();
            // Only the first table filled is read. Loaded rows carry no Tag, so they show no tree
            // until parsed.
            bl.FillDataSet("QALog", ds);
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                System.Data.DataRow dr = ds.Tables[0].Rows[i];
                ListViewItem li = listViewTexts.Items.Add(dr["Id"].ToString());
                li.SubItems.Add(dr["CId"].ToString());
                li.SubItems.Add(dr["QADate"].ToString());
                li.SubItems.Add(dr["Question"].ToString().Trim());
                li.SubItems.Add(dr["Answer"].ToString().Trim());
            }
            // Scrolls to the last row; the guard avoids index -1 on an empty table.
            if (listViewTexts.Items.Count > 0)
                listViewTexts.EnsureVisible(listViewTexts.Items.Count - 1);
        }

        private void ToolStripMenuItemRetrieve_Click(object sender, EventArgs e)
        {

            // The Retriever is created before the try block, so an exception from its constructor
            // is not caught here.
            Retriever retriever = new Retriever();
            try
            {
                SemanticNode semanticTree = VerifyParseCurrent();
                if (semanticTree == null)
                    return;
                // The parsed tree is turned into a graph, which the network form displays together
                // with the original tree.
                Graph semNetwork = new Structuralizer(KnowledgeBase.Reference.KnowledgeSet).Structuralize(semanticTree);

                Pyramid.SN.SemanticNetworkForm semNetForm = new Pyramid.SN.SemanticNetworkForm(semNetwork);
                semNetForm.SemanticNode = semanticTree;
                semNetForm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void ToolStripMenuItemDelete_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("确认删除这些记录！", "", MessageBoxButtons.OKCancel) != DialogResult.OK)
                return;
            // Builds a comma list of the selected IDs, for example rows 3, 7 and 12 give "3,7,12".
            string ids = null;
            foreach (ListViewItem li in this.listViewTexts.SelectedItems)
            {
                if (ids != null)
                    ids += ",";
                ids += li.Text;
            }
            try
            {
                new CoLogger().DeleteQALogs(ids);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                //仅仅是因为外键的原因，而不是异常错误
                if (ex.Number == 547)
                {
                    MessageBox.Show("问题有相应的教学记录,删除问题先要删除教学记录！");
                    return;
                }
                else
                    throw ex;
            }

            // Rows leave the list only after the database delete succeeded. Removing an item also
            // drops it from SelectedItems, so the loop runs from the end to keep the remaining
            // indices valid.
            for (int i = this.listViewTexts.SelectedItems.Count - 1; i >= 0; i--)
            {
                listViewTexts.Items.Remove(listViewTexts.SelectedItems[i]);
            }
        }

        private void ToolStripMenuItemDoInput_Click(object sender, EventArgs e)
        {
            if (this.listViewTexts.SelectedItems.Count == 0)
                return;
            ListViewItem li = this.listViewTexts.SelectedItems[0];
            int id = Convert.ToInt32(li.Text);
            int cId = Convert.ToInt32(li.SubItems[(int)COLUMNFIELDS.CID].Text);
            string text = li.SubItems[(int)COLUMNFIELDS.INPUT].Text;
            // Replays the question into the dialogue session pooled under the row's correspondent
            // ID. Rows with an empty CID fail to convert.
            DialogueSession ds = SessionPool.GetSesssionPool().GetDialogueSession(cId);
            RemotableIOParam io = ds.OnInput(text);
        }

        private void saveCorpusToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.listViewTexts.SelectedItems.Count == 0)
                return;
            CoSentence bst = new CoSentence();
            try
            {
                // Each insert is separate; an exception stops the loop, and sentences already
                // inserted stay in the corpus.
                for (int i = 0; i < listViewTexts.SelectedItems.Count; i++)
                {
                    int id = bst.InsertSentence(listViewTexts.SelectedItems[i].SubItems[(int)COLUMNFIELDS.INPUT].Text, 9);
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // 2627 is the SQL Server unique-key violation error, reported here as a sentence
                // already present in the corpus.
                if (ex.Number == 2627)
                    MessageBox.Show("语句在语料库中已经存在！");
                else
                    MessageBox.Show(this, ex.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.ToString());
            }
           
        }

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only on explicit disposal are managed components such as the image list and context
			// menu released.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
            }
            // Runs in both paths so the form's own handle is released even when finalizing.
            base.Dispose(disposing);
        }


		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QALogWindow));
            this.listViewTexts = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnCorrespondentId = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItemRetrieve = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemParse = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemNamedEntityRecognize = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemAnswer = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemDoInput = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemTutor = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonLoadFromDatabase = new System.Windows.Forms.ToolStripButton();
            this.semanticTreeUserControl1 = new Pyramid.TELRARA.SemanticTreeUserControl();
            this.saveCorpusToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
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
            this.columnCorrespondentId,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.listViewTexts.ContextMenuStrip = this.contextMenuStrip1;
            this.listViewTexts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewTexts.FullRowSelect = true;
            this.listViewTexts.GridLines = true;
            this.listViewTexts.Location = new System.Drawing.Point(0, 25);
            this.listViewTexts.Name = "listViewTexts";
            this.listViewTexts.Size = new System.Drawing.Size(692, 477);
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
            // columnCorrespondentId
            // 
            this.columnCorrespondentId.Text = "Correspondent";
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
            this.ToolStripMenuItemNamedEntityRecognize,
            this.ToolStripMenuItemAnswer,
            this.ToolStripMenuItemDoInput,
            this.ToolStripMenuItemTutor,
            this.ToolStripMenuItemDelete,
            this.saveCorpusToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(211, 202);
            // 
            // ToolStripMenuItemRetrieve
            // 
            this.ToolStripMenuItemRetrieve.Name = "ToolStripMenuItemRetrieve";
            this.ToolStripMenuItemRetrieve.Size = new System.Drawing.Size(210, 22);
            this.ToolStripMenuItemRetrieve.Text = "Retrieve";
            this.ToolStripMenuItemRetrieve.Click += new System.EventHandler(this.ToolStripMenuItemRetrieve_Click);
            // 
            // ToolStripMenuItemParse
            // 
            this.ToolStripMenuItemParse.Name = "ToolStripMenuItemParse";
            this.ToolStripMenuItemParse.Size = new System.Drawing.Size(210, 22);
            this.ToolStripMenuItemParse.Text = "Parse";
            this.ToolStripMenuItemParse.Click += new System.EventHandler(this.ToolStripMenuItemParse_Click);
            // 
            // ToolStripMenuItemNamedEntityRecognize
            // 
            this.ToolStripMenuItemNamedEntityRecognize.Name = "ToolStripMenuItemNamedEntityRecognize";
            this.ToolStripMenuItemNamedEntityRecognize.Size = new System.Drawing.Size(210, 22);
            this.ToolStripMenuItemNamedEntityRecognize.Text = "NamedEntityRecognize";
            // 
            // ToolStripMenuItemAnswer
            // 
            this.ToolStripMenuItemAnswer.Name = "ToolStripMenuItemAnswer";
            this.ToolStripMenuItemAnswer.Size = new System.Drawing.Size(210, 22);
            this.ToolStripMenuItemAnswer.Text = "Answer";
            this.ToolStripMenuItemAnswer.Click += new System.EventHandler(this.ToolStripMenuItemAnswer_Click);
            // 
            // ToolStripMenuItemDoInput
            // 
            this.ToolStripMenuItemDoInput.Name = "ToolStripMenuItemDoInput";
            this.ToolStripMenuItemDoInput.Size = new System.Drawing.Size(210, 22);
            this.ToolStripMenuItemDoInput.Text = "DoInput";
            this.ToolStripMenuItemDoInput.Click += new System.EventHandler(this.ToolStripMenuItemDoInput_Click);
            // 
            // ToolStripMenuItemTutor
            // 
            this.ToolStripMenuItemTutor.Name = "ToolStripMenuItemTutor";
            this.ToolStripMenuItemTutor.Size = new System.Drawing.Size(210, 22);
            this.ToolStripMenuItemTutor.Text = "Tutor";
            this.ToolStripMenuItemTutor.Click += new System.EventHandler(this.ToolStripMenuItemTutor_Click);
            // 
            // ToolStripMenuItemDelete
            // 
            this.ToolStripMenuItemDelete.Name = "ToolStripMenuItemDelete";
            this.ToolStripMenuItemDelete.Size = new System.Drawing.Size(210, 22);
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
            this.splitContainer1.Panel2.Controls.Add(this.semanticTreeUserControl1);
            this.splitContainer1.Size = new System.Drawing.Size(863, 502);
            this.splitContainer1.SplitterDistance = 692;
            this.splitContainer1.TabIndex = 1;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonLoadFromDatabase});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(692, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButtonLoadFromDatabase
            // 
            this.toolStripButtonLoadFromDatabase.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonLoadFromDatabase.Image")));
            this.toolStripButtonLoadFromDatabase.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonLoadFromDatabase.Name = "toolStripButtonLoadFromDatabase";
            this.toolStripButtonLoadFromDatabase.Size = new System.Drawing.Size(100, 22);
            this.toolStripButtonLoadFromDatabase.Text = "从数据库装载";
            this.toolStripButtonLoadFromDatabase.Click += new System.EventHandler(this.toolStripButtonLoadFromDatabase_Click);
            // 
            // semanticTreeUserControl1
            // 
            this.semanticTreeUserControl1.AllowDragAway = false;
            this.semanticTreeUserControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.semanticTreeUserControl1.Location = new System.Drawing.Point(0, 0);
            this.semanticTreeUserControl1.Name = "semanticTreeUserControl1";
            this.semanticTreeUserControl1.ReadOnly = true;
            this.semanticTreeUserControl1.RootNode = null;
            this.semanticTreeUserControl1.SentenceId = -1;
            this.semanticTreeUserControl1.Size = new System.Drawing.Size(167, 502);
            this.semanticTreeUserControl1.TabIndex = 0;
            // 
            // saveCorpusToolStripMenuItem
            // 
            this.saveCorpusToolStripMenuItem.Name = "saveCorpusToolStripMenuItem";
            this.saveCorpusToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            this.saveCorpusToolStripMenuItem.Text = "SaveCorpus";
            this.saveCorpusToolStripMenuItem.Click += new System.EventHandler(this.saveCorpusToolStripMenuItem_Click);
            // 
            // QALogWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(863, 502);
            this.Controls.Add(this.splitContainer1);
            this.Name = "QALogWindow";
            this.Text = "Question Answer LogWindow";
            this.Load += new System.EventHandler(this.QALogWindow_Load);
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

	}
}
