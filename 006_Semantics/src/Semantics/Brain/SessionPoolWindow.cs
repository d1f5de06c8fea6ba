/*
 * Shows the sessions of a dialogue session pool in a list, one row per session, with each row's
 * Tag holding its DialogueSession. On Load the form subscribes to the pool's SessionCreatedEvent
 * and marshals each new session onto the UI thread before adding its row; on FormClosing it
 * unsubscribes. The toolbar button rebuilds the list from the pool's current Sessions collection.
 * Double-clicking a row opens that session in its own window. Delete removes the QA log records of
 * the selected sessions' exchanges and drops their rows only once the database call has succeeded.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Pyramid.TELRARA;
using Pyramid.Brain;

namespace Semantics.Brain
{
	public class SessionPoolWindow : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView listViewTexts;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private Pyramid.TELRARA.SemanticTreeUserControl semanticTreeUserControl1;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton toolStripButtonLoadFromDatabase;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemNamedEntityRecognize;
		private System.Windows.Forms.ToolStripMenuItem asorbToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemDelete;
		private System.Windows.Forms.ColumnHeader columnCorrespondent;
		/// <summary>
		/// Set by the constructor; the event handlers reach the pool through GetSesssionPool()
		/// rather than through this field.
		/// </summary>
		private SessionPool SessionPool;
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SessionPoolWindow));
			this.listViewTexts = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnCorrespondent = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.ToolStripMenuItemNamedEntityRecognize = new System.Windows.Forms.ToolStripMenuItem();
			this.asorbToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripMenuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonLoadFromDatabase = new System.Windows.Forms.ToolStripButton();
			this.semanticTreeUserControl1 = new Pyramid.TELRARA.SemanticTreeUserControl();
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
            this.columnCorrespondent,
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
			this.listViewTexts.DoubleClick += new System.EventHandler(this.listViewTexts_DoubleClick);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "ID";
			// 
			// columnCorrespondent
			// 
			this.columnCorrespondent.Text = "Correspondent";
			this.columnCorrespondent.Width = 200;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "DateTime";
			this.columnHeader2.Width = 100;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Lang";
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "IP";
			this.columnHeader4.Width = 120;
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemNamedEntityRecognize,
            this.asorbToolStripMenuItem,
            this.ToolStripMenuItemDelete});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(191, 70);
			// 
			// ToolStripMenuItemNamedEntityRecognize
			// 
			this.ToolStripMenuItemNamedEntityRecognize.Name = "ToolStripMenuItemNamedEntityRecognize";
			this.ToolStripMenuItemNamedEntityRecognize.Size = new System.Drawing.Size(190, 22);
			this.ToolStripMenuItemNamedEntityRecognize.Text = "NamedEntityRecognize";
			// 
			// asorbToolStripMenuItem
			// 
			this.asorbToolStripMenuItem.Name = "asorbToolStripMenuItem";
			this.asorbToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
			this.asorbToolStripMenuItem.Text = "Asorb";
			// 
			// ToolStripMenuItemDelete
			// 
			this.ToolStripMenuItemDelete.Name = "ToolStripMenuItemDelete";
			this.ToolStripMenuItemDelete.Size = new System.Drawing.Size(190, 22);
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
			this.toolStripButtonLoadFromDatabase.Size = new System.Drawing.Size(97, 22);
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
			// SessionPoolWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(863, 502);
			this.Controls.Add(this.splitContainer1);
			this.Name = "SessionPoolWindow";
			this.Text = "Session Pool Window";
			this.Load += new System.EventHandler(this.SessionPoolWindow_Load);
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

		public SessionPoolWindow(SessionPool sp)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.SessionPool = sp;
		}

		private System.ComponentModel.IContainer components = null;

		private void SessionPoolWindow_Load(object sender, System.EventArgs e)
		{
			FormClosing += new FormClosingEventHandler(SessionPoolWindow_FormClosing);
			Pyramid.Brain.SessionPool.GetSesssionPool().SessionCreatedEvent
				+= new SessionPool.SessionCreatedEventHandler(SessionPoolWindow_SessionCreatedEvent);
			// CrossThreadEventHandler must be reachable through this field, since the event
			// handler invokes it by this field.
			InterThreadEventHandler = new CrossThreadEventHandlerDelegate(CrossThreadEventHandler);
		}

		private void SessionPoolWindow_SessionCreatedEvent(SessionPool sender, Pyramid.Brain.SessionPool.SessionCreatedEventArgs e)
		{
			// The event may be raised off the UI thread, so Invoke runs the list update on the
			// form's thread and blocks the raising thread until it finishes.
			Invoke(this.InterThreadEventHandler, sender, e);
		}

		private void SessionPoolWindow_FormClosing(object sender, FormClosingEventArgs e)
		{
			// A new delegate for the same instance and method compares equal, so this removes the
			// Load subscription; without it the pool would keep calling into a closed form.
			Pyramid.Brain.SessionPool.GetSesssionPool().SessionCreatedEvent 
				-= new SessionPool.SessionCreatedEventHandler(SessionPoolWindow_SessionCreatedEvent);
		}

		private delegate void CrossThreadEventHandlerDelegate(SessionPool sender, Pyramid.Brain.SessionPool.SessionCreatedEventArgs e);

		private CrossThreadEventHandlerDelegate InterThreadEventHandler;

		private void CrossThreadEventHandler(SessionPool sender, Pyramid.Brain.SessionPool.SessionCreatedEventArgs e)
		{
			ShowSession(e.Session);
		}

		private void ShowSession(DialogueSession session)
		{
			ListViewItem item = listViewTexts.Items.Add(session.CorrespondentId.ToString());
			item.SubItems.Add(session.Correspondent.NickName + "/" + session.Correspondent.Email);
			// The stamp is the time the row is shown, not when the session began, so a reload
			// gives every row the same month-day hour:minute:second value.
			item.SubItems.Add(DateTime.Now.ToString("MM-dd HH:mm:ss"));
			item.SubItems.Add(session.Language);
			item.SubItems.Add(session.IP);
			// Delete and double-click cast this Tag back to DialogueSession.
			item.Tag = session;
		}

		private void listViewTexts_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            if (listViewTexts.SelectedItems.Count == 0) return;
			object obj = listViewTexts.SelectedItems[0].Tag;
		}

		private void toolStripButtonLoadFromDatabase_Click(object sender, System.EventArgs e)
		{
			listViewTexts.Items.Clear();
			// Each entry's Value is expected to be a DialogueSession; any other type makes the
			// cast throw.
			foreach(DictionaryEntry entry in Pyramid.Brain.SessionPool.GetSesssionPool().Sessions)
			{
				DialogueSession session = (DialogueSession)entry.Value;
				ShowSession(session);
			}
			// Scrolls to the newest row; the guard avoids passing index -1 when the pool is empty.
			if (listViewTexts.Items.Count > 0)
				listViewTexts.EnsureVisible(listViewTexts.Items.Count - 1);
		}


		private void ToolStripMenuItemDelete_Click(object sender, System.EventArgs e)
		{
            // Any answer but OK leaves the records and rows untouched.
            if (System.Windows.Forms.MessageBox.Show("确认删除这些记录！", "", System.Windows.Forms.MessageBoxButtons.OKCancel) != System.Windows.Forms.DialogResult.OK)
                return;

            // Joins the QALog ids of the selected sessions' exchanges, e.g. "12,37,40". With
            // none, s stays null and null is passed on.
            String s = null;
            foreach (System.Windows.Forms.ListViewItem item in listViewTexts.SelectedItems)
            {
                foreach (DialogueSession.IOEventArgs io in ((DialogueSession)item.Tag).IOEventsList)
                {
                    if (s != null)
                        s += ",";
                    s += io.IOParam.QId;
                }
            }
                
            {
                try
                {
                    Telvenex.Mind.DataAccess.CoLogger CoLogger = new Telvenex.Mind.DataAccess.CoLogger();
                    CoLogger.DeleteQALogs(s);
                } 
                catch (System.Data.SqlClient.SqlException exp)
                {
                    switch (exp.Number)
                    {
                        // SQL Server error 547 is a constraint conflict; the message is shown and
                        // the method returns before any row is removed.
                        case 547: // foreign constraint
                            System.Windows.Forms.MessageBox.Show("问题有相应的教学记录,删除问题先要删除教学记录！");
                            return;
                        default:
                            // Any other SQL error propagates, and the rows are kept.
                            throw exp;
                    }
                }

                // Removing a row shrinks SelectedItems, so counting down keeps each index valid;
                // with three selected, indices 2, 1, 0 are removed in turn.
                for (int i = listViewTexts.SelectedItems.Count - 1; i >= 0; i--)
				{
                    listViewTexts.Items.Remove(listViewTexts.SelectedItems[i]);
				}

			}
		}

		private void listViewTexts_DoubleClick(object sender, System.EventArgs e)
		{
			if (listViewTexts.SelectedItems.Count == 0) return;
			DialogueSession session = (DialogueSession)listViewTexts.SelectedItems[0].Tag;
			DialogueSessionWindow wnd = new DialogueSessionWindow(session);
			// Passing this makes the form the owner of the new, non-modal window.
			wnd.Show(this);
		}
	}

}
