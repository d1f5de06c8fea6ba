/*
 * Shows the corpus held by the shared knowledge set as a sentence list and lets the user inspect,
 * parse and calibrate the selected sentences. Load fills the list from the corpus semantic nodes
 * and stores each node in its item's Tag, where every later handler reads it back. Selecting a
 * sentence puts its node in the stored tree view and also in tabControl2.Tag, which the XML tab
 * reads when it is opened. The context menu hands the selection to a semantic parser or a
 * calibrating corpus processor, both built on the KnowledgeSet field, so Load must have found a
 * knowledge set first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Semantics.Base;
using KnowledgeBase;

namespace Semantics.Semantic {
    public class SemanticCorpusWindow : Form {
        private ToolStrip toolStrip1;
        private ToolStripComboBox toolStripComboBoxSearchMode;
        private ToolStripComboBox toolStripComboBoxSeachText;
        private ToolStripButton toolStripButtonSearch;
        private ToolStripLabel toolStripLabelSentenceNumber;
        private ToolStripComboBox toolStripComboBoxPhenomenon;
        private ToolStripButton toolStripButtonTELRARASave;
        private ToolStripButton toolStripButtonInport;
        private ToolStripComboBox toolStripComboBoxGrammarType;
        private ToolStripButton toolStripButtonClinchSentence;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabelProgress;
        private ToolStripProgressBar toolStripProgressBar1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripStatusLabel toolStripStatusLabelCurrentSentenceId;
        private SplitContainer splitContainer1;
        private TabControl tabControl2;
        private TabPage tabPageTELRARA;
        private SplitContainer splitContainer3;
        private TELRARA.ConceptionUserControl semanticNodeUserControlStored;
        private Label label7;
        private TELRARA.SemanticTreeUserControl semanticTreeUserControlStored;
        private ToolStrip toolStrip2;
        private ToolStripLabel toolStripLabel1;
        private ToolStripButton toolStripButtonSaveStoredTree;
        private TELRARA.ConceptionUserControl semanticNodeUserControlGenerated;
        private Label label6;
        private TELRARA.SemanticTreeUserControl semanticTreeUserControlGenerated;
        private Panel panel3;
        private Button buttonLearnPattern;
        private Label label5;
        private ListView listViewCorpus;
        private ColumnHeader columnId;
        private ColumnHeader columnSentence;
        private ContextMenuStrip contextMenuStripSentence;
        private ToolStripMenuItem semanticParseGroupToolStripMenuItem;
        private ToolStripMenuItem semanticParseToolStripMenuItem;
        private ToolStripMenuItem semanticCalibrateToolStripMenuItem;
        private ToolStripMenuItem semanticSegmentToolStripMenuItem;
        private ToolStripMenuItem learnNamedEntitiesToolStripMenuItem;
        private ToolStripMenuItem learnVocabularyToolStripMenuItem;
        private ToolStripMenuItem recognizeEntitiesToolStripMenuItem;
        private ToolStripMenuItem ToolStripMenuItemAnnotate;
        private TabPage tabPageXML;
        private TextBox textBoxXML;
        private Panel panel1;
        private Button buttonCreateWord;
        private Button buttonAdjustAll;
        private Button buttonAdjust;
        private Button buttonCompareAll;
        private Button buttonAnalyzeAll;
        private Button buttonRetrieveRules;
        private TabPage tabPage1;
        private TextBox textBoxCaliberationXML;
        /// <summary>
        /// Copied from Reference.KnowledgeSet in Load and passed to every parser and corpus
        /// processor this window creates.
        /// </summary>
        private KnowledgeSet KnowledgeSet;

        /// <summary>
        /// Frees the components container, which owns the sentence context menu, and then lets the
        /// base form dispose its child controls.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if ( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Builds every control and wires the handlers that drive this window: list selection, the
        /// Parse, Calibrate and Segment menu items, the tab change and the form Load. The
        /// constructor calls it before anything else runs.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( SemanticCorpusWindow ) );
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripComboBoxSearchMode = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripComboBoxSeachText = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripButtonSearch = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabelSentenceNumber = new System.Windows.Forms.ToolStripLabel();
            this.toolStripComboBoxPhenomenon = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripButtonTELRARASave = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonInport = new System.Windows.Forms.ToolStripButton();
            this.toolStripComboBoxGrammarType = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripButtonClinchSentence = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelProgress = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelCurrentSentenceId = new System.Windows.Forms.ToolStripStatusLabel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.listViewCorpus = new System.Windows.Forms.ListView();
            this.columnId = ( (System.Windows.Forms.ColumnHeader)( new System.Windows.Forms.ColumnHeader() ) );
            this.columnSentence = ( (System.Windows.Forms.ColumnHeader)( new System.Windows.Forms.ColumnHeader() ) );
            this.contextMenuStripSentence = new System.Windows.Forms.ContextMenuStrip( this.components );
            this.semanticParseGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.semanticParseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.semanticCalibrateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.semanticSegmentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.learnNamedEntitiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.learnVocabularyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.recognizeEntitiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemAnnotate = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl2 = new System.Windows.Forms.TabControl();
            this.tabPageTELRARA = new System.Windows.Forms.TabPage();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.semanticNodeUserControlStored = new Semantics.TELRARA.ConceptionUserControl();
            this.label7 = new System.Windows.Forms.Label();
            this.semanticTreeUserControlStored = new Semantics.TELRARA.SemanticTreeUserControl();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonSaveStoredTree = new System.Windows.Forms.ToolStripButton();
            this.semanticNodeUserControlGenerated = new Semantics.TELRARA.ConceptionUserControl();
            this.label6 = new System.Windows.Forms.Label();
            this.semanticTreeUserControlGenerated = new Semantics.TELRARA.SemanticTreeUserControl();
            this.panel3 = new System.Windows.Forms.Panel();
            this.buttonLearnPattern = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.tabPageXML = new System.Windows.Forms.TabPage();
            this.textBoxXML = new System.Windows.Forms.TextBox();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.textBoxCaliberationXML = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonCreateWord = new System.Windows.Forms.Button();
            this.buttonAdjustAll = new System.Windows.Forms.Button();
            this.buttonAdjust = new System.Windows.Forms.Button();
            this.buttonCompareAll = new System.Windows.Forms.Button();
            this.buttonAnalyzeAll = new System.Windows.Forms.Button();
            this.buttonRetrieveRules = new System.Windows.Forms.Button();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.contextMenuStripSentence.SuspendLayout();
            this.tabControl2.SuspendLayout();
            this.tabPageTELRARA.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tabPageXML.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            //
            // toolStrip1
            //
            this.toolStrip1.Items.AddRange( new System.Windows.Forms.ToolStripItem[ ] {
            this.toolStripComboBoxSearchMode,
            this.toolStripComboBoxSeachText,
            this.toolStripButtonSearch,
            this.toolStripLabelSentenceNumber,
            this.toolStripComboBoxPhenomenon,
            this.toolStripButtonTELRARASave,
            this.toolStripButtonInport,
            this.toolStripComboBoxGrammarType,
            this.toolStripButtonClinchSentence} );
            this.toolStrip1.Location = new System.Drawing.Point( 0, 0 );
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size( 904, 25 );
            this.toolStrip1.TabIndex = 3;
            this.toolStrip1.Text = "toolStrip1";
            //
            // toolStripComboBoxSearchMode
            //
            this.toolStripComboBoxSearchMode.Items.AddRange( new object[ ] {
            "文字搜索",
            "规则搜索",
            "词串模式搜索",
            "语句来源过滤",
            "规则右侧模式搜索",
            "节点类型搜索",
            "语法现象过滤",
            "SQL条件搜索"} );
            this.toolStripComboBoxSearchMode.Name = "toolStripComboBoxSearchMode";
            this.toolStripComboBoxSearchMode.Size = new System.Drawing.Size( 100, 25 );
            //
            // toolStripComboBoxSeachText
            //
            this.toolStripComboBoxSeachText.Name = "toolStripComboBoxSeachText";
            this.toolStripComboBoxSeachText.Size = new System.Drawing.Size( 300, 25 );
            //
            // toolStripButtonSearch
            //
            this.toolStripButtonSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSearch.Image = ( (System.Drawing.Image)( resources.GetObject( "toolStripButtonSearch.Image" ) ) );
            this.toolStripButtonSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSearch.Name = "toolStripButtonSearch";
            this.toolStripButtonSearch.Size = new System.Drawing.Size( 23, 22 );
            this.toolStripButtonSearch.Text = "toolStripButtonSearch";
            //
            // toolStripLabelSentenceNumber
            //
            this.toolStripLabelSentenceNumber.Name = "toolStripLabelSentenceNumber";
            this.toolStripLabelSentenceNumber.Size = new System.Drawing.Size( 0, 22 );
            //
            // toolStripComboBoxPhenomenon
            //
            this.toolStripComboBoxPhenomenon.Name = "toolStripComboBoxPhenomenon";
            this.toolStripComboBoxPhenomenon.Size = new System.Drawing.Size( 180, 25 );
            //
            // toolStripButtonTELRARASave
            //
            this.toolStripButtonTELRARASave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonTELRARASave.Image = ( (System.Drawing.Image)( resources.GetObject( "toolStripButtonTELRARASave.Image" ) ) );
            this.toolStripButtonTELRARASave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonTELRARASave.Name = "toolStripButtonTELRARASave";
            this.toolStripButtonTELRARASave.Size = new System.Drawing.Size( 23, 22 );
            this.toolStripButtonTELRARASave.Text = "保存并应用";
            //
            // toolStripButtonInport
            //
            this.toolStripButtonInport.Image = ( (System.Drawing.Image)( resources.GetObject( "toolStripButtonInport.Image" ) ) );
            this.toolStripButtonInport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonInport.Name = "toolStripButtonInport";
            this.toolStripButtonInport.Size = new System.Drawing.Size( 67, 22 );
            this.toolStripButtonInport.Text = "导入CTB";
            this.toolStripButtonInport.ToolTipText = "按文件导入ChineseTreeBank";
            //
            // toolStripComboBoxGrammarType
            //
            this.toolStripComboBoxGrammarType.Items.AddRange( new object[ ] {
            "PCFG",
            "PCSG",
            "PCSG-",
            "PCSG+",
            "PCSG+-"} );
            this.toolStripComboBoxGrammarType.Name = "toolStripComboBoxGrammarType";
            this.toolStripComboBoxGrammarType.Size = new System.Drawing.Size( 121, 25 );
            //
            // toolStripButtonClinchSentence
            //
            this.toolStripButtonClinchSentence.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonClinchSentence.Image = ( (System.Drawing.Image)( resources.GetObject( "toolStripButtonClinchSentence.Image" ) ) );
            this.toolStripButtonClinchSentence.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonClinchSentence.Name = "toolStripButtonClinchSentence";
            this.toolStripButtonClinchSentence.Size = new System.Drawing.Size( 23, 22 );
            this.toolStripButtonClinchSentence.Text = "toolStripButton1";
            this.toolStripButtonClinchSentence.ToolTipText = "Clinch Sentence";
            //
            // statusStrip1
            //
            this.statusStrip1.Items.AddRange( new System.Windows.Forms.ToolStripItem[ ] {
            this.toolStripStatusLabelProgress,
            this.toolStripProgressBar1,
            this.toolStripStatusLabel1,
            this.toolStripStatusLabelCurrentSentenceId} );
            this.statusStrip1.Location = new System.Drawing.Point( 0, 477 );
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size( 904, 26 );
            this.statusStrip1.TabIndex = 4;
            this.statusStrip1.Text = "statusStrip1";
            //
            // toolStripStatusLabelProgress
            //
            this.toolStripStatusLabelProgress.BorderSides = ( (System.Windows.Forms.ToolStripStatusLabelBorderSides)( ( ( ( System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top )
                        | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right )
                        | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom ) ) );
            this.toolStripStatusLabelProgress.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.toolStripStatusLabelProgress.Name = "toolStripStatusLabelProgress";
            this.toolStripStatusLabelProgress.Size = new System.Drawing.Size( 57, 21 );
            this.toolStripStatusLabelProgress.Text = "Progress";
            //
            // toolStripProgressBar1
            //
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size( 100, 20 );
            //
            // toolStripStatusLabel1
            //
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size( 65, 21 );
            this.toolStripStatusLabel1.Text = "当前语句ID";
            //
            // toolStripStatusLabelCurrentSentenceId
            //
            this.toolStripStatusLabelCurrentSentenceId.BorderSides = ( (System.Windows.Forms.ToolStripStatusLabelBorderSides)( ( ( ( System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top )
                        | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right )
                        | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom ) ) );
            this.toolStripStatusLabelCurrentSentenceId.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.toolStripStatusLabelCurrentSentenceId.Name = "toolStripStatusLabelCurrentSentenceId";
            this.toolStripStatusLabelCurrentSentenceId.Size = new System.Drawing.Size( 63, 21 );
            this.toolStripStatusLabelCurrentSentenceId.Text = "CuurentId";
            //
            // splitContainer1
            //
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point( 0, 25 );
            this.splitContainer1.Name = "splitContainer1";
            //
            // splitContainer1.Panel1
            //
            this.splitContainer1.Panel1.Controls.Add( this.listViewCorpus );
            //
            // splitContainer1.Panel2
            //
            this.splitContainer1.Panel2.Controls.Add( this.tabControl2 );
            this.splitContainer1.Panel2.Controls.Add( this.panel1 );
            this.splitContainer1.Size = new System.Drawing.Size( 904, 452 );
            this.splitContainer1.SplitterDistance = 386;
            this.splitContainer1.TabIndex = 5;
            //
            // listViewCorpus
            //
            this.listViewCorpus.Columns.AddRange( new System.Windows.Forms.ColumnHeader[ ] {
            this.columnId,
            this.columnSentence} );
            this.listViewCorpus.ContextMenuStrip = this.contextMenuStripSentence;
            this.listViewCorpus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewCorpus.Font = new System.Drawing.Font( "宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 134 ) ) );
            this.listViewCorpus.FullRowSelect = true;
            this.listViewCorpus.GridLines = true;
            this.listViewCorpus.Location = new System.Drawing.Point( 0, 0 );
            this.listViewCorpus.Name = "listViewCorpus";
            this.listViewCorpus.Size = new System.Drawing.Size( 386, 452 );
            this.listViewCorpus.TabIndex = 3;
            this.listViewCorpus.UseCompatibleStateImageBehavior = false;
            this.listViewCorpus.View = System.Windows.Forms.View.Details;
            this.listViewCorpus.SelectedIndexChanged += new System.EventHandler( this.listViewCorpus_SelectedIndexChanged );
            //
            // columnId
            //
            this.columnId.Text = "Id";
            //
            // columnSentence
            //
            this.columnSentence.Text = "Sentence";
            this.columnSentence.Width = 200;
            //
            // contextMenuStripSentence
            //
            this.contextMenuStripSentence.Items.AddRange( new System.Windows.Forms.ToolStripItem[ ] {
            this.semanticParseGroupToolStripMenuItem,
            this.learnNamedEntitiesToolStripMenuItem,
            this.learnVocabularyToolStripMenuItem,
            this.recognizeEntitiesToolStripMenuItem,
            this.ToolStripMenuItemAnnotate} );
            this.contextMenuStripSentence.Name = "contextMenuStrip1";
            this.contextMenuStripSentence.Size = new System.Drawing.Size( 179, 114 );
            this.contextMenuStripSentence.Text = "句组快捷菜单";
            //
            // semanticParseGroupToolStripMenuItem
            //
            this.semanticParseGroupToolStripMenuItem.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[ ] {
            this.semanticParseToolStripMenuItem,
            this.semanticCalibrateToolStripMenuItem,
            this.semanticSegmentToolStripMenuItem} );
            this.semanticParseGroupToolStripMenuItem.Name = "semanticParseGroupToolStripMenuItem";
            this.semanticParseGroupToolStripMenuItem.Size = new System.Drawing.Size( 178, 22 );
            this.semanticParseGroupToolStripMenuItem.Text = "SemanticParse";
            //
            // semanticParseToolStripMenuItem
            //
            this.semanticParseToolStripMenuItem.Name = "semanticParseToolStripMenuItem";
            this.semanticParseToolStripMenuItem.Size = new System.Drawing.Size( 124, 22 );
            this.semanticParseToolStripMenuItem.Text = "Parse";
            this.semanticParseToolStripMenuItem.Click += new System.EventHandler( this.semanticParseToolStripMenuItem_Click );
            //
            // semanticCalibrateToolStripMenuItem
            //
            this.semanticCalibrateToolStripMenuItem.Name = "semanticCalibrateToolStripMenuItem";
            this.semanticCalibrateToolStripMenuItem.Size = new System.Drawing.Size( 124, 22 );
            this.semanticCalibrateToolStripMenuItem.Text = "Calibrate";
            this.semanticCalibrateToolStripMenuItem.Click += new System.EventHandler( this.semanticCalibrateToolStripMenuItem_Click );
            //
            // semanticSegmentToolStripMenuItem
            //
            this.semanticSegmentToolStripMenuItem.Name = "semanticSegmentToolStripMenuItem";
            this.semanticSegmentToolStripMenuItem.Size = new System.Drawing.Size( 124, 22 );
            this.semanticSegmentToolStripMenuItem.Text = "Segment";
            this.semanticSegmentToolStripMenuItem.Click += new System.EventHandler( this.semanticSegmentToolStripMenuItem_Click );
            //
            // learnNamedEntitiesToolStripMenuItem
            //
            this.learnNamedEntitiesToolStripMenuItem.Name = "learnNamedEntitiesToolStripMenuItem";
            this.learnNamedEntitiesToolStripMenuItem.Size = new System.Drawing.Size( 178, 22 );
            this.learnNamedEntitiesToolStripMenuItem.Text = "LearnNamedEntities";
            //
            // learnVocabularyToolStripMenuItem
            //
            this.learnVocabularyToolStripMenuItem.Name = "learnVocabularyToolStripMenuItem";
            this.learnVocabularyToolStripMenuItem.Size = new System.Drawing.Size( 178, 22 );
            this.learnVocabularyToolStripMenuItem.Text = "Learn Vocabulary";
            //
            // recognizeEntitiesToolStripMenuItem
            //
            this.recognizeEntitiesToolStripMenuItem.Name = "recognizeEntitiesToolStripMenuItem";
            this.recognizeEntitiesToolStripMenuItem.Size = new System.Drawing.Size( 178, 22 );
            this.recognizeEntitiesToolStripMenuItem.Text = "RecognizeEntities";
            //
            // ToolStripMenuItemAnnotate
            //
            this.ToolStripMenuItemAnnotate.Name = "ToolStripMenuItemAnnotate";
            this.ToolStripMenuItemAnnotate.Size = new System.Drawing.Size( 178, 22 );
            this.ToolStripMenuItemAnnotate.Text = "标注";
            this.ToolStripMenuItemAnnotate.ToolTipText = "半自动标注语句";
            //
            // tabControl2
            //
            this.tabControl2.Controls.Add( this.tabPageTELRARA );
            this.tabControl2.Controls.Add( this.tabPageXML );
            this.tabControl2.Controls.Add( this.tabPage1 );
            this.tabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl2.Location = new System.Drawing.Point( 0, 0 );
            this.tabControl2.Name = "tabControl2";
            this.tabControl2.SelectedIndex = 0;
            this.tabControl2.Size = new System.Drawing.Size( 514, 421 );
            this.tabControl2.TabIndex = 3;
            this.tabControl2.SelectedIndexChanged += new System.EventHandler( this.tabControl2_SelectedIndexChanged );
            //
            // tabPageTELRARA
            //
            this.tabPageTELRARA.Controls.Add( this.splitContainer3 );
            this.tabPageTELRARA.Location = new System.Drawing.Point( 4, 22 );
            this.tabPageTELRARA.Name = "tabPageTELRARA";
            this.tabPageTELRARA.Padding = new System.Windows.Forms.Padding( 3 );
            this.tabPageTELRARA.Size = new System.Drawing.Size( 506, 395 );
            this.tabPageTELRARA.TabIndex = 0;
            this.tabPageTELRARA.Text = "TELRARA";
            this.tabPageTELRARA.UseVisualStyleBackColor = true;
            //
            // splitContainer3
            //
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point( 3, 3 );
            this.splitContainer3.Name = "splitContainer3";
            //
            // splitContainer3.Panel1
            //
            this.splitContainer3.Panel1.Controls.Add( this.semanticNodeUserControlStored );
            this.splitContainer3.Panel1.Controls.Add( this.label7 );
            this.splitContainer3.Panel1.Controls.Add( this.semanticTreeUserControlStored );
            this.splitContainer3.Panel1.Controls.Add( this.toolStrip2 );
            //
            // splitContainer3.Panel2
            //
            this.splitContainer3.Panel2.Controls.Add( this.semanticNodeUserControlGenerated );
            this.splitContainer3.Panel2.Controls.Add( this.label6 );
            this.splitContainer3.Panel2.Controls.Add( this.semanticTreeUserControlGenerated );
            this.splitContainer3.Panel2.Controls.Add( this.panel3 );
            this.splitContainer3.Size = new System.Drawing.Size( 500, 389 );
            this.splitContainer3.SplitterDistance = 248;
            this.splitContainer3.TabIndex = 1;
            //
            // semanticNodeUserControlStored
            //
            this.semanticNodeUserControlStored.Dock = System.Windows.Forms.DockStyle.Fill;
            this.semanticNodeUserControlStored.ImageIndex = 0;
            this.semanticNodeUserControlStored.Location = new System.Drawing.Point( 0, 449 );
            this.semanticNodeUserControlStored.Name = "semanticNodeUserControlStored";
            this.semanticNodeUserControlStored.SelectedImageIndex = 0;
            this.semanticNodeUserControlStored.Size = new System.Drawing.Size( 248, 0 );
            this.semanticNodeUserControlStored.TabIndex = 0;
            //
            // label7
            //
            this.label7.AutoSize = true;
            this.label7.Dock = System.Windows.Forms.DockStyle.Top;
            this.label7.Location = new System.Drawing.Point( 0, 437 );
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size( 89, 12 );
            this.label7.TabIndex = 3;
            this.label7.Text = "存储的语义节点";
            //
            // semanticTreeUserControlStored
            //
            this.semanticTreeUserControlStored.AllowDragAway = true;
            this.semanticTreeUserControlStored.AllowDrop = true;
            this.semanticTreeUserControlStored.Dock = System.Windows.Forms.DockStyle.Top;
            this.semanticTreeUserControlStored.Location = new System.Drawing.Point( 0, 25 );
            this.semanticTreeUserControlStored.Name = "semanticTreeUserControlStored";
            this.semanticTreeUserControlStored.ReadOnly = false;
            this.semanticTreeUserControlStored.RootNode = null;
            this.semanticTreeUserControlStored.SentenceId = -1;
            this.semanticTreeUserControlStored.Size = new System.Drawing.Size( 248, 412 );
            this.semanticTreeUserControlStored.TabIndex = 2;
            //
            // toolStrip2
            //
            this.toolStrip2.Items.AddRange( new System.Windows.Forms.ToolStripItem[ ] {
            this.toolStripLabel1,
            this.toolStripButtonSaveStoredTree} );
            this.toolStrip2.Location = new System.Drawing.Point( 0, 0 );
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size( 248, 25 );
            this.toolStrip2.TabIndex = 4;
            this.toolStrip2.Text = "toolStrip2";
            //
            // toolStripLabel1
            //
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size( 77, 22 );
            this.toolStripLabel1.Text = "存储的语义树";
            //
            // toolStripButtonSaveStoredTree
            //
            this.toolStripButtonSaveStoredTree.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSaveStoredTree.Image = ( (System.Drawing.Image)( resources.GetObject( "toolStripButtonSaveStoredTree.Image" ) ) );
            this.toolStripButtonSaveStoredTree.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSaveStoredTree.Name = "toolStripButtonSaveStoredTree";
            this.toolStripButtonSaveStoredTree.Size = new System.Drawing.Size( 23, 22 );
            this.toolStripButtonSaveStoredTree.Text = "保存并应用";
            //
            // semanticNodeUserControlGenerated
            //
            this.semanticNodeUserControlGenerated.Dock = System.Windows.Forms.DockStyle.Fill;
            this.semanticNodeUserControlGenerated.ImageIndex = 0;
            this.semanticNodeUserControlGenerated.Location = new System.Drawing.Point( 0, 436 );
            this.semanticNodeUserControlGenerated.Name = "semanticNodeUserControlGenerated";
            this.semanticNodeUserControlGenerated.SelectedImageIndex = 0;
            this.semanticNodeUserControlGenerated.Size = new System.Drawing.Size( 248, 0 );
            this.semanticNodeUserControlGenerated.TabIndex = 0;
            //
            // label6
            //
            this.label6.AutoSize = true;
            this.label6.Dock = System.Windows.Forms.DockStyle.Top;
            this.label6.Location = new System.Drawing.Point( 0, 424 );
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size( 53, 12 );
            this.label6.TabIndex = 2;
            this.label6.Text = "语义节点";
            //
            // semanticTreeUserControlGenerated
            //
            this.semanticTreeUserControlGenerated.AllowDragAway = false;
            this.semanticTreeUserControlGenerated.Dock = System.Windows.Forms.DockStyle.Top;
            this.semanticTreeUserControlGenerated.Location = new System.Drawing.Point( 0, 25 );
            this.semanticTreeUserControlGenerated.Name = "semanticTreeUserControlGenerated";
            this.semanticTreeUserControlGenerated.ReadOnly = true;
            this.semanticTreeUserControlGenerated.RootNode = null;
            this.semanticTreeUserControlGenerated.SentenceId = -1;
            this.semanticTreeUserControlGenerated.Size = new System.Drawing.Size( 248, 399 );
            this.semanticTreeUserControlGenerated.TabIndex = 3;
            //
            // panel3
            //
            this.panel3.Controls.Add( this.buttonLearnPattern );
            this.panel3.Controls.Add( this.label5 );
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point( 0, 0 );
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size( 248, 25 );
            this.panel3.TabIndex = 5;
            //
            // buttonLearnPattern
            //
            this.buttonLearnPattern.Location = new System.Drawing.Point( 149, 1 );
            this.buttonLearnPattern.Name = "buttonLearnPattern";
            this.buttonLearnPattern.Size = new System.Drawing.Size( 101, 22 );
            this.buttonLearnPattern.TabIndex = 4;
            this.buttonLearnPattern.Text = "学习模式";
            this.buttonLearnPattern.UseVisualStyleBackColor = true;
            //
            // label5
            //
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point( 3, 3 );
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size( 113, 12 );
            this.label5.TabIndex = 1;
            this.label5.Text = "Semantic分析语义树";
            //
            // tabPageXML
            //
            this.tabPageXML.Controls.Add( this.textBoxXML );
            this.tabPageXML.Location = new System.Drawing.Point( 4, 22 );
            this.tabPageXML.Name = "tabPageXML";
            this.tabPageXML.Padding = new System.Windows.Forms.Padding( 3 );
            this.tabPageXML.Size = new System.Drawing.Size( 506, 395 );
            this.tabPageXML.TabIndex = 1;
            this.tabPageXML.Text = "XML";
            this.tabPageXML.UseVisualStyleBackColor = true;
            //
            // textBoxXML
            //
            this.textBoxXML.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxXML.Location = new System.Drawing.Point( 3, 3 );
            this.textBoxXML.Multiline = true;
            this.textBoxXML.Name = "textBoxXML";
            this.textBoxXML.Size = new System.Drawing.Size( 500, 389 );
            this.textBoxXML.TabIndex = 0;
            //
            // tabPage1
            //
            this.tabPage1.Controls.Add( this.textBoxCaliberationXML );
            this.tabPage1.Location = new System.Drawing.Point( 4, 22 );
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding( 3 );
            this.tabPage1.Size = new System.Drawing.Size( 506, 395 );
            this.tabPage1.TabIndex = 2;
            this.tabPage1.Text = "Caliber";
            this.tabPage1.UseVisualStyleBackColor = true;
            //
            // textBoxCaliberationXML
            //
            this.textBoxCaliberationXML.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxCaliberationXML.Location = new System.Drawing.Point( 3, 3 );
            this.textBoxCaliberationXML.Multiline = true;
            this.textBoxCaliberationXML.Name = "textBoxCaliberationXML";
            this.textBoxCaliberationXML.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxCaliberationXML.Size = new System.Drawing.Size( 500, 389 );
            this.textBoxCaliberationXML.TabIndex = 0;
            //
            // panel1
            //
            this.panel1.Controls.Add( this.buttonCreateWord );
            this.panel1.Controls.Add( this.buttonAdjustAll );
            this.panel1.Controls.Add( this.buttonAdjust );
            this.panel1.Controls.Add( this.buttonCompareAll );
            this.panel1.Controls.Add( this.buttonAnalyzeAll );
            this.panel1.Controls.Add( this.buttonRetrieveRules );
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point( 0, 421 );
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size( 514, 31 );
            this.panel1.TabIndex = 2;
            //
            // buttonCreateWord
            //
            this.buttonCreateWord.Location = new System.Drawing.Point( 7, 4 );
            this.buttonCreateWord.Name = "buttonCreateWord";
            this.buttonCreateWord.Size = new System.Drawing.Size( 59, 23 );
            this.buttonCreateWord.TabIndex = 4;
            this.buttonCreateWord.Text = "造词";
            this.buttonCreateWord.UseVisualStyleBackColor = true;
            //
            // buttonAdjustAll
            //
            this.buttonAdjustAll.Location = new System.Drawing.Point( 0, 0 );
            this.buttonAdjustAll.Name = "buttonAdjustAll";
            this.buttonAdjustAll.Size = new System.Drawing.Size( 75, 23 );
            this.buttonAdjustAll.TabIndex = 5;
            //
            // buttonAdjust
            //
            this.buttonAdjust.Location = new System.Drawing.Point( 0, 0 );
            this.buttonAdjust.Name = "buttonAdjust";
            this.buttonAdjust.Size = new System.Drawing.Size( 75, 23 );
            this.buttonAdjust.TabIndex = 6;
            //
            // buttonCompareAll
            //
            this.buttonCompareAll.Location = new System.Drawing.Point( 261, 4 );
            this.buttonCompareAll.Name = "buttonCompareAll";
            this.buttonCompareAll.Size = new System.Drawing.Size( 101, 23 );
            this.buttonCompareAll.TabIndex = 1;
            this.buttonCompareAll.Text = "验证所有句子";
            this.buttonCompareAll.UseVisualStyleBackColor = true;
            //
            // buttonAnalyzeAll
            //
            this.buttonAnalyzeAll.Location = new System.Drawing.Point( 154, 4 );
            this.buttonAnalyzeAll.Name = "buttonAnalyzeAll";
            this.buttonAnalyzeAll.Size = new System.Drawing.Size( 101, 23 );
            this.buttonAnalyzeAll.TabIndex = 0;
            this.buttonAnalyzeAll.Text = "析出所有规则";
            this.buttonAnalyzeAll.UseVisualStyleBackColor = true;
            //
            // buttonRetrieveRules
            //
            this.buttonRetrieveRules.Location = new System.Drawing.Point( 72, 4 );
            this.buttonRetrieveRules.Name = "buttonRetrieveRules";
            this.buttonRetrieveRules.Size = new System.Drawing.Size( 75, 23 );
            this.buttonRetrieveRules.TabIndex = 0;
            this.buttonRetrieveRules.Text = "析出规则";
            this.buttonRetrieveRules.UseVisualStyleBackColor = true;
            //
            // SemanticCorpusWindow
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 904, 503 );
            this.Controls.Add( this.splitContainer1 );
            this.Controls.Add( this.statusStrip1 );
            this.Controls.Add( this.toolStrip1 );
            this.Name = "SemanticCorpusWindow";
            this.Text = "SemanticCorpusWindow";
            this.Load += new System.EventHandler( this.SemanticCorpusWindow_Load );
            this.toolStrip1.ResumeLayout( false );
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout( false );
            this.statusStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout( false );
            this.splitContainer1.Panel2.ResumeLayout( false );
            this.splitContainer1.ResumeLayout( false );
            this.contextMenuStripSentence.ResumeLayout( false );
            this.tabControl2.ResumeLayout( false );
            this.tabPageTELRARA.ResumeLayout( false );
            this.splitContainer3.Panel1.ResumeLayout( false );
            this.splitContainer3.Panel1.PerformLayout();
            this.splitContainer3.Panel2.ResumeLayout( false );
            this.splitContainer3.Panel2.PerformLayout();
            this.splitContainer3.ResumeLayout( false );
            this.toolStrip2.ResumeLayout( false );
            this.toolStrip2.PerformLayout();
            this.panel3.ResumeLayout( false );
            this.panel3.PerformLayout();
            this.tabPageXML.ResumeLayout( false );
            this.tabPageXML.PerformLayout();
            this.tabPage1.ResumeLayout( false );
            this.tabPage1.PerformLayout();
            this.panel1.ResumeLayout( false );
            this.ResumeLayout( false );
            this.PerformLayout();
        }

        /// <summary>
        /// Owner of the non-control components; the context menu is created with it so that Dispose
        /// releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region SemanticCorpusWindow

        public SemanticCorpusWindow() {
            InitializeComponent();
        }

        /// <summary>
        /// Leaves the list empty and warns when no knowledge set is loaded; otherwise adds one row
        /// per corpus node.
        /// </summary>
        private void SemanticCorpusWindow_Load( object sender , EventArgs e ) {
            KnowledgeSet = Reference.KnowledgeSet;
            if ( KnowledgeSet == null ) {
                MessageBox.Show( this , "语言知识集未装载！" );
                return;
            }

            IEnumerator<SemanticNode> e1 = KnowledgeSet.Corpus.CorpusSemanticNodes.Values.GetEnumerator();

            // Add Sentences
            while ( e1.MoveNext() ) {
                // The first column holds the sentence id and the second the node's Value text,
                // which the parse handler reads back as the sentence.
                ListViewItem lvi = listViewCorpus.Items.Add( e1.Current.SentenceId.ToString() );
                lvi.SubItems.Add( e1.Current.Value );
                // The node is kept in Tag so that the display, calibrate and XML handlers can work
                // on it without a lookup.
                lvi.Tag = e1.Current;
            }
        }

        #endregion

        #region 语料库视图

        #region 视图联动
        private void listViewCorpus_SelectedIndexChanged( object sender , EventArgs e ) {
            // SelectedIndexChanged also fires when the selection is cleared, which leaves nothing
            // to show.
            if ( listViewCorpus.SelectedItems.Count == 0 )
                return;

            try {
                ShowSelectedSentence();
            } catch ( Exception ex ) {
                // Any error in displaying the tree is reported in a message box and does not reach
                // the message loop.
                MessageBox.Show( ex.ToString() );
            }
        }

        // 只显示第一个选择项目
        private void ShowSelectedSentence() {
            // When several rows are selected, only the first one is shown.
            SemanticNode root = ( SemanticNode ) listViewCorpus.SelectedItems [ 0 ].Tag;
            // Kept here so that the XML tab can render this node when the user switches to it
            // later.
            tabControl2.Tag = root;

            // In TELRARA tab page.
            semanticTreeUserControlStored.Nodes.Clear();
            semanticTreeUserControlStored.RootNode = root;
        }
        #endregion

        #region 右键菜单
        private void semanticParseToolStripMenuItem_Click( object sender , EventArgs e ) {
            if ( listViewCorpus.SelectedItems.Count == 0 )
                return;

            SemanticParser semanticParser = new SemanticParser( KnowledgeSet );
            string text;
            SemanticNodeCollection leaves;

            try {
                // The parser gets the text in the second column, not the tagged node, so the
                // sentence is parsed again from the raw text.
                text = listViewCorpus.SelectedItems [ 0 ].SubItems [ 1 ].Text;
                leaves = semanticParser.Parse( text );
            } catch ( Exception ex ) {
                MessageBox.Show( this , ex.ToString() );
            }

            // ParseTree is read whether or not Parse threw, and a TELRARA form opens only when it
            // is not null.
            TELRARATree telraraTree = semanticParser.ParseTree;
            if ( telraraTree != null ) {
                TELRARA.TELRARAForm telraraForm = new TELRARA.TELRARAForm( telraraTree );
                telraraForm.Show( this );
            }
        }

        private void semanticSegmentToolStripMenuItem_Click( object sender , EventArgs e ) {
        }

        private void semanticCalibrateToolStripMenuItem_Click( object sender , EventArgs e ) {
            if ( listViewCorpus.SelectedItems.Count == 0 )
                return;

            try {
                // With one row selected, the XML text is shown only when the calibration produced
                // a parsed result; otherwise the text box keeps its previous contents.
                if ( listViewCorpus.SelectedItems.Count == 1 ) {
                    SemanticNode selectedRoot = ( SemanticNode ) listViewCorpus.SelectedItems [ 0 ].Tag;
                    Learn.Caliberator caliberator
                        = new Learn.CorpusProcessor( KnowledgeSet , this ).Calibrate( selectedRoot , true , false );
                    if ( caliberator.ParsedResult != null )
                        textBoxCaliberationXML.Text = caliberator.CaliberationToXml();
                } else
                    CaliberateMultiple();

            } catch ( Exception ex ) {
                MessageBox.Show( this , ex.ToString() );
            }
        }

        /// <summary>
        /// Gathers the tagged nodes in selection order and passes them, with their count, to the
        /// corpus processor as one batch.
        /// </summary>
        private void CaliberateMultiple() {
            List<SemanticNode> selectedRoots = new List<SemanticNode>();
            for ( int i = 0 ; i < listViewCorpus.SelectedItems.Count ; i++ ) {
                selectedRoots.Add( ( SemanticNode ) listViewCorpus.SelectedItems [ i ].Tag );
            }

            Learn.CaliberSemanticNodeEnumerator semanticNodeEnumerator = new Learn.CaliberSemanticNodeEnumerator( selectedRoots );
            new Learn.CorpusProcessor( KnowledgeSet , this ).CaliberateMultiple( semanticNodeEnumerator , selectedRoots.Count );
        }
        #endregion

        #endregion

        private void tabControl2_SelectedIndexChanged( object sender , EventArgs e ) {
            // Only the XML tab does anything here. The text is built again from the node saved by
            // the last selection every time this tab is opened, and nothing is shown if no
            // sentence has been selected yet.
            if ( tabControl2.SelectedTab == tabPageXML ) {
                if ( tabControl2.Tag != null ) {
                    SemanticNode root = ( SemanticNode ) tabControl2.Tag;
                    textBoxXML.Text = new XmlSemanticNode( root ).ToXml();
                }
            }
        }
    }
}
