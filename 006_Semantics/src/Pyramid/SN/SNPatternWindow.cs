/*
 * Lets the user browse stored semantic-network patterns and live question-answer events in a list,
 * with a graph view beside it. Rows come from two sources: the pattern table, loaded through
 * CoSNPattern, and events raised by Mind.QA while the form is open. Each row's Tag carries the
 * state that the handlers share. An int pattern id selects a stored graph to draw, and a
 * SemanticNode caches a parse result so the row is not parsed again. Parsing runs a row's text
 * through OmniController into a TELRARA tree, and the tree is shown whenever it yields no node.
 * Retrieval expands a node's Conception into a graph and opens it in SemanticNetworkForm.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using Telvenex.Mind;
using Telvenex.Mind.DataAccess;
using KnowledgeBase.Pattern;
using Pyramid;
using Pyramid.IR;
using Pyramid.Omni;
using Pyramid.TELRARA;
using Pyramid.Brain;
using Semantics.Base;
using Semantics.Brain.QAInfo;
using SemanticNode = Telvenex.Mind.SemanticNode;

namespace Pyramid.SN
{
	public class SNPatternWindow : Form
	{
		private IContainer components = null;
		private ListView listViewTexts;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader2;
		private ColumnHeader columnHeader3;
		private SplitContainer splitContainer1;
		private ColumnHeader columnHeader4;
		private ContextMenuStrip contextMenuStrip1;
		private ToolStripMenuItem ToolStripMenuItemRetrieve;
		private ToolStripMenuItem ToolStripMenuItemParse;
		private ToolStripMenuItem asorbToolStripMenuItem;
		private ImageList imageList1;
		private ToolStrip toolStrip1;
		private ToolStripButton toolStripButtonLoadFromDatabase;
		private ToolStripMenuItem ToolStripMenuItemDelete;
		private SNUserControl snUserControl1;
		/// <summary>
		/// Does the pattern table reads, single-pattern graph loads and deletes for the list.
		/// </summary>
		private CoSNPattern coSNPatern = new CoSNPattern();
		private ToolStripButton toolStripButtonNewPattern;
		private ToolStripTextBox toolStripTextBoxPatternWords;
		private SNPatternSet SNPatternSet;
		/// <summary>
		/// Kept so that the same delegate instance added in Load can be removed on closing.
		/// </summary>
		private QuestionAnswer.QAEventHandler QAEventHandler;

		public SNPatternWindow()
		{
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout: the list and toolbar sit in the left panel and the graph control fills the right
		/// one. Image index 0 (CHECKMRK) marks rows that parsed successfully.
		/// </summary>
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
			this.snUserControl1 = new Pyramid.SN.SNUserControl();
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

		private void SNPatternWindow_Load(object sender, EventArgs e)
		{
			// Subscribing here and unsubscribing on FormClosing means the closed form stops
			// receiving QA events.
			this.FormClosing += new FormClosingEventHandler(SNPatternWindow_FormClosing);
			this.QAEventHandler = new QuestionAnswer.QAEventHandler(QA_QAEvent);
			Mind.QA.QAEvent += this.QAEventHandler;
		}

		void SNPatternWindow_FormClosing(object sender, FormClosingEventArgs e)
		{
			Mind.QA.QAEvent -= this.QAEventHandler;
		}

		private delegate void CrossThreadQADelegate(Pyramid.Brain.QuestionAnswer sender, Pyramid.Brain.QuestionAnswer.QAEventArgs e);

		private CrossThreadQADelegate InterThreadQA;

		/// <summary>
		/// The event can arrive off the UI thread, so the row is added through Invoke. Invoke
		/// blocks the raiser until the row exists. The marshalling delegate is created once, on
		/// first use.
		/// </summary>
		private void QA_QAEvent(Pyramid.Brain.QuestionAnswer sender, Pyramid.Brain.QuestionAnswer.QAEventArgs e)
		{
			if (InterThreadQA == null)
				InterThreadQA = new CrossThreadQADelegate(CrossThreadQA);
			this.Invoke(InterThreadQA, new object[] { sender, e });
		}

		private void CrossThreadQA(Pyramid.Brain.QuestionAnswer sender, Pyramid.Brain.QuestionAnswer.QAEventArgs e)
		{
			// The first column is left empty; the time is month-day, e.g. "03-14 09:05:07". Tag is
			// e.QNode, so a later Retrieve on this row can reuse that node without reparsing.
			ListViewItem item = listViewTexts.Items.Add("");
			item.SubItems.Add(DateTime.Now.ToString("MM-dd HH:mm:ss"));
			item.SubItems.Add(e.QuestionText);
			item.SubItems.Add(e.Answer);
			item.SubItems.Add(e.Success.ToString());
			item.Tag = e.QNode;
		}

		private void listViewTexts_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (listViewTexts.SelectedItems.Count == 0)
				return;
			// Only rows loaded from the database carry an int id. Rows holding a parsed node, a QA
			// node or null leave the graph view unchanged.
			if (!(listViewTexts.SelectedItems[0].Tag is int))
				return;
			int id = (int)listViewTexts.SelectedItems[0].Tag;
			Graph g = coSNPatern.LoadSNPattern(id);
			snUserControl1.ShowSemanticNetwork(g);
		}

		void ToolStripMenuItemParse_Click(object sender, EventArgs e)
		{
			if (listViewTexts.SelectedItems.Count == 0)
				return;
			ListViewItem item = listViewTexts.SelectedItems[0];
			// Subitem 2 is the Text column in both database rows and QA rows.
			string text = item.SubItems[2].Text;

			try
			{
				OmniController om = new OmniController();
				TELRARATree tree = om.Process(text);
				TELRARAForm hf = new TELRARAForm(tree, -1);
				hf.Show(this);
				SemanticNode node = om.GetParsingResult(tree);
				if (node != null)
				{
					// Overwrites any database id in Tag, so selecting this row no longer redraws
					// its stored pattern graph.
					item.Tag = node;
					item.ImageIndex = 0;
				}
				else
				{
					item.ImageIndex = -1;
					item.Tag = null;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		/// <summary>
		/// Returns the selected row's cached SemanticNode, or parses the row's text when no node is
		/// cached. Returns null when nothing is selected or parsing fails, after showing the parse
		/// tree. The result is not written back to Tag.
		/// </summary>
		SemanticNode VerifyParseCurrent()
		{
			if (listViewTexts.SelectedItems.Count == 0)
				return null;
			ListViewItem item = listViewTexts.SelectedItems[0];
			SemanticNode node = item.Tag as SemanticNode;
			if (node == null)
			{
				string text = item.SubItems[2].Text;
				OmniController om = new OmniController();
				TELRARATree tree = om.Process(text);
				node = om.GetParsingResult(tree);
				if (node == null)
				{
					TELRARAForm hf = new TELRARAForm(tree, -1);
					hf.Show(this);
					return null;
				}
			}
			return node;
		}


		void ToolStripMenuItemAnswer_Click(object sender, EventArgs e)
		{
			try
			{
				SemanticNode node = VerifyParseCurrent();
				if (node == null)
					return;
				Conception concep = node.Conception;
				QuestionAnswerForm qaWindow = new QuestionAnswerForm(Mind.Brain, node);
				qaWindow.Show();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		private void toolStripButtonLoadFromDatabase_Click(object sender, EventArgs e)
		{
			this.listViewTexts.Items.Clear();
			DataSet ds = new DataSet();
			// The Label column fills the DateTime column, and no Answer is shown for stored
			// patterns.
			coSNPatern.FillDataSet("[Pattern].[SNPattern]", ds);

			for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
			{
				DataRow dr = ds.Tables[0].Rows[i];
				ListViewItem item = this.listViewTexts.Items.Add(dr["SNPatternId"].ToString());
				item.Tag = dr["SNPatternId"];
				item.SubItems.Add(dr["Label"].ToString());
				item.SubItems.Add(dr["Text"].ToString().Trim());
			}
			if (listViewTexts.Items.Count > 0)
				listViewTexts.EnsureVisible(listViewTexts.Items.Count-1);
		}

		private void ToolStripMenuItemRetrieve_Click(object sender, EventArgs e)
		{
			SemanticNode node = VerifyParseCurrent();
			if (node == null)
				return;
			Retriever retriever = new Retriever();
			try
			{
				// A copy of the Conception is retrieved from, leaving the node's own Conception
				// untouched. If retrieval throws, the form still opens with whatever graph the
				// retriever holds.
				retriever.Retrieve(node.Conception.Copy(), 0);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
			SemanticNetworkForm snf = new SemanticNetworkForm(retriever.Graph);
			snf.SemanticNode = node;
			snf.ShowDialog(this);
		}

		private void ToolStripMenuItemDelete_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show("确认删除这些记录！", "", MessageBoxButtons.OKCancel) != DialogResult.OK)
				return;

			// Builds the first-column ids comma-separated, e.g. "3,7,12"; it stays null when
			// nothing is selected, and nothing is deleted.
			string list = null;

			foreach (ListViewItem item in this.listViewTexts.SelectedItems)
			{
				if (list != null)
					list += ",";
				list += item.Text;
			}
			if (list == null)
				return;

			try
			{
				coSNPatern.DeleteSNPatterns(list);
			}
			catch (SqlException ex)
			{
				// SQL Server error 547 is a constraint conflict: dependent records still reference
				// the pattern. The user is told to delete those first, and the rows stay in the
				// list.
				if (ex.Number == 547)
				{
					MessageBox.Show("问题有相应的教学记录,删除问题先要删除教学记录！");
					return;
				}
				throw;
			}
			// Runs backwards because each removal also shrinks SelectedItems.
			for (int i = this.listViewTexts.SelectedItems.Count - 1; i >= 0; i--)
				this.listViewTexts.Items.Remove(this.listViewTexts.SelectedItems[i]);
		}

		private void toolStripButtonNewPattern_Click(object sender, EventArgs e)
		{
			try
			{
				toolStripTextBoxPatternWords.Text = toolStripTextBoxPatternWords.Text.Trim();
				Graph retrieveResult = null;
				SemanticNode node = null;
				// An empty box opens an empty graph with no source node, for building a pattern by
				// hand.
				if (toolStripTextBoxPatternWords.Text.Length == 0)
					retrieveResult = new Graph();
				else
				{
					string text = toolStripTextBoxPatternWords.Text;
					OmniController om = new OmniController();
					TELRARATree tree = om.Process(text);
					node = om.GetParsingResult(tree);
					if (node == null)
					{
						TELRARAForm hf = new TELRARAForm(tree, -1);
						hf.ShowDialog(this);
						return;
					}
					Retriever retriever = new Retriever();
					// Unlike Retrieve, this passes the parsed Conception itself rather than a
					// copy.
					retriever.Retrieve(node.Conception, 0);
					retrieveResult = retriever.Graph;
				}
				SemanticNetworkForm snf = new SemanticNetworkForm(retrieveResult);
				snf.Text = toolStripTextBoxPatternWords.Text;
				snf.SemanticNode = node;
				snf.ShowDialog(this);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}
	}
}
