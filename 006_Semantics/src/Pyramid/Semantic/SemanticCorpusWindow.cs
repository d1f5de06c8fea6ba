/*
 * Lists every sentence tree of the loaded knowledge set's corpus in a Windows Forms window and
 * runs learning, parsing, calibration, rule analysis and treebank import on them. Load fills the
 * list, and each item's Tag holds that sentence's SemanticNode. The sentence actions read either
 * that Tag or the sentence text in the second column. Selecting a row shows the stored tree and
 * parks the node in the tab control's Tag, which the XML tab turns into text when opened.
 * LearnVocabulary is the shared step: calibration, entity learning and the vocabulary menu all
 * pass the tree through it first, so each of them also changes the knowledge set. Most handlers
 * catch exceptions and show them in a message box.
 */
namespace Pyramid.Semantic
{
    using KnowledgeBase;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>
    /// The form's working state is KnowledgeSet, taken at Load; the list items' Tags; the tab
    /// control's Tag for the node shown; and inportedTrees while an import runs.
    /// </summary>
    public class SemanticCorpusWindow : Form
    {
        /// <summary>
        /// Set only in Load from Reference.KnowledgeSet. Learning, parsing, rule analysis and
        /// import all read or change this shared set, so their effects outlast the window.
        /// </summary>
        private KnowledgeSet KnowledgeSet;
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
        /// <summary>
        /// Owns the context menu (created with it in InitializeComponent) and is disposed with the
        /// form in Dispose.
        /// </summary>
        private System.ComponentModel.Container components;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabelProgress;
        private ToolStripProgressBar toolStripProgressBar1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripStatusLabel toolStripStatusLabelCurrentSentenceId;
        private SplitContainer splitContainer1;
        private TabControl tabControl2;
        private TabPage tabPageTELRARA;
        private SplitContainer splitContainer3;
        private Pyramid.TELRARA.ConceptionUserControl semanticNodeUserControlStored;
        private Label label7;
        private Pyramid.TELRARA.SemanticTreeUserControl semanticTreeUserControlStored;
        private ToolStrip toolStrip2;
        private ToolStripLabel toolStripLabel1;
        private ToolStripButton toolStripButtonSaveStoredTree;
        private Pyramid.TELRARA.ConceptionUserControl semanticNodeUserControlGenerated;
        private Label label6;
        private Pyramid.TELRARA.SemanticTreeUserControl semanticTreeUserControlGenerated;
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
        private Panel panel1;
        private ToolStripMenuItem ToolStripMenuItemAnnotate;
        private Button buttonCreateWord;
        private TabPage tabPageXML;
        private TextBox textBoxXML;
        private Button buttonAdjustAll;
        private Button buttonAdjust;
        private TabPage tabPage1;
        private TextBox textBoxCaliberationXML;
        private Button buttonCompareAll;
        private Button buttonAnalyzeAll;
        private Button buttonRetrieveRules;

