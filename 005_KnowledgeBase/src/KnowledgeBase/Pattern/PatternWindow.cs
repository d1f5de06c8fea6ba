/*
 * Lists the semantic patterns of one pattern set in a list view and shows the selected pattern in
 * a read-only SemanticPatternControl. The set comes from the constructor, from the manager's
 * all-patterns set on Load, or from the knowledge-set and pattern-set combo boxes. The PatternSet
 * field is the state everything shares: search, delete and the control's save events all act on
 * whichever set is current. Each row's Tag holds its SemanticPattern, which selection, delete and
 * edit refresh read back. Edits made in the control are written through the set's
 * coSemanticPattern, and requests to parse an example are passed on to the window's own
 * ParseExampleEvent.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

using Telvenex.Mind;
using Telvenex.Mind.Pattern;

namespace KnowledgeBase.Pattern
{
	public class PatternWindow : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripComboBox toolStripButton1;
		private System.Windows.Forms.ToolStripButton toolStripButtonSearch;
		private System.Windows.Forms.SplitContainer splitContainer2;
		private SemanticPatternControl semanticPatternControl1;
		private System.Windows.Forms.ListView listViewSemanticPatterns;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        private System.Windows.Forms.ToolStripButton toolStripButtonClustering;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBoxPatternType;
        private System.Windows.Forms.ColumnHeader columnExamples;
        private System.Windows.Forms.ColumnHeader columnType;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ColumnHeader columnProbability;
        private System.Windows.Forms.ColumnHeader columnInstances;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBoxKnowledgeSet;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabelOutput;
        public KnowledgeBase.ConceptionLattice.ConceptionStorage storage;
        /// <summary>
        /// The set currently listed and edited. It is null until the constructor or Load assigns
        /// it, and it is replaced whenever the pattern type combo changes.
        /// </summary>
        SemanticPatternSet PatternSet = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            if (disposing && (components != null))
			{
				components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PatternWindow));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripComboBoxKnowledgeSet = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripComboBoxPatternType = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonSearch = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonClustering = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.listViewSemanticPatterns = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnType = new System.Windows.Forms.ColumnHeader();
            this.columnExamples = new System.Windows.Forms.ColumnHeader();
            this.columnProbability = new System.Windows.Forms.ColumnHeader();
            this.columnInstances = new System.Windows.Forms.ColumnHeader();
            this.semanticPatternControl1 = new KnowledgeBase.Pattern.SemanticPatternControl();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelOutput = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStrip1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel2,
            this.toolStripComboBoxKnowledgeSet,
            this.toolStripLabel1,
            this.toolStripComboBoxPatternType,
            this.toolStripButton1,
            this.toolStripSeparator2,
            this.toolStripButtonSearch,
            this.toolStripSeparator1,
            this.toolStripButtonDelete,
            this.toolStripButtonClustering,
            this.toolStripButton2});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1000, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(83, 22);
            this.toolStripLabel2.Text = "KnowledgeSet:";
            // 
            // toolStripComboBoxKnowledgeSet
            // 
            this.toolStripComboBoxKnowledgeSet.DropDownHeight = 150;
            this.toolStripComboBoxKnowledgeSet.IntegralHeight = false;
            this.toolStripComboBoxKnowledgeSet.Items.AddRange(new object[] {
            "Treebank",
            "Pyramid",
            "订餐小秘书"});
            this.toolStripComboBoxKnowledgeSet.Name = "toolStripComboBoxKnowledgeSet";
            this.toolStripComboBoxKnowledgeSet.Size = new System.Drawing.Size(120, 25);
            this.toolStripComboBoxKnowledgeSet.Text = "Treebank";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(71, 22);
            this.toolStripLabel1.Text = "PatternSet:";
            // 
            // toolStripComboBoxPatternType
            // 
            this.toolStripComboBoxPatternType.DropDownHeight = 200;
            this.toolStripComboBoxPatternType.IntegralHeight = false;
            this.toolStripComboBoxPatternType.Items.AddRange(new object[] {
            "所有模式",
            "语义模式",
            "基本数量",
            "复合数量",
            "命名实体",
            "频繁词组",
            "前分析",
            "Treebank",
            "Propbank"});
            this.toolStripComboBoxPatternType.Name = "toolStripComboBoxPatternType";
            this.toolStripComboBoxPatternType.Size = new System.Drawing.Size(120, 25);
            this.toolStripComboBoxPatternType.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBoxPatternType_SelectedIndexChanged);
            this.toolStripComboBoxPatternType.Click += new System.EventHandler(this.toolStripComboBoxPatternType_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(150, 25);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonSearch
            // 
            this.toolStripButtonSearch.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSearch.Image")));
            this.toolStripButtonSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSearch.Name = "toolStripButtonSearch";
            this.toolStripButtonSearch.Size = new System.Drawing.Size(49, 22);
            this.toolStripButtonSearch.Text = "搜索";
            this.toolStripButtonSearch.Click += new System.EventHandler(this.PatternSearch);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDelete.Image")));
            this.toolStripButtonDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Size = new System.Drawing.Size(49, 22);
            this.toolStripButtonDelete.Text = "删除";
            this.toolStripButtonDelete.Click += new System.EventHandler(this.toolStripButtonDelete_Click);
            // 
            // toolStripButtonClustering
            // 
            this.toolStripButtonClustering.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonClustering.Image")));
            this.toolStripButtonClustering.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonClustering.Name = "toolStripButtonClustering";
            this.toolStripButtonClustering.Size = new System.Drawing.Size(85, 22);
            this.toolStripButtonClustering.Text = "Clustering";
            this.toolStripButtonClustering.Click += new System.EventHandler(this.toolStripButtonClustering_Click);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton2.Text = "toolStripButton2";
            // 
            // listViewSemanticPatterns
            // 
            this.listViewSemanticPatterns.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnType,
            this.columnExamples,
            this.columnProbability,
            this.columnInstances});
            this.listViewSemanticPatterns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewSemanticPatterns.FullRowSelect = true;
            this.listViewSemanticPatterns.GridLines = true;
            this.listViewSemanticPatterns.Location = new System.Drawing.Point(0, 0);
            this.listViewSemanticPatterns.Name = "listViewSemanticPatterns";
            this.listViewSemanticPatterns.Size = new System.Drawing.Size(516, 579);
            this.listViewSemanticPatterns.TabIndex = 0;
            this.listViewSemanticPatterns.UseCompatibleStateImageBehavior = false;
            this.listViewSemanticPatterns.View = System.Windows.Forms.View.Details;
            this.listViewSemanticPatterns.SelectedIndexChanged += new System.EventHandler(this.listViewSemanticPatterns_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "PatternId";
            this.columnHeader1.Width = 70;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Conception";
            this.columnHeader2.Width = 80;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Pattern";
            this.columnHeader3.Width = 216;
            // 
            // columnType
            // 
            this.columnType.Text = "Type";
            this.columnType.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnType.Width = 80;
            // 
            // columnExamples
            // 
            this.columnExamples.Text = "Example";
            this.columnExamples.Width = 150;
            // 
            // columnProbability
            // 
            this.columnProbability.Text = "Possibility";
            this.columnProbability.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnProbability.Width = 80;
            // 
            // columnInstances
            // 
            this.columnInstances.Text = "Instances";
            this.columnInstances.Width = 50;
            // 
            // semanticPatternControl1
            // 
            this.semanticPatternControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.semanticPatternControl1.Location = new System.Drawing.Point(0, 0);
            this.semanticPatternControl1.Name = "semanticPatternControl1";
            this.semanticPatternControl1.Pattern = null;
            this.semanticPatternControl1.ReadOnly = true;
            this.semanticPatternControl1.Size = new System.Drawing.Size(480, 579);
            this.semanticPatternControl1.TabIndex = 0;
            this.semanticPatternControl1.PatternEvent += new KnowledgeBase.Pattern.PatternEventHandler(this.semanticPatternControl1_PatternEvent);
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 25);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.listViewSemanticPatterns);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.semanticPatternControl1);
            this.splitContainer2.Size = new System.Drawing.Size(1000, 579);
            this.splitContainer2.SplitterDistance = 516;
            this.splitContainer2.TabIndex = 2;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelOutput});
            this.statusStrip1.Location = new System.Drawing.Point(0, 604);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1000, 22);
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabelOutput
            // 
            this.toolStripStatusLabelOutput.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusLabelOutput.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
            this.toolStripStatusLabelOutput.Name = "toolStripStatusLabelOutput";
            this.toolStripStatusLabelOutput.Size = new System.Drawing.Size(4, 17);
            // 
            // PatternWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 626);
            this.Controls.Add(this.splitContainer2);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "PatternWindow";
            this.Text = "PatternWindow";
            this.Load += new System.EventHandler(this.PatternWindow_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		public PatternWindow()
		{
			InitializeComponent();

		}

        /// <summary>
        /// Reads the pattern back from the Tag of the first selected row, or returns null when
        /// nothing is selected.
        /// </summary>
        public SemanticPattern SelectedPattern
        {
            get
            {
                if (this.listViewSemanticPatterns.SelectedItems.Count == 0) return null;
                else
                {
                    return (SemanticPattern)listViewSemanticPatterns.SelectedItems[0].Tag;
                }
            }
        }

        /// <summary>
        /// The given set is shown on Load.
        /// </summary>
        public PatternWindow(SemanticPatternSet patternset)
        {
            InitializeComponent();
            this.PatternSet = patternset;
        }

		private void PatternWindow_Load(object sender, System.EventArgs e)
		{
            // Load runs once per window, so these handlers are attached once, whichever set is shown.
            this.semanticPatternControl1.SaveExampleEvent += new PatternEventHandler(semanticPatternControl1_SaveExampleEvent);
            this.semanticPatternControl1.ParseExampleEvent += new PatternEventHandler(semanticPatternControl1_ParseExampleEvent);
            try
            {
                // Null here means the parameterless constructor was used, so the window falls back
                // to the manager's set of all patterns.
                if (this.PatternSet == null)
                    this.ShowPatterns();
                else
                    this.ShowAllPattern(this.PatternSet);
                // As on a change of set: the control's edits go to the set shown.
                this.semanticPatternControl1.PatternSet = this.PatternSet;
            }
            catch (Exception exp)
            {
                // Any failure while listing is only reported, so the window still opens, possibly
                // with a partly filled list.
                MessageBox.Show(this, exp.ToString());
            }
		}

        private void ShowPatterns()
        {
            // Stored in the field so that later searches, deletes and control events act on this
            // set.
            this.PatternSet = Reference.PatternManager.AllSemanticPatternSet;
            this.ShowAllPattern(this.PatternSet);
        }


        /// <summary>
        /// Re-raised from the control's parse request, with the control as sender.
        /// </summary>
        public event PatternEventHandler ParseExampleEvent;


        void semanticPatternControl1_ParseExampleEvent(object sender, PatternEventArgs e)
        {
            // With no subscriber the request is dropped silently.
            if (this.ParseExampleEvent != null)
                ParseExampleEvent(sender, e);
        }



        #region UI Event
        void semanticPatternControl1_SaveExampleEvent(object sender, PatternEventArgs e)
        {
            // Saves the example by pattern id through the global manager, not through the current
            // set's coSemanticPattern.
            Reference.PatternManager.SavePatternExample(e.Pattern.PatternId, e.Pattern.Example);
        }

        /// <summary>
        /// Writes the total count to the status label first, then clears and refills the list in
        /// the hashtable's enumeration order, so rows are not sorted. Layout is suspended so the
        /// refill does not repaint row by row.
        /// </summary>
        public void ShowAllPattern(SemanticPatternSet patternset)
        {
            this.toolStripStatusLabelOutput.Text = "共 " + patternset.PatternIdHashtable.Count.ToString() + " 项";
            this.listViewSemanticPatterns.SuspendLayout();
            this.listViewSemanticPatterns.Items.Clear();
            IEnumerator ie = patternset.PatternIdHashtable.GetEnumerator();
            while (ie.MoveNext())
            {
                SemanticPattern pattern = (SemanticPattern)((DictionaryEntry)ie.Current).Value;
                ListViewItem item=this.ShowPattern(pattern,this.listViewSemanticPatterns);
                // When the current set allows ambiguity, two more cells are appended: the
                // possibility with eight decimals (0.5 shows as 0.50000000) and the instance
                // count.
                if (this.PatternSet.EnableAmbiguity)
                {
                    item.SubItems.Add(pattern.Possibility.ToString("F8"));
                    item.SubItems.Add(pattern.InstanceNumber.ToString());
                }
            }
            this.listViewSemanticPatterns.ResumeLayout();
        }

        /// <summary>
        /// Adds one row whose first cell is the pattern id and whose Tag holds the pattern itself,
        /// which is how the other handlers recover it. Returns the row so the caller can append
        /// cells.
        /// </summary>
        private ListViewItem ShowPattern(SemanticPattern pattern,ListView listview)
        {
            ListViewItem item = listview.Items.Add(pattern.PatternId.ToString());

            item.SubItems.Add(pattern.Conception);
            item.SubItems.Add(pattern.Pattern);
            item.SubItems.Add(pattern.Type.ToString());
            item.SubItems.Add(pattern.Example);
            item.SubItems.Add(pattern.InstanceNumber.ToString());
            item.Tag = pattern;
            return item;
        }

		/// <summary>
		/// Replaces the list with the current set's matches for the text typed in the combo box and
		/// shows the match count. An error, such as having no set, is reported in a message box.
		/// </summary>
		private void PatternSearch(object sender, System.EventArgs e)
		{
            try
            {
                this.listViewSemanticPatterns.Items.Clear();
                // Trimmed, so the text " abc " searches for "abc".
                String conception = toolStripButton1.Text.Trim();

                List<SemanticPattern> patternlist = this.PatternSet.SearchPattern(conception);
                for (int i = 0; i < patternlist.Count; i++)
                {
                    ShowPattern(patternlist[i], this.listViewSemanticPatterns);
                }
                this.toolStripStatusLabelOutput.Text = "共 " + patternlist.Count.ToString() + " 项";
            }
            catch (Exception exp)
            {
                MessageBox.Show(this, exp.ToString());
            }
		}

		/// <summary>
		/// SelectedIndexChanged also fires when a row is deselected. When nothing is selected the
		/// handler returns and the detail pane keeps its last pattern.
		/// </summary>
		private void listViewSemanticPatterns_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            try
            {
                // With exactly one row, that row is shown only if it is the selected one.
                if (this.listViewSemanticPatterns.Items.Count == 1)
                {
                    ListViewItem item = this.listViewSemanticPatterns.Items[0];
                    if (item.Selected)
                        this.ShowPatternDetail((SemanticPattern)item.Tag);
                }
                else
                {
                    if (listViewSemanticPatterns.SelectedItems.Count == 0)
                        return;

                    this.ShowPatternDetail((SemanticPattern)listViewSemanticPatterns.SelectedItems[0].Tag);
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(this, exp.ToString());
            }
		}

        private void ShowPatternDetail(SemanticPattern pattern)
        {
            // Assigning the pattern makes the control display it.
            this.semanticPatternControl1.Pattern = pattern;
        }
        #endregion

        /// <summary>
        /// Deletes the selected pattern only after two checks: a row must be selected, and the
        /// pattern must have no instance edges. The user is then asked to confirm.
        /// </summary>
        private void toolStripButtonDelete_Click(object sender, EventArgs e)
        {
            if (this.listViewSemanticPatterns.SelectedItems.Count == 0)
            {
                MessageBox.Show(this, "请选择一个模式来删除!");
                return;
            }

            SemanticPattern pattern = (SemanticPattern)this.listViewSemanticPatterns.SelectedItems[0].Tag;
            // Treats the pattern as a graph node and collects its edges of the pattern-instance
            // relation. Any such edge blocks the delete.
            List<Pyramid.Edge> pe = ((Pyramid.Node)pattern).GetEdges(Semantics.Context.SpecialNodes.RelationNodeInstance_Pattern, Pyramid.Edge.EdgeDirection.FromTail, false);
            if (pe != null && pe.Count > 0)
            {
                // Reports how many instances exist and names the first one through its Outgoing
                // end.
                MessageBox.Show(this, "Pattern '" + pattern + "' has " + pe.Count.ToString() + " instance, such as  '" + pe[0].Outgoing + "'!\r\nCan not be deleted!");
                return;
            }

            DialogResult result = MessageBox.Show(this, "确认删除语义模式'" + pattern.ToString() + "'?", "确认删除", MessageBoxButtons.OKCancel);
            if (result != DialogResult.OK) return;

            try
            {
                // The store is updated before the in-memory set and the list. If the store call
                // throws, the set and the row stay as they were.
                this.PatternSet.coSemanticPattern.DeletePattern(pattern);
                this.PatternSet.RemovePattern(pattern);

                this.listViewSemanticPatterns.Items.Remove(this.listViewSemanticPatterns.SelectedItems[0]);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.ToString());
            }
        }

        private void toolStripButtonClustering_Click(object sender, EventArgs e)
        {
            PatternClusterWindow clusterwindow = new PatternClusterWindow();
            // Opens modally and passes it no data from this window.
            clusterwindow.ShowDialog(this);
        }

        private void toolStripComboBoxPatternType_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Loads the set named by both combo boxes. Only a change of pattern type triggers this, so
        /// picking another knowledge set has no effect until a pattern type is chosen again.
        /// </summary>
        private void toolStripComboBoxPatternType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                string knowledgesetname = (string)this.toolStripComboBoxKnowledgeSet.SelectedItem;
                KnowledgeSet knowledgeset = Reference.GetKnowledgeSet(knowledgesetname);

                string patternsetname = (string)this.toolStripComboBoxPatternType.SelectedItem;
                this.PatternSet = knowledgeset.GetPatternSet(patternsetname);
                // The control is pointed at the new set before listing, so its edits go to the set
                // being shown.
                this.semanticPatternControl1.PatternSet = this.PatternSet;
                this.ShowAllPattern(this.PatternSet);
                // Cleared so that the detail pane does not keep showing a pattern from the
                // previous set.
                this.semanticPatternControl1.Pattern = null;
            }
            catch (Exception exp)
            {
                MessageBox.Show(this, exp.ToString());
            }
        }

        #region Pattern Support
        /// <summary>
        /// Saves edits made in the control through the current set. SetCoreRole saves only the core
        /// role, and PatternChanged saves the whole pattern and then refreshes the selected row.
        /// </summary>
        private void semanticPatternControl1_PatternEvent(object sender, PatternEventArgs e)
        {
            switch (e.EventType)
            {
                case PatternEventArgs.SemanticPatternEventType.SetCoreRole:
                    this.PatternSet.coSemanticPattern.SavePatternCoreRole(e.Pattern);
                    break;
                case PatternEventArgs.SemanticPatternEventType.PatternChanged:
                    this.PatternSet.coSemanticPattern.SavePattern(e.Pattern);
                    // The row is refreshed only when one is selected.
                    if (this.listViewSemanticPatterns.SelectedItems.Count == 0) break;
                    // Cells 1 to 3 (conception, pattern, type) are rewritten from the row's Tag.
                    // The id, the example and any later cells keep their old text.
                    ListViewItem item = this.listViewSemanticPatterns.SelectedItems[0];
                    SemanticPattern pattern = (SemanticPattern)item.Tag;
                    item.SubItems[1].Text = pattern.Conception;
                    item.SubItems[2].Text = pattern.Pattern;
                    item.SubItems[3].Text = pattern.Type.ToString();
                    break;
                default:
                    // Any other event type throws. Nothing here catches it, so it reaches the
                    // control that raised the event.
                    throw new Exception("Unhandeled!");
            }
        }
        #endregion

		
	}
}
