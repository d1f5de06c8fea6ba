/*
 * Builds a Windows Forms window for browsing one semantic pattern set and sending patterns to a
 * PatternRefiner. On load it fetches the set named "语义模式" and gives it to the search-tree control
 * and to the pattern editor control. The combo box can later swap in another set from
 * Reference.PatternManager. Three tabs (search tree, dictionary, ambiguities) each fill one shared
 * list view through ShowPattern, which stores the SemanticPattern in each row's Tag. Row selection
 * loads that pattern into the editor, and the editor's events save changes back through the set.
 * The PatternSet field is read by nearly every handler, so Load must succeed before the others can
 * work.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Pyramid;
using Telvenex.Mind;

namespace KnowledgeBase.Pattern
{
    public class PatternSearchTreeWindow : Form
    {
        /// <summary>
        /// Current pattern set. Load fills it and the combo box replaces it. Until Load succeeds it
        /// is null, and handlers that read it then fail with a NullReferenceException.
        /// </summary>
        Telvenex.Mind.Pattern.SemanticPatternSet PatternSet;

        /// <summary>
        /// Backing field for the KnowledgeSet property, which fills it on first use.
        /// </summary>
        KnowledgeSet _knowledgeSet;

        /// <summary>
        /// Owns the two context menus created with it, so Dispose releases them.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private PatternTreeControl patternTreeControl1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBoxPatternType;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.ListView listViewSemanticPatterns;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnType;
        private System.Windows.Forms.ColumnHeader columnExamples;
        private SemanticPatternControl semanticPatternControl1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripPatternTreeFromTree;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRefinePattern;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripPatternList;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemRefinePatternOnList;
        private System.Windows.Forms.ToolStripMenuItem disambiguateToolStripMenuItem;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TreeView treeViewPatternDictionary;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TreeView treeViewPatternAmbiguities;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ColumnHeader columnInstances;
        private System.Windows.Forms.ToolStripButton toolStripButtonRefresh;

         /// <summary>
         /// Only builds the controls; no pattern set is attached until the Load event runs.
         /// </summary>
         public  PatternSearchTreeWindow()
        {
            InitializeComponent();
        }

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
        /// Wires every event handler used below. The list view columns are added in the same order
        /// that ShowPattern adds sub-items, and the combo box items are the names passed to
        /// GetPatternSet. No combo item is preselected, so the box starts empty even though Load
        /// picks a set.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PatternSearchTreeWindow));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripComboBoxPatternType = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.contextMenuStripPatternTreeFromTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemRefinePattern = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.patternTreeControl1 = new PatternTreeControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.treeViewPatternDictionary = new System.Windows.Forms.TreeView();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.treeViewPatternAmbiguities = new System.Windows.Forms.TreeView();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.listViewSemanticPatterns = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnType = new System.Windows.Forms.ColumnHeader();
            this.columnInstances = new System.Windows.Forms.ColumnHeader();
            this.columnExamples = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStripPatternList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItemRefinePatternOnList = new System.Windows.Forms.ToolStripMenuItem();
            this.disambiguateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.semanticPatternControl1 = new SemanticPatternControl();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStrip1.SuspendLayout();
            this.contextMenuStripPatternTreeFromTree.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.contextMenuStripPatternList.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.toolStripComboBoxPatternType,
                this.toolStripButtonRefresh});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(668, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripComboBoxPatternType
            // 
            this.toolStripComboBoxPatternType.DropDownHeight = 150;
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
            // 
            // toolStripButtonRefresh
            // 
            this.toolStripButtonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRefresh.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonRefresh.Image")));
            this.toolStripButtonRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
            this.toolStripButtonRefresh.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonRefresh.Text = "Refresh";
            this.toolStripButtonRefresh.Click += new System.EventHandler(this.toolStripButtonRefresh_Click);
            // 
            // contextMenuStripPatternTreeFromTree
            // 
            this.contextMenuStripPatternTreeFromTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.toolStripMenuItemRefinePattern});
            this.contextMenuStripPatternTreeFromTree.Name = "contextMenuStrip1";
            this.contextMenuStripPatternTreeFromTree.Size = new System.Drawing.Size(155, 26);
            // 
            // toolStripMenuItemRefinePattern
            // 
            this.toolStripMenuItemRefinePattern.Name = "toolStripMenuItemRefinePattern";
            this.toolStripMenuItemRefinePattern.Size = new System.Drawing.Size(154, 22);
            this.toolStripMenuItemRefinePattern.Text = "Refine Pattern";
            this.toolStripMenuItemRefinePattern.Click += new System.EventHandler(this.toolStripMenuItemRefinePattern_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 25);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.tabControl1);
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(668, 484);
            this.splitContainer1.SplitterDistance = 246;
            this.splitContainer1.TabIndex = 2;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(246, 484);
            this.tabControl1.TabIndex = 1;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.patternTreeControl1);
            this.tabPage1.Location = new System.Drawing.Point(4, 21);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(238, 459);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Search Tree";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // patternTreeControl1
            // 
            this.patternTreeControl1.ContextMenuStrip = this.contextMenuStripPatternTreeFromTree;
            this.patternTreeControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.patternTreeControl1.Location = new System.Drawing.Point(3, 3);
            this.patternTreeControl1.Name = "patternTreeControl1";
            this.patternTreeControl1.PatternSet = null;
            this.patternTreeControl1.Size = new System.Drawing.Size(232, 453);
            this.patternTreeControl1.TabIndex = 0;
            this.patternTreeControl1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.patternTreeControl1_AfterSelect);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.treeViewPatternDictionary);
            this.tabPage2.Location = new System.Drawing.Point(4, 21);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(238, 459);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Dictionary";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // treeViewPatternDictionary
            // 
            this.treeViewPatternDictionary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewPatternDictionary.Location = new System.Drawing.Point(3, 3);
            this.treeViewPatternDictionary.Name = "treeViewPatternDictionary";
            this.treeViewPatternDictionary.Size = new System.Drawing.Size(232, 453);
            this.treeViewPatternDictionary.TabIndex = 0;
            this.treeViewPatternDictionary.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewPatternDictionary_AfterSelect);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.treeViewPatternAmbiguities);
            this.tabPage3.Location = new System.Drawing.Point(4, 21);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(238, 459);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Ambiguities";
            this.tabPage3.UseVisualStyleBackColor = true;
            this.tabPage3.Click += new System.EventHandler(this.tabPage3_Click);
            // 
            // treeViewPatternAmbiguities
            // 
            this.treeViewPatternAmbiguities.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewPatternAmbiguities.Location = new System.Drawing.Point(3, 3);
            this.treeViewPatternAmbiguities.Name = "treeViewPatternAmbiguities";
            this.treeViewPatternAmbiguities.Size = new System.Drawing.Size(232, 453);
            this.treeViewPatternAmbiguities.TabIndex = 1;
            this.treeViewPatternAmbiguities.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewPatternAmbiguities_AfterSelect);
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer2.Panel1.Controls.Add(this.listViewSemanticPatterns);
            this.splitContainer2.Panel2.Controls.Add(this.semanticPatternControl1);
            this.splitContainer2.Size = new System.Drawing.Size(418, 484);
            this.splitContainer2.SplitterDistance = 154;
            this.splitContainer2.TabIndex = 1;
            // 
            // listViewSemanticPatterns
            // 
            this.listViewSemanticPatterns.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                this.columnHeader1,
                this.columnHeader2,
                this.columnHeader3,
                this.columnType,
                this.columnInstances,
                this.columnExamples});
            this.listViewSemanticPatterns.ContextMenuStrip = this.contextMenuStripPatternList;
            this.listViewSemanticPatterns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewSemanticPatterns.FullRowSelect = true;
            this.listViewSemanticPatterns.GridLines = true;
            this.listViewSemanticPatterns.Location = new System.Drawing.Point(0, 0);
            this.listViewSemanticPatterns.Name = "listViewSemanticPatterns";
            this.listViewSemanticPatterns.Size = new System.Drawing.Size(418, 154);
            this.listViewSemanticPatterns.TabIndex = 1;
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
            // columnInstances
            // 
            this.columnInstances.Text = "Ins";
            this.columnInstances.Width = 40;
            // 
            // columnExamples
            // 
            this.columnExamples.Text = "Example";
            this.columnExamples.Width = 150;
            // 
            // contextMenuStripPatternList
            // 
            this.contextMenuStripPatternList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.ToolStripMenuItemRefinePatternOnList,
                this.disambiguateToolStripMenuItem});
            this.contextMenuStripPatternList.Name = "contextMenuStrip1";
            this.contextMenuStripPatternList.Size = new System.Drawing.Size(197, 48);
            // 
            // ToolStripMenuItemRefinePatternOnList
            // 
            this.ToolStripMenuItemRefinePatternOnList.Name = "ToolStripMenuItemRefinePatternOnList";
            this.ToolStripMenuItemRefinePatternOnList.Size = new System.Drawing.Size(196, 22);
            this.ToolStripMenuItemRefinePatternOnList.Text = "Refine Pattern";
            this.ToolStripMenuItemRefinePatternOnList.Click += new System.EventHandler(this.ToolStripMenuItemRefinePatternOnList_Click);
            // 
            // disambiguateToolStripMenuItem
            // 
            this.disambiguateToolStripMenuItem.Name = "disambiguateToolStripMenuItem";
            this.disambiguateToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.disambiguateToolStripMenuItem.Text = "Disambiguate Patterns";
            this.disambiguateToolStripMenuItem.Click += new System.EventHandler(this.disambiguateToolStripMenuItem_Click);
            // 
            // semanticPatternControl1
            // 
            this.semanticPatternControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.semanticPatternControl1.Location = new System.Drawing.Point(0, 0);
            this.semanticPatternControl1.Name = "semanticPatternControl1";
            this.semanticPatternControl1.Pattern = null;
            this.semanticPatternControl1.ReadOnly = false;
            this.semanticPatternControl1.Size = new System.Drawing.Size(418, 326);
            this.semanticPatternControl1.TabIndex = 0;
            this.semanticPatternControl1.PatternEvent += new PatternEventHandler(this.semanticPatternControl1_PatternEvent);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 509);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(668, 22);
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip1";
            this.statusStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.statusStrip1_ItemClicked);
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(131, 17);
            this.toolStripStatusLabel1.Text = "toolStripStatusLabel1";
            // 
            // PatternSearchTreeWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(668, 531);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "PatternSearchTreeWindow";
            this.Text = "PatternSearchTreeWindow";
            this.Load += new System.EventHandler(this.PatternSearchTreeWindow_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.contextMenuStripPatternTreeFromTree.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.contextMenuStripPatternList.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Attaches the default set to both controls and subscribes to its PatternEvent. On failure
        /// the error is only shown, the form stays open and PatternSet may still be null.
        /// </summary>
        private void PatternSearchTreeWindow_Load(object sender, EventArgs e)
        {
            try
            {
                PatternSet = KnowledgeSet.GetPatternSet("语义模式");
                PatternSet.PatternEvent += new PatternEventHandler(PatternSet_PatternEvent);
                semanticPatternControl1.PatternSet = PatternSet;
                patternTreeControl1.PatternSet = PatternSet;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.ToString());
            }
        }

        private void PatternSet_PatternEvent(object sender, PatternEventArgs e)
        {
        }

        /// <summary>
        /// The selected item text is used as the set name. Clearing the list and the editor stops
        /// rows from the old set from staying on screen. The editor control's own PatternSet is not
        /// reassigned here; the Refresh button does that.
        /// </summary>
        private void toolStripComboBoxPatternType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                string patternType = (string)toolStripComboBoxPatternType.SelectedItem;
                PatternSet = Reference.PatternManager.GetPatternSet(patternType);
                patternTreeControl1.PatternSet = PatternSet;
                listViewSemanticPatterns.Items.Clear();
                semanticPatternControl1.Pattern = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.ToString());
            }
        }

        /// <summary>
        /// Tabs 1 and 2 are rebuilt from scratch each time they are selected, so they always
        /// reflect the current PatternSet. Tab 0 needs nothing because the tree control already
        /// holds the set.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                switch (tabControl1.SelectedIndex)
                {
                    case 1:
                        ShowPatternDictionary();
                        break;
                    case 2:
                        ShowPatternAmbiguities();
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.ToString());
            }
        }

        /// <summary>
        /// Walks PatternAmbiguitiesList with the non-generic dictionary enumerator and casts each
        /// value to a list of patterns. Each node's label is the key, then the number of patterns
        /// with at least one instance, then the total. For example, key K with three patterns, two
        /// of which have InstanceNumber above zero, becomes "K/2of3".
        /// </summary>
        private void ShowPatternAmbiguities()
        {
            treeViewPatternAmbiguities.Nodes.Clear();
            System.Collections.IDictionaryEnumerator ie = PatternSet.PatternAmbiguitiesList.GetEnumerator();
            while (ie.MoveNext())
            {
                int hasinstance = 0;
                List<SemanticPattern> patterns = (List<SemanticPattern>)ie.Value;
                for (int i = 0; i < patterns.Count; i++)
                {
                    if (patterns[i].InstanceNumber > 0) hasinstance++;
                }

                // Keys holding a single pattern are not ambiguous and get no node. Their instance
                // count is computed first but then discarded.
                if (patterns.Count == 1) continue;
                TreeNode node = treeViewPatternAmbiguities.Nodes.Add(ie.Key + "/" + hasinstance + "of" + patterns.Count);
                // The list in Tag is what treeViewPatternAmbiguities_AfterSelect reads back.
                node.Tag = patterns;
            }
        }

        /// <summary>
        /// Builds two levels. Each key node is labelled key/count and tagged with its list, and
        /// each child is tagged with one pattern. A key with four patterns shows as "key/4" with
        /// four children. treeViewPatternDictionary_AfterSelect tells the levels apart by the type
        /// of Tag.
        /// </summary>
        private void ShowPatternDictionary()
        {
            treeViewPatternDictionary.Nodes.Clear();
            System.Collections.IDictionaryEnumerator ie = PatternSet.PatternDictionary.GetEnumerator();
            while (ie.MoveNext())
            {
                List<SemanticPattern> dictionaries = (List<SemanticPattern>)ie.Value;
                TreeNode node = treeViewPatternDictionary.Nodes.Add(ie.Key.ToString() + "/" + dictionaries.Count);
                node.Tag = dictionaries;
                for (int i = 0; i < dictionaries.Count; i++)
                {
                    TreeNode subnode = node.Nodes.Add(dictionaries[i].ToString());
                    subnode.Tag = dictionaries[i];
                }
            }
        }
        
        /// <summary>
        /// With EnableAmbiguity on, every pattern sharing the selected tree node is listed;
        /// otherwise only the node's own Pattern is listed, if it has one. The editor is emptied
        /// because the list now has no selected row.
        /// </summary>
        private void patternTreeControl1_AfterSelect(object sender, TreeViewEventArgs e)
         {
            try
            {
                listViewSemanticPatterns.Items.Clear();
                PatternTreeNode node = (PatternTreeNode)patternTreeControl1.SelectedNode.Tag;

                if (PatternSet.EnableAmbiguity)
                {
                    for (int i = 0; i < node.AmbiguousPatterns.Count; i++)
                    {
                        ShowPattern(node.AmbiguousPatterns[i], listViewSemanticPatterns);
                    }
                }
                else
                {
                    if (node.Pattern != null) ShowPattern(node.Pattern, listViewSemanticPatterns);
                }
                semanticPatternControl1.Pattern = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.ToString());
            }
        }

        /// <summary>
        /// Appends one row. The sub-item order (id, conception, pattern, type, instance count,
        /// example) must match the columns and the indexes used in
        /// semanticPatternControl1_PatternEvent.
        /// </summary>
        private void ShowPattern(SemanticPattern pattern, ListView listview)
        {

            ListViewItem lvitem = listview.Items.Add(pattern.PatternId.ToString());
            lvitem.SubItems.Add(pattern.Conception);
            lvitem.SubItems.Add(pattern.Pattern);
            lvitem.SubItems.Add(pattern.Type.ToString());
            // The instance count is the number of outgoing edges from this pattern through the
            // pattern relation node. A null result is shown as 0.
            List<Pyramid.Edge> edges = pattern.GetEdges(Semantics.Context.SpecialNodes.RelationNodeInstance_Pattern, Pyramid.Edge.EdgeDirection.Out, false);
            if (edges == null) lvitem.SubItems.Add("0");
            else lvitem.SubItems.Add(edges.Count.ToString());
            lvitem.SubItems.Add(pattern.Example);
            // Later handlers recover the pattern from this Tag rather than from the row text.
            lvitem.Tag = pattern;

        }

        /// <summary>
        /// SelectedIndexChanged also fires when the selection is cleared, hence the early return.
        /// Only the first selected row is used.
        /// </summary>
        private void listViewSemanticPatterns_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewSemanticPatterns.SelectedItems.Count <= 0 ) return;

            try
            {
                SemanticPattern sp = (SemanticPattern)listViewSemanticPatterns.SelectedItems[0].Tag;
                // For the Propbank set the editor is left untouched, so it keeps whatever pattern
                // it showed before.
                if (PatternSet.PatternType == "Propbank")
                {
                }
                else
                {
                    semanticPatternControl1.Pattern = sp;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.ToString());
            }
        }
        
        /// <summary>
        /// Reads Reference.KnowledgeSet on first use and caches it; a null result is not cached, so
        /// it is read again on the next access.
        /// </summary>
        private KnowledgeSet KnowledgeSet
        {
            get
            {
                if (_knowledgeSet == null) _knowledgeSet = Reference.KnowledgeSet;
                return _knowledgeSet;

            }
        }
        #region 模式精化

        /// <summary>
        /// Refines every ambiguous pattern attached to the selected tree node, not just that node's
        /// own pattern.
        /// </summary>
        private void toolStripMenuItemRefinePattern_Click(object sender, EventArgs e)
        {
            if (patternTreeControl1.SelectedNode == null)
            {
                MessageBox.Show(this, "请选择一个节点!");
                return;
            }
            PatternTreeNode rpNode = (PatternTreeNode)patternTreeControl1.SelectedNode.Tag;
            PatternRefiner pr = new PatternRefiner(KnowledgeSet, PatternSet);
            pr.Refine(rpNode.AmbiguousPatterns);
        }

        /// <summary>
        /// Refines only the first selected row's pattern.
        /// </summary>
        private void ToolStripMenuItemRefinePatternOnList_Click(object sender, EventArgs e)
        {
            if (listViewSemanticPatterns.SelectedItems.Count <= 0) return;
            
            try
            {
                SemanticPattern pattern = (SemanticPattern)listViewSemanticPatterns.SelectedItems[0].Tag;     
                PatternRefiner pr = new PatternRefiner(KnowledgeSet, PatternSet);
                pr.Refine(pattern);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.ToString());
            }
        }
        
        /// <summary>
        /// Sends all selected rows together. With nothing selected an empty list is passed to
        /// Disambiguate.
        /// </summary>
        private void disambiguateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                List<SemanticPattern> patternList = new List<SemanticPattern>();
                for (int i = 0; i < listViewSemanticPatterns.SelectedItems.Count; i++)
                {
                    patternList.Add((SemanticPattern)listViewSemanticPatterns.SelectedItems[i].Tag);
                }
                PatternRefiner pr = new PatternRefiner(KnowledgeSet, PatternSet);
                pr.Disambiguate(patternList);

            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.ToString());
            }
        }


        #endregion

        /// <summary>
        /// A key node lists its own patterns. A pattern leaf is looked up in the set's search tree,
        /// and the AmbiguousPatterns of the tree node found there are listed instead.
        /// </summary>
        private void treeViewPatternDictionary_AfterSelect(object sender, TreeViewEventArgs e)
        {
            listViewSemanticPatterns.Items.Clear();
            if (this.treeViewPatternDictionary.SelectedNode.Tag is List<SemanticPattern>)
            {
                List<SemanticPattern> patterns = (List<SemanticPattern>)(this.treeViewPatternDictionary.SelectedNode.Tag);
                for (int i = 0; i < patterns.Count; i++)
                {
                    ShowPattern(patterns[i], listViewSemanticPatterns);
                }
            }
            else if (this.treeViewPatternDictionary.SelectedNode.Tag is SemanticPattern)
            {
                SemanticPattern sp = (SemanticPattern)this.treeViewPatternDictionary.SelectedNode.Tag;
                PatternTreeNode patternTreeNode = PatternSet.GetPatternTreeNode(sp);
                for (int i = 0; i < patternTreeNode.AmbiguousPatterns.Count; i++)
                {
                    ShowPattern(patternTreeNode.AmbiguousPatterns[i], listViewSemanticPatterns);
                }
            }
        }

        private void tabPage3_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Top-level nodes are the only ones created, and each is tagged with a list, so every
        /// selection lists that group's patterns.
        /// </summary>
        private void treeViewPatternAmbiguities_AfterSelect(object sender, TreeViewEventArgs e)
        {
            listViewSemanticPatterns.Items.Clear();
            if (this.treeViewPatternAmbiguities.SelectedNode.Tag is List<SemanticPattern>)
            {
                List<SemanticPattern> patterns = (List<SemanticPattern>)(this.treeViewPatternAmbiguities.SelectedNode.Tag);
                for (int i = 0; i < patterns.Count; i++)
                {
                    ShowPattern(patterns[i], listViewSemanticPatterns);
                }
            }
        }

        private void statusStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        /// <summary>
        /// Reassigns the current set to both controls so they reload from it. This is also how the
        /// editor receives a set chosen in the combo box.
        /// </summary>
        private void toolStripButtonRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                semanticPatternControl1.PatternSet = PatternSet;
                patternTreeControl1.PatternSet = PatternSet;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.ToString());
            }
        }

        /// <summary>
        /// Saves each editor change through the set's coSemanticPattern. SetCoreRole saves only the
        /// core role, while PatternChanged saves the whole pattern and then refreshes the selected
        /// row.
        /// </summary>
        private void semanticPatternControl1_PatternEvent(object sender, PatternEventArgs e)
        {
            switch(e.EventType)
            {
                case PatternEventArgs.SemanticPatternEventType.SetCoreRole:
                    PatternSet.coSemanticPattern.SavePatternCoreRole(e.Pattern);
                    break;
                case PatternEventArgs.SemanticPatternEventType.PatternChanged:
                    PatternSet.coSemanticPattern.SavePattern(e.Pattern);
                    // The row is refreshed only when one is selected. The row's Tag is the pattern that was
                    // edited. Sub-items follow ShowPattern's order: 0 id, 1 conception, 2 pattern,
                    // 3 type, 4 instance count, 5 example. Only 1 to 3 are refreshed here, so the
                    // id, count and example keep their earlier text.
                    if (listViewSemanticPatterns.SelectedItems.Count <= 0) break;
                    ListViewItem lvitem = listViewSemanticPatterns.SelectedItems[0];
                    SemanticPattern item = (SemanticPattern)lvitem.Tag;
                    lvitem.SubItems[1].Text = item.Conception;
                    lvitem.SubItems[2].Text = item.Pattern;
                    lvitem.SubItems[3].Text = item.Type.ToString();
                    break;
                default:
                    // Any other event type throws, and the exception goes back to whatever code
                    // raised the editor's event.
                    throw new Exception("Unhandeled!");

            }
        }
    }
}