        /// <summary>
        /// Builds the controls only. The corpus is read in the Load event, so KnowledgeSet is still
        /// null until the form is first shown.
        /// </summary>
        public SemanticCorpusWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// This event also fires when the selection is cleared. The count check skips that case, so
        /// SelectedItems[0] is valid inside ShowSelectedSentence.
        /// </summary>
        private void listViewCorpus_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.listViewCorpus.SelectedItems.Count != 0)
            {
                try
                {
                    this.ShowSelectedSentence();
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.ToString());
                }
            }
        }

        /// <summary>
        /// With one row selected, it calibrates that sentence and shows the result as XML. With
        /// several, it calibrates them together through CaliberateMultiple. Either way each
        /// sentence is first learnt through LearnVocabulary, so the knowledge set changes even if
        /// calibration yields nothing.
        /// </summary>
        private void semanticCalibrateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.listViewCorpus.SelectedItems.Count != 0)
            {
                try
                {
                    if (this.listViewCorpus.SelectedItems.Count == 1)
                    {
                        Telvenex.Mind.SemanticNode tag = (Telvenex.Mind.SemanticNode) this.listViewCorpus.SelectedItems[0].Tag;
                        // The learnt copy returned by LearnVocabulary is calibrated, not the
                        // stored tree. The form itself is handed to the processor.
                        Pyramid.Learn.Caliberator caliberator = new Pyramid.Learn.CorpusProcessor(this.KnowledgeSet, this).Calibrate(this.LearnVocabulary(tag), true, false);
                        // The XML box keeps its old text when there is no parse result, so it may
                        // still show an earlier sentence's calibration.
                        if (caliberator.ParsedResult != null)
                        {
                            this.textBoxCaliberationXML.Text = caliberator.CaliberationToXml();
                        }
                    }
                    else
                    {
                        this.CaliberateMultiple(this.listViewCorpus.SelectedItems);
                    }
                }
                catch (Exception exception)
                {
                    MessageBox.Show(this, exception.ToString());
                }
            }
        }

        /// <summary>
        /// Items is either the whole list or only the selection. Both hold ListViewItems whose Tag
        /// is a SemanticNode. With no items, an empty list and a count of 0 reach the processor.
        /// </summary>
        private void CaliberateMultiple(System.Collections.IList items)
        {
            // Nodes are collected in the items' order, each item's Tag (the node set in Load)
            // as the corpus learner learns it, its words with their senses.
            List<Telvenex.Mind.SemanticNode> sentences = new List<Telvenex.Mind.SemanticNode>();
            for (int i = 0; i < items.Count; i++)
            {
                sentences.Add(this.LearnVocabulary((Telvenex.Mind.SemanticNode) ((ListViewItem) items[i]).Tag));
            }
            // The enumerator walks the learnt trees in list order. The count passed beside it
            // equals the number of rows, so three selected rows give 3.
            Semantics.Learn.CaliberSemanticNodeEnumerator enumerator = new Semantics.Learn.CaliberSemanticNodeEnumerator(sentences);
            new Pyramid.Learn.CorpusProcessor(this.KnowledgeSet, this).CaliberateMultiple(enumerator, sentences.Count);
        }

        /// <summary>
        /// Every sentence of the list is calibrated, as the sentence menu's Calibrate does for several.
        /// </summary>
        private void buttonCompareAll_Click(object sender, EventArgs e)
        {
            try
            {
                this.CaliberateMultiple(this.listViewCorpus.Items);
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, exception.ToString());
            }
        }

        /// <summary>
        /// Analyses every row of the list, whatever is selected.
        /// </summary>
        private void buttonAnalyzeAll_Click(object sender, EventArgs e)
        {
            this.AnalyzeRules(this.listViewCorpus.Items);
        }

        /// <summary>
        /// Analyses only the selected rows. With none selected, nothing is applied, but the rules
        /// are still reloaded.
        /// </summary>
        private void buttonRetrieveRules_Click(object sender, EventArgs e)
        {
            this.AnalyzeRules(this.listViewCorpus.SelectedItems);
        }

        /// <summary>
        /// The stored trees of the items' sentences are analysed into grammar rules (the
        /// SemanticRule tables), which the program then parses by.
        /// </summary>
        private void AnalyzeRules(System.Collections.IList items)
        {
            try
            {
                Pyramid.TELRARA.TELRARARuleAnalyzer analyzer = new Pyramid.TELRARA.TELRARARuleAnalyzer();
                for (int i = 0; i < items.Count; i++)
                {
                    Telvenex.Mind.SemanticNode node = (Telvenex.Mind.SemanticNode) ((ListViewItem) items[i]).Tag;
                    // Each stored tree is applied as it is, not a learnt copy, under its own
                    // sentence id.
                    analyzer.Apply(node.SentenceId, node);
                }
                // Runs once after the whole loop, so rules from every sentence are in place before
                // the reload. An exception partway through skips the reload, and the message box
                // shows it.
                Pyramid.Reference.UpdateRules();
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, exception.ToString());
            }
        }

        /// <summary>
        /// Standard form disposal: releases the component container, then the base form's
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates, lays out and wires the controls. The sentence context menu is attached to the
        /// list, so its items act on the list's current selection. Events are hooked only for the
        /// import button, the list selection, the Parse, Calibrate, Segment, LearnNamedEntities,
        /// Learn Vocabulary and RecognizeEntities menu items, the tab control, the three bottom
        /// buttons that analyse or compare, and the form's Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(SemanticCorpusWindow));
            this.toolStrip1 = new ToolStrip();
            this.toolStripComboBoxSearchMode = new ToolStripComboBox();
            this.toolStripComboBoxSeachText = new ToolStripComboBox();
            this.toolStripButtonSearch = new ToolStripButton();
            this.toolStripLabelSentenceNumber = new ToolStripLabel();
            this.toolStripComboBoxPhenomenon = new ToolStripComboBox();
            this.toolStripButtonTELRARASave = new ToolStripButton();
            this.toolStripButtonInport = new ToolStripButton();
            this.toolStripComboBoxGrammarType = new ToolStripComboBox();
            this.toolStripButtonClinchSentence = new ToolStripButton();
            this.statusStrip1 = new StatusStrip();
            this.toolStripStatusLabelProgress = new ToolStripStatusLabel();
            this.toolStripProgressBar1 = new ToolStripProgressBar();
            this.toolStripStatusLabel1 = new ToolStripStatusLabel();
            this.toolStripStatusLabelCurrentSentenceId = new ToolStripStatusLabel();
            this.splitContainer1 = new SplitContainer();
            this.listViewCorpus = new ListView();
            this.columnId = new ColumnHeader();
            this.columnSentence = new ColumnHeader();
            this.contextMenuStripSentence = new ContextMenuStrip(this.components);
            this.semanticParseGroupToolStripMenuItem = new ToolStripMenuItem();
            this.semanticParseToolStripMenuItem = new ToolStripMenuItem();
            this.semanticCalibrateToolStripMenuItem = new ToolStripMenuItem();
            this.semanticSegmentToolStripMenuItem = new ToolStripMenuItem();
            this.learnNamedEntitiesToolStripMenuItem = new ToolStripMenuItem();
            this.learnVocabularyToolStripMenuItem = new ToolStripMenuItem();
            this.recognizeEntitiesToolStripMenuItem = new ToolStripMenuItem();
            this.ToolStripMenuItemAnnotate = new ToolStripMenuItem();
            this.tabControl2 = new TabControl();
            this.tabPageTELRARA = new TabPage();
            this.splitContainer3 = new SplitContainer();
            this.semanticNodeUserControlStored = new Pyramid.TELRARA.ConceptionUserControl();
            this.label7 = new Label();
            this.semanticTreeUserControlStored = new Pyramid.TELRARA.SemanticTreeUserControl();
            this.toolStrip2 = new ToolStrip();
            this.toolStripLabel1 = new ToolStripLabel();
            this.toolStripButtonSaveStoredTree = new ToolStripButton();
            this.semanticNodeUserControlGenerated = new Pyramid.TELRARA.ConceptionUserControl();
            this.label6 = new Label();
            this.semanticTreeUserControlGenerated = new Pyramid.TELRARA.SemanticTreeUserControl();
            this.panel3 = new Panel();
            this.buttonLearnPattern = new Button();
            this.label5 = new Label();
            this.tabPageXML = new TabPage();
            this.textBoxXML = new TextBox();
            this.tabPage1 = new TabPage();
            this.textBoxCaliberationXML = new TextBox();
            this.panel1 = new Panel();
            this.buttonCreateWord = new Button();
            this.buttonAdjustAll = new Button();
            this.buttonAdjust = new Button();
            this.buttonCompareAll = new Button();
            this.buttonAnalyzeAll = new Button();
            this.buttonRetrieveRules = new Button();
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
            base.SuspendLayout();
            this.toolStrip1.Items.AddRange(new ToolStripItem[] { this.toolStripComboBoxSearchMode, this.toolStripComboBoxSeachText, this.toolStripButtonSearch, this.toolStripLabelSentenceNumber, this.toolStripComboBoxPhenomenon, this.toolStripButtonTELRARASave, this.toolStripButtonInport, this.toolStripComboBoxGrammarType, this.toolStripButtonClinchSentence });
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(0x388, 0x19);
            this.toolStrip1.TabIndex = 3;
            this.toolStrip1.Text = "toolStrip1";
            this.toolStripComboBoxSearchMode.Items.AddRange(new object[] { "文字搜索", "规则搜索", "词串模式搜索", "语句来源过滤", "规则右侧模式搜索", "节点类型搜索", "语法现象过滤", "SQL条件搜索" });
            this.toolStripComboBoxSearchMode.Name = "toolStripComboBoxSearchMode";
            this.toolStripComboBoxSearchMode.Size = new Size(100, 0x19);
            this.toolStripComboBoxSeachText.Name = "toolStripComboBoxSeachText";
            this.toolStripComboBoxSeachText.Size = new Size(300, 0x19);
            this.toolStripButtonSearch.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSearch.Image = (Image) manager.GetObject("toolStripButtonSearch.Image");
            this.toolStripButtonSearch.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonSearch.Name = "toolStripButtonSearch";
            this.toolStripButtonSearch.Size = new Size(0x17, 0x16);
            this.toolStripButtonSearch.Text = "toolStripButtonSearch";
            this.toolStripLabelSentenceNumber.Name = "toolStripLabelSentenceNumber";
            this.toolStripLabelSentenceNumber.Size = new Size(0, 0x16);
            this.toolStripComboBoxPhenomenon.Name = "toolStripComboBoxPhenomenon";
            this.toolStripComboBoxPhenomenon.Size = new Size(180, 0x19);
            this.toolStripButtonTELRARASave.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonTELRARASave.Image = (Image) manager.GetObject("toolStripButtonTELRARASave.Image");
            this.toolStripButtonTELRARASave.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonTELRARASave.Name = "toolStripButtonTELRARASave";
            this.toolStripButtonTELRARASave.Size = new Size(0x17, 0x16);
            this.toolStripButtonTELRARASave.Text = "保存并应用";
            this.toolStripButtonInport.Image = (Image) manager.GetObject("toolStripButtonInport.Image");
            this.toolStripButtonInport.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonInport.Name = "toolStripButtonInport";
            this.toolStripButtonInport.Size = new Size(0x43, 0x16);
            this.toolStripButtonInport.Text = "导入CTB";
            this.toolStripButtonInport.ToolTipText = "按文件导入ChineseTreeBank";
            this.toolStripButtonInport.Click += new EventHandler(this.toolStripButtonInport_Click);
            this.toolStripComboBoxGrammarType.Items.AddRange(new object[] { "PCFG", "PCSG", "PCSG-", "PCSG+", "PCSG+-" });
            this.toolStripComboBoxGrammarType.Name = "toolStripComboBoxGrammarType";
            this.toolStripComboBoxGrammarType.Size = new Size(0x79, 0x19);
            this.toolStripButtonClinchSentence.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonClinchSentence.Image = (Image) manager.GetObject("toolStripButtonClinchSentence.Image");
            this.toolStripButtonClinchSentence.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonClinchSentence.Name = "toolStripButtonClinchSentence";
            this.toolStripButtonClinchSentence.Size = new Size(0x17, 0x16);
            this.toolStripButtonClinchSentence.Text = "toolStripButton1";
            this.toolStripButtonClinchSentence.ToolTipText = "Clinch Sentence";
            this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.toolStripStatusLabelProgress, this.toolStripProgressBar1, this.toolStripStatusLabel1, this.toolStripStatusLabelCurrentSentenceId });
            this.statusStrip1.Location = new Point(0, 0x1dd);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(0x388, 0x1a);
            this.statusStrip1.TabIndex = 4;
            this.statusStrip1.Text = "statusStrip1";
            this.toolStripStatusLabelProgress.BorderSides = ToolStripStatusLabelBorderSides.Left | ToolStripStatusLabelBorderSides.Top | ToolStripStatusLabelBorderSides.Right | ToolStripStatusLabelBorderSides.Bottom;
            this.toolStripStatusLabelProgress.BorderStyle = Border3DStyle.SunkenOuter;
            this.toolStripStatusLabelProgress.Name = "toolStripStatusLabelProgress";
            this.toolStripStatusLabelProgress.Size = new Size(0x39, 0x15);
            this.toolStripStatusLabelProgress.Text = "Progress";
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new Size(100, 20);
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new Size(0x41, 0x15);
            this.toolStripStatusLabel1.Text = "当前语句ID";
            this.toolStripStatusLabelCurrentSentenceId.BorderSides = ToolStripStatusLabelBorderSides.Left | ToolStripStatusLabelBorderSides.Top | ToolStripStatusLabelBorderSides.Right | ToolStripStatusLabelBorderSides.Bottom;
            this.toolStripStatusLabelCurrentSentenceId.BorderStyle = Border3DStyle.SunkenOuter;
            this.toolStripStatusLabelCurrentSentenceId.Name = "toolStripStatusLabelCurrentSentenceId";
            this.toolStripStatusLabelCurrentSentenceId.Size = new Size(0x3f, 0x15);
            this.toolStripStatusLabelCurrentSentenceId.Text = "CuurentId";
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new Point(0, 0x19);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.listViewCorpus);
            this.splitContainer1.Panel2.Controls.Add(this.tabControl2);
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            this.splitContainer1.Size = new Size(0x388, 0x1c4);
            this.splitContainer1.SplitterDistance = 0x182;
            this.splitContainer1.TabIndex = 5;
            this.listViewCorpus.Columns.AddRange(new ColumnHeader[] { this.columnId, this.columnSentence });
            this.listViewCorpus.ContextMenuStrip = this.contextMenuStripSentence;
            this.listViewCorpus.Dock = DockStyle.Fill;
            this.listViewCorpus.Font = new Font("宋体", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.listViewCorpus.FullRowSelect = true;
            this.listViewCorpus.GridLines = true;
            this.listViewCorpus.Location = new Point(0, 0);
            this.listViewCorpus.Name = "listViewCorpus";
            this.listViewCorpus.Size = new Size(0x182, 0x1c4);
            this.listViewCorpus.TabIndex = 3;
            this.listViewCorpus.UseCompatibleStateImageBehavior = false;
            this.listViewCorpus.View = View.Details;
            this.listViewCorpus.SelectedIndexChanged += new EventHandler(this.listViewCorpus_SelectedIndexChanged);
            this.columnId.Text = "Id";
            this.columnSentence.Text = "Sentence";
            this.columnSentence.Width = 200;
            this.contextMenuStripSentence.Items.AddRange(new ToolStripItem[] { this.semanticParseGroupToolStripMenuItem, this.learnNamedEntitiesToolStripMenuItem, this.learnVocabularyToolStripMenuItem, this.recognizeEntitiesToolStripMenuItem, this.ToolStripMenuItemAnnotate });
            this.contextMenuStripSentence.Name = "contextMenuStrip1";
            this.contextMenuStripSentence.Size = new Size(0xb3, 0x72);
            this.contextMenuStripSentence.Text = "句组快捷菜单";
            this.semanticParseGroupToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.semanticParseToolStripMenuItem, this.semanticCalibrateToolStripMenuItem, this.semanticSegmentToolStripMenuItem });
            this.semanticParseGroupToolStripMenuItem.Name = "semanticParseGroupToolStripMenuItem";
            this.semanticParseGroupToolStripMenuItem.Size = new Size(0xb2, 0x16);
            this.semanticParseGroupToolStripMenuItem.Text = "SemanticParse";
            this.semanticParseToolStripMenuItem.Name = "semanticParseToolStripMenuItem";
            this.semanticParseToolStripMenuItem.Size = new Size(0x7c, 0x16);
            this.semanticParseToolStripMenuItem.Text = "Parse";
            this.semanticParseToolStripMenuItem.Click += new EventHandler(this.semanticParseToolStripMenuItem_Click);
            this.semanticCalibrateToolStripMenuItem.Name = "semanticCalibrateToolStripMenuItem";
            this.semanticCalibrateToolStripMenuItem.Size = new Size(0x7c, 0x16);
            this.semanticCalibrateToolStripMenuItem.Text = "Calibrate";
            this.semanticCalibrateToolStripMenuItem.Click += new EventHandler(this.semanticCalibrateToolStripMenuItem_Click);
            this.semanticSegmentToolStripMenuItem.Name = "semanticSegmentToolStripMenuItem";
            this.semanticSegmentToolStripMenuItem.Size = new Size(0x7c, 0x16);
            this.semanticSegmentToolStripMenuItem.Text = "Segment";
            this.semanticSegmentToolStripMenuItem.Click += new EventHandler(this.semanticSegmentToolStripMenuItem_Click);
            this.learnNamedEntitiesToolStripMenuItem.Name = "learnNamedEntitiesToolStripMenuItem";
            this.learnNamedEntitiesToolStripMenuItem.Size = new Size(0xb2, 0x16);
            this.learnNamedEntitiesToolStripMenuItem.Text = "LearnNamedEntities";
            this.learnNamedEntitiesToolStripMenuItem.Click += new EventHandler(this.learnNamedEntitiesToolStripMenuItem_Click);
            this.learnVocabularyToolStripMenuItem.Name = "learnVocabularyToolStripMenuItem";
            this.learnVocabularyToolStripMenuItem.Size = new Size(0xb2, 0x16);
            this.learnVocabularyToolStripMenuItem.Text = "Learn Vocabulary";
            this.learnVocabularyToolStripMenuItem.Click += new EventHandler(this.learnVocabularyToolStripMenuItem_Click);
            this.recognizeEntitiesToolStripMenuItem.Name = "recognizeEntitiesToolStripMenuItem";
            this.recognizeEntitiesToolStripMenuItem.Size = new Size(0xb2, 0x16);
            this.recognizeEntitiesToolStripMenuItem.Text = "RecognizeEntities";
            this.recognizeEntitiesToolStripMenuItem.Click += new EventHandler(this.recognizeEntitiesToolStripMenuItem_Click);
            this.ToolStripMenuItemAnnotate.Name = "ToolStripMenuItemAnnotate";
            this.ToolStripMenuItemAnnotate.Size = new Size(0xb2, 0x16);
            this.ToolStripMenuItemAnnotate.Text = "标注";
            this.ToolStripMenuItemAnnotate.ToolTipText = "半自动标注语句";
            this.tabControl2.Controls.Add(this.tabPageTELRARA);
            this.tabControl2.Controls.Add(this.tabPageXML);
            this.tabControl2.Controls.Add(this.tabPage1);
            this.tabControl2.Dock = DockStyle.Fill;
            this.tabControl2.Location = new Point(0, 0);
            this.tabControl2.Name = "tabControl2";
            this.tabControl2.SelectedIndex = 0;
            this.tabControl2.Size = new Size(0x202, 0x1a5);
            this.tabControl2.TabIndex = 3;
            this.tabControl2.SelectedIndexChanged += new EventHandler(this.tabControl2_SelectedIndexChanged);
            this.tabPageTELRARA.Controls.Add(this.splitContainer3);
            this.tabPageTELRARA.Location = new Point(4, 0x16);
            this.tabPageTELRARA.Name = "tabPageTELRARA";
            this.tabPageTELRARA.Padding = new Padding(3);
            this.tabPageTELRARA.Size = new Size(0x1fa, 0x18b);
            this.tabPageTELRARA.TabIndex = 0;
            this.tabPageTELRARA.Text = "TELRARA";
            this.tabPageTELRARA.UseVisualStyleBackColor = true;
            this.splitContainer3.Dock = DockStyle.Fill;
            this.splitContainer3.Location = new Point(3, 3);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Panel1.Controls.Add(this.semanticNodeUserControlStored);
            this.splitContainer3.Panel1.Controls.Add(this.label7);
            this.splitContainer3.Panel1.Controls.Add(this.semanticTreeUserControlStored);
            this.splitContainer3.Panel1.Controls.Add(this.toolStrip2);
            this.splitContainer3.Panel2.Controls.Add(this.semanticNodeUserControlGenerated);
            this.splitContainer3.Panel2.Controls.Add(this.label6);
            this.splitContainer3.Panel2.Controls.Add(this.semanticTreeUserControlGenerated);
            this.splitContainer3.Panel2.Controls.Add(this.panel3);
            this.splitContainer3.Size = new Size(0x1f4, 0x185);
            this.splitContainer3.SplitterDistance = 0xf8;
            this.splitContainer3.TabIndex = 1;
            this.semanticNodeUserControlStored.Dock = DockStyle.Fill;
            this.semanticNodeUserControlStored.ImageIndex = 0;
            this.semanticNodeUserControlStored.Location = new Point(0, 0x1c1);
            this.semanticNodeUserControlStored.Name = "semanticNodeUserControlStored";
            this.semanticNodeUserControlStored.SelectedImageIndex = 0;
            this.semanticNodeUserControlStored.Size = new Size(0xf8, 0);
            this.semanticNodeUserControlStored.TabIndex = 0;
            this.label7.AutoSize = true;
            this.label7.Dock = DockStyle.Top;
            this.label7.Location = new Point(0, 0x1b5);
            this.label7.Name = "label7";
            this.label7.Size = new Size(0x59, 12);
            this.label7.TabIndex = 3;
            this.label7.Text = "存储的语义节点";
            this.semanticTreeUserControlStored.AllowDragAway = true;
            this.semanticTreeUserControlStored.AllowDrop = true;
            this.semanticTreeUserControlStored.Dock = DockStyle.Top;
            this.semanticTreeUserControlStored.Location = new Point(0, 0x19);
            this.semanticTreeUserControlStored.Name = "semanticTreeUserControlStored";
            this.semanticTreeUserControlStored.ReadOnly = false;
            this.semanticTreeUserControlStored.RootNode = null;
            this.semanticTreeUserControlStored.SentenceId = -1;
            this.semanticTreeUserControlStored.Size = new Size(0xf8, 0x19c);
            this.semanticTreeUserControlStored.TabIndex = 2;
            this.toolStrip2.Items.AddRange(new ToolStripItem[] { this.toolStripLabel1, this.toolStripButtonSaveStoredTree });
            this.toolStrip2.Location = new Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new Size(0xf8, 0x19);
            this.toolStrip2.TabIndex = 4;
            this.toolStrip2.Text = "toolStrip2";
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new Size(0x4d, 0x16);
            this.toolStripLabel1.Text = "存储的语义树";
            this.toolStripButtonSaveStoredTree.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSaveStoredTree.Image = (Image) manager.GetObject("toolStripButtonSaveStoredTree.Image");
            this.toolStripButtonSaveStoredTree.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonSaveStoredTree.Name = "toolStripButtonSaveStoredTree";
            this.toolStripButtonSaveStoredTree.Size = new Size(0x17, 0x16);
            this.toolStripButtonSaveStoredTree.Text = "保存并应用";
            this.semanticNodeUserControlGenerated.Dock = DockStyle.Fill;
            this.semanticNodeUserControlGenerated.ImageIndex = 0;
            this.semanticNodeUserControlGenerated.Location = new Point(0, 0x1b4);
            this.semanticNodeUserControlGenerated.Name = "semanticNodeUserControlGenerated";
            this.semanticNodeUserControlGenerated.SelectedImageIndex = 0;
            this.semanticNodeUserControlGenerated.Size = new Size(0xf8, 0);
            this.semanticNodeUserControlGenerated.TabIndex = 0;
            this.label6.AutoSize = true;
            this.label6.Dock = DockStyle.Top;
            this.label6.Location = new Point(0, 0x1a8);
            this.label6.Name = "label6";
            this.label6.Size = new Size(0x35, 12);
            this.label6.TabIndex = 2;
            this.label6.Text = "语义节点";
            this.semanticTreeUserControlGenerated.AllowDragAway = false;
            this.semanticTreeUserControlGenerated.Dock = DockStyle.Top;
            this.semanticTreeUserControlGenerated.Location = new Point(0, 0x19);
            this.semanticTreeUserControlGenerated.Name = "semanticTreeUserControlGenerated";
            this.semanticTreeUserControlGenerated.ReadOnly = true;
            this.semanticTreeUserControlGenerated.RootNode = null;
            this.semanticTreeUserControlGenerated.SentenceId = -1;
            this.semanticTreeUserControlGenerated.Size = new Size(0xf8, 0x18f);
            this.semanticTreeUserControlGenerated.TabIndex = 3;
            this.panel3.Controls.Add(this.buttonLearnPattern);
            this.panel3.Controls.Add(this.label5);
            this.panel3.Dock = DockStyle.Top;
            this.panel3.Location = new Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(0xf8, 0x19);
            this.panel3.TabIndex = 5;
            this.buttonLearnPattern.Location = new Point(0x95, 1);
            this.buttonLearnPattern.Name = "buttonLearnPattern";
            this.buttonLearnPattern.Size = new Size(0x65, 0x16);
            this.buttonLearnPattern.TabIndex = 4;
            this.buttonLearnPattern.Text = "学习模式";
            this.buttonLearnPattern.UseVisualStyleBackColor = true;
            this.label5.AutoSize = true;
            this.label5.Location = new Point(3, 3);
            this.label5.Name = "label5";
            this.label5.Size = new Size(0x71, 12);
            this.label5.TabIndex = 1;
            this.label5.Text = "Semantic分析语义树";
            this.tabPageXML.Controls.Add(this.textBoxXML);
            this.tabPageXML.Location = new Point(4, 0x16);
            this.tabPageXML.Name = "tabPageXML";
            this.tabPageXML.Padding = new Padding(3);
            this.tabPageXML.Size = new Size(0x1fa, 0x18b);
            this.tabPageXML.TabIndex = 1;
            this.tabPageXML.Text = "XML";
            this.tabPageXML.UseVisualStyleBackColor = true;
            this.textBoxXML.Dock = DockStyle.Fill;
            this.textBoxXML.Location = new Point(3, 3);
            this.textBoxXML.Multiline = true;
            this.textBoxXML.Name = "textBoxXML";
            this.textBoxXML.Size = new Size(0x1f4, 0x185);
            this.textBoxXML.TabIndex = 0;
            this.tabPage1.Controls.Add(this.textBoxCaliberationXML);
            this.tabPage1.Location = new Point(4, 0x16);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3);
            this.tabPage1.Size = new Size(0x1fa, 0x18b);
            this.tabPage1.TabIndex = 2;
            this.tabPage1.Text = "Caliber";
            this.tabPage1.UseVisualStyleBackColor = true;
            this.textBoxCaliberationXML.Dock = DockStyle.Fill;
            this.textBoxCaliberationXML.Location = new Point(3, 3);
            this.textBoxCaliberationXML.Multiline = true;
            this.textBoxCaliberationXML.Name = "textBoxCaliberationXML";
            this.textBoxCaliberationXML.ScrollBars = ScrollBars.Vertical;
            this.textBoxCaliberationXML.Size = new Size(0x1f4, 0x185);
            this.textBoxCaliberationXML.TabIndex = 0;
            this.panel1.Controls.Add(this.buttonCreateWord);
            this.panel1.Controls.Add(this.buttonAdjustAll);
            this.panel1.Controls.Add(this.buttonAdjust);
            this.panel1.Controls.Add(this.buttonCompareAll);
            this.panel1.Controls.Add(this.buttonAnalyzeAll);
            this.panel1.Controls.Add(this.buttonRetrieveRules);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(0, 0x1a5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(0x202, 0x1f);
            this.panel1.TabIndex = 2;
            this.buttonCreateWord.Location = new Point(7, 4);
            this.buttonCreateWord.Name = "buttonCreateWord";
            this.buttonCreateWord.Size = new Size(0x3b, 0x17);
            this.buttonCreateWord.TabIndex = 4;
            this.buttonCreateWord.Text = "造词";
            this.buttonCreateWord.UseVisualStyleBackColor = true;
            this.buttonAdjustAll.Location = new Point(0, 0);
            this.buttonAdjustAll.Name = "buttonAdjustAll";
            this.buttonAdjustAll.Size = new Size(0x4b, 0x17);
            this.buttonAdjustAll.TabIndex = 5;
            this.buttonAdjust.Location = new Point(0, 0);
            this.buttonAdjust.Name = "buttonAdjust";
            this.buttonAdjust.Size = new Size(0x4b, 0x17);
            this.buttonAdjust.TabIndex = 6;
            this.buttonCompareAll.Location = new Point(0x105, 4);
            this.buttonCompareAll.Name = "buttonCompareAll";
            this.buttonCompareAll.Size = new Size(0x65, 0x17);
            this.buttonCompareAll.TabIndex = 1;
            this.buttonCompareAll.Text = "验证所有句子";
            this.buttonCompareAll.UseVisualStyleBackColor = true;
            this.buttonCompareAll.Click += new EventHandler(this.buttonCompareAll_Click);
            this.buttonAnalyzeAll.Location = new Point(0x9a, 4);
            this.buttonAnalyzeAll.Name = "buttonAnalyzeAll";
            this.buttonAnalyzeAll.Size = new Size(0x65, 0x17);
            this.buttonAnalyzeAll.TabIndex = 0;
            this.buttonAnalyzeAll.Text = "析出所有规则";
            this.buttonAnalyzeAll.UseVisualStyleBackColor = true;
            this.buttonAnalyzeAll.Click += new EventHandler(this.buttonAnalyzeAll_Click);
            this.buttonRetrieveRules.Location = new Point(0x48, 4);
            this.buttonRetrieveRules.Name = "buttonRetrieveRules";
            this.buttonRetrieveRules.Size = new Size(0x4b, 0x17);
            this.buttonRetrieveRules.TabIndex = 0;
            this.buttonRetrieveRules.Text = "析出规则";
            this.buttonRetrieveRules.UseVisualStyleBackColor = true;
            this.buttonRetrieveRules.Click += new EventHandler(this.buttonRetrieveRules_Click);
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(0x388, 0x1f7);
            base.Controls.Add(this.splitContainer1);
            base.Controls.Add(this.statusStrip1);
            base.Controls.Add(this.toolStrip1);
            base.Name = "SemanticCorpusWindow";
            this.Text = "SemanticCorpusWindow";
            base.Load += new EventHandler(this.SemanticCorpusWindow_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.contextMenuStripSentence.ResumeLayout(false);
            this.tabControl2.ResumeLayout(false);
            this.tabPageTELRARA.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel1.PerformLayout();
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.Panel2.PerformLayout();
            this.splitContainer3.ResumeLayout(false);
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.tabPageXML.ResumeLayout(false);
            this.tabPageXML.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.panel1.ResumeLayout(false);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void SemanticCorpusWindow_Load(object sender, EventArgs e)
        {
            this.KnowledgeSet = Reference.KnowledgeSet;
            // Without a knowledge set, the user is told and the list stays empty. KnowledgeSet
            // then remains null for the other handlers.
            if (this.KnowledgeSet == null)
            {
                MessageBox.Show(this, "语言知识集未装载！");
            }
            else
            {
                // Rows follow the enumeration order of the node table's Values, not necessarily
                // sentence id order.
                foreach (Telvenex.Mind.SemanticNode node in this.KnowledgeSet.Corpus.CorpusSemanticNodes.Values)
                {
                    // The first column is the id and the second the sentence text, which Parse and
                    // Segment read back through SubItems[1].
                    ListViewItem item = this.listViewCorpus.Items.Add(node.SentenceId.ToString());
                    item.SubItems.Add(node.Value);
                    // The Tag is the very node object the corpus holds. The stored tree view is
                    // later given this same object.
                    item.Tag = node;
                }
            }
        }

        private void semanticParseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.listViewCorpus.SelectedItems.Count != 0)
            {
                // The parser is created outside the try block, so its ParseTree can still be read
                // after Parse throws.
                SemanticParser parser = new SemanticParser(this.KnowledgeSet);
                try
                {
                    string value = this.listViewCorpus.SelectedItems[0].SubItems[1].Text;
                    parser.Parse(value);
                }
                catch (Exception exception)
                {
                    MessageBox.Show(this, exception.ToString());
                }
                // This is read whether or not Parse threw. A null tree opens no window.
                Semantics.Base.TELRARATree parseTree = parser.ParseTree;
                if (parseTree != null)
                {
                    new Pyramid.TELRARA.TELRARAForm(parseTree).Show(this);
                }
            }
        }

        private void semanticSegmentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.listViewCorpus.SelectedItems.Count != 0)
            {
                try
                {
                    string value = this.listViewCorpus.SelectedItems[0].SubItems[1].Text;
                    // The words come back joined by " / ". For example, a sentence split into the
                    // three words a, b and c shows as "a / b / c".
                    MessageBox.Show(this, string.Join(" / ", MainFrame.SegmentWords(value).ToArray()), "Segment");
                }
                catch (Exception exception)
                {
                    MessageBox.Show(this, exception.ToString());
                }
            }
        }

        private void toolStripButtonInport_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = this.toolStripButtonInport.ToolTipText;
            // A cancelled dialog returns without importing anything.
            if (dialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            try
            {
                this.InportChineseTreeBank(dialog.FileName);
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, exception.ToString());
            }
        }

        /// <summary>
        /// The importer stores the file's trees as sentences of the database; those not yet in the
        /// corpus join it and the list, as Load would have read them.
        /// </summary>
        internal void InportChineseTreeBank(string filename)
        {
            // The buffer is reset for each import. The event handler fills it while Inport runs,
            // so the loop below sees only trees reported before Inport returns.
            this.inportedTrees = new List<Telvenex.Mind.SemanticNode>();
            Semantics.Learn.InporterChineseTreeBank inporter = new Semantics.Learn.InporterChineseTreeBank();
            inporter.SemanticNodeParsedEvent += new Semantics.Learn.InporterChineseTreeBank.SemanticNodeParsedEventHandler(this.inporter_SemanticNodeParsedEvent);
            inporter.Inport(filename);
            Telvenex.Mind.DataAccess.CoSentence cosentence = new Telvenex.Mind.DataAccess.CoSentence();
            foreach (Telvenex.Mind.SemanticNode tree in this.inportedTrees)
            {
                int sentenceid = cosentence.GetSentenceId(tree.Value);
                // A tree whose text has no sentence id (-1), or whose id is already in the corpus,
                // is skipped. It adds no row and no table entry.
                if (sentenceid == -1 || this.KnowledgeSet.Corpus.CorpusSentencehashtable.ContainsKey(sentenceid))
                {
                    continue;
                }
                // The tree is rebuilt through the corpus's own XML loader, so the list and tables
                // get a node built the same way as stored ones. It is then given the database id.
                Telvenex.Mind.SemanticNode node = this.KnowledgeSet.Corpus.LoadSemanticNodeFromXml(new Telvenex.Mind.XmlSemanticNode(tree).ToXml());
                node.SentenceId = sentenceid;
                // The text and the node go into two tables under the same id, the same tables Load
                // and the duplicate check read. The node is then enrolled as an instance.
                this.KnowledgeSet.Corpus.CorpusSentencehashtable.Add(sentenceid, tree.Value);
                this.KnowledgeSet.Corpus.CorpusSemanticNodes.Add(sentenceid, node);
                this.KnowledgeSet.Corpus.EnrollSemanticInstance(node, true);
                ListViewItem item = this.listViewCorpus.Items.Add(sentenceid.ToString());
                item.SubItems.Add(node.Value);
                item.Tag = node;
            }
        }

        /// <summary>
        /// Null until the first import, then replaced at the start of each one.
        /// </summary>
        private List<Telvenex.Mind.SemanticNode> inportedTrees;

        /// <summary>
        /// The importer calls this for each tree it parses during Inport; it only buffers the tree.
        /// </summary>
        private void inporter_SemanticNodeParsedEvent(Telvenex.Mind.SemanticNode node)
        {
            this.inportedTrees.Add(node);
        }

        /// <summary>
        /// Returns the text to show for one sentence, or null when there is nothing to show in a
        /// box.
        /// </summary>
        private delegate string LearnHandler(Telvenex.Mind.SemanticNode node);

        private void learnNamedEntitiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ShowLearnt("LearnNamedEntities", new LearnHandler(this.LearnNamedEntitiesText));
        }

        /// <summary>
        /// One entity per line, joined by CRLF. If nothing new was learnt, the box is empty.
        /// </summary>
        private string LearnNamedEntitiesText(Telvenex.Mind.SemanticNode node)
        {
            return string.Join("\r\n", this.LearnNamedEntities(node).ToArray());
        }

        private void recognizeEntitiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ShowLearnt("RecognizeEntities", new LearnHandler(this.RecognizeEntitiesText));
        }

        private string RecognizeEntitiesText(Telvenex.Mind.SemanticNode node)
        {
            // The sentence text (node.Value) is searched, not the tree.
            return string.Join("\r\n", this.RecognizeEntities(node.Value).ToArray());
        }

        /// <summary>
        /// The learnt tree shows in the generated tree view.
        /// </summary>
        private void learnVocabularyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ShowLearnt(null, new LearnHandler(this.ShowLearntVocabulary));
        }

        /// <summary>
        /// Clearing first keeps the previous tree's nodes from staying in the view. Returning null
        /// makes ShowLearnt skip the message box.
        /// </summary>
        private string ShowLearntVocabulary(Telvenex.Mind.SemanticNode node)
        {
            this.semanticTreeUserControlGenerated.Nodes.Clear();
            this.semanticTreeUserControlGenerated.RootNode = this.LearnVocabulary(node);
            return null;
        }

        /// <summary>
        /// Learns from the first selected sentence's stored tree and shows what was learnt, or the
        /// learner's error.
        /// </summary>
        private void ShowLearnt(string title, LearnHandler learn)
        {
            if (this.listViewCorpus.SelectedItems.Count != 0)
            {
                try
                {
                    // Only the first selected row is used, even when several are selected.
                    string learnt = learn((Telvenex.Mind.SemanticNode) this.listViewCorpus.SelectedItems[0].Tag);
                    // A null title means the handler has already shown its result itself.
                    if (title != null)
                    {
                        MessageBox.Show(this, learnt, title);
                    }
                }
                catch (Exception exception)
                {
                    MessageBox.Show(this, exception.ToString());
                }
            }
        }

        /// <summary>
        /// The named entities of the tree that the entity recognizer learns and stores, from the
        /// tree as the corpus learner learns it (its words' classes, its patterns).
        /// </summary>
        internal List<string> LearnNamedEntities(Telvenex.Mind.SemanticNode node)
        {
            List<string> learnt = new List<string>();
            // The snapshot keeps the keys known before learning. For example, with known {A, B}
            // and {A, B, C} afterwards, only C is returned; entities that were already known are
            // not reported even if this sentence holds them.
            System.Collections.Hashtable known = (System.Collections.Hashtable) this.KnowledgeSet.NamedEntities.Clone();
            // LearnVocabulary runs first, so this also learns the sentence's vocabulary into the
            // knowledge set.
            new Semantics.Learn.EntityRecognizer(this.KnowledgeSet).LearnNamedEntity(this.LearnVocabulary(node), node.SentenceId);
            foreach (string entity in this.KnowledgeSet.NamedEntities.Keys)
            {
                if (!known.ContainsKey(entity))
                {
                    learnt.Add(entity);
                }
            }
            return learnt;
        }

        /// <summary>
        /// The learnt named entities that the sentence holds.
        /// </summary>
        internal List<string> RecognizeEntities(string sentence)
        {
            List<string> found = new List<string>();
            foreach (string entity in this.KnowledgeSet.NamedEntities.Keys)
            {
                // This is a plain substring test, so overlapping entries are all found. For
                // example, with entities "A" and "AB", a sentence containing "AB" reports both.
                // Results follow the Hashtable's key order.
                if (sentence.Contains(entity))
                {
                    found.Add(entity);
                }
            }
            return found;
        }

        /// <summary>
        /// The corpus learner learns a copy of the tree into the knowledge set: its words, then its
        /// phrases and sentence patterns. The copy is washed first: a phrase over one node is that node.
        /// </summary>
        internal Telvenex.Mind.SemanticNode LearnVocabulary(Telvenex.Mind.SemanticNode node)
        {
            Telvenex.Mind.SemanticNode instance = new KnowledgeBase.Corpus.CorpusTransform(this.KnowledgeSet).WashNode(node.Copy());
            new Semantics.Learn.CorpusLearner(this.KnowledgeSet).LearnInstance(instance);
            // The learnt tree is the sentence's instance of its patterns, in place of the tree
            // enrolled for the sentence before (the stored one, or one learnt earlier).
            KnowledgeBase.Corpus.Corpus corpus = this.KnowledgeSet.Corpus;
            if (corpus.SemanticNodesHashtable.ContainsKey(instance.InstanceId))
            {
                corpus.EnrollSemanticInstance(corpus.SemanticNodesHashtable[instance.InstanceId], false);
            }
            // The new tree is enrolled even when nothing was enrolled under its id before, so a
            // sentence's first learning adds its instance.
            corpus.EnrollSemanticInstance(instance, true);
            return instance;
        }

        private void ShowSelectedSentence()
        {
            Telvenex.Mind.SemanticNode node = (Telvenex.Mind.SemanticNode) this.listViewCorpus.SelectedItems[0].Tag;
            // Parking the node here lets the XML tab render it later without going back to the
            // list.
            this.tabControl2.Tag = node;
            this.semanticTreeUserControlStored.Nodes.Clear();
            this.semanticTreeUserControlStored.RootNode = node;
        }

        private void tabControl2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The XML is built only when the XML tab is chosen. Selecting another row while that
            // tab is open leaves the old text until the tab is left and chosen again.
            if ((this.tabControl2.SelectedTab == this.tabPageXML) && (this.tabControl2.Tag != null))
            {
                Telvenex.Mind.SemanticNode tag = (Telvenex.Mind.SemanticNode) this.tabControl2.Tag;
                this.textBoxXML.Text = new Telvenex.Mind.XmlSemanticNode(tag).ToXml();
            }
        }
    }
}
