using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Windows.Forms;
using KnowledgeBase;
using KnowledgeBase.Corpus;
using KnowledgeBase.Storage;
using Semantics;
using Semantics.Base;
using Semantics.Omni;
using Telvenex.Mind.Dictionary;

namespace Pyramid
{
    /// <summary>
    /// The program's main window: its menu opens the program's windows and tools.
    /// </summary>
    public partial class MainFrame : Form
    {
        /// <summary>
        /// The knowledge set that the program works on when it starts from the database.
        /// </summary>
        public const string MainKnowledgeSetName = "订餐小秘书";
        public const string SnapshotFile = "Semantics.Storage.dll";

        public MainFrame()
        {
            InitializeComponent();
        }

        private void MainFrame_Load(object sender, EventArgs e)
        {
            LoadKnowledgeSet();
            // the question-answering service is made on a client's first call
            Reference.GetReference().RemoteablePyramidCreatedEvent += new Reference.RemoteablePyramidCreatedEventHandler(MainFrame_RemoteablePyramidCreated);
            try
            {
                RegisterRemoting(Properties.Settings.Default.RemotingPort);
            }
            catch (Exception ex)
            {
                toolStripStatusLabelKnowledgeSet.Text += " | 远程服务未启动: " + ex.Message;
            }
        }

        private void MainFrame_FormClosed(object sender, FormClosedEventArgs e)
        {
            Reference.GetReference().RemoteablePyramidCreatedEvent -= new Reference.RemoteablePyramidCreatedEventHandler(MainFrame_RemoteablePyramidCreated);
        }

        private void MainFrame_RemoteablePyramidCreated(Reference sender, Reference.RemoteablePyramidCreatedEventArgs e)
        {
            BeginInvoke(new MethodInvoker(NoteQuestionAnswering));
        }

        private void NoteQuestionAnswering()
        {
            toolStripStatusLabelKnowledgeSet.Text += " | 问答服务已启用";
        }

        private static Telvenex.Mind.IMentor GetCorpusMentor()
        {
            return new CorpusMentor();
        }

        private static bool servicesRegistered;

        /// <summary>
        /// Offers the program's remote services on a TCP channel bound to 127.0.0.1 at the port:
        /// the corpus-annotation service RemotableMentor, whose mentor is the loaded knowledge
        /// set's corpus, and the question-answering and dialogue service RemotablePyramid.
        /// </summary>
        public static TcpChannel RegisterRemoting(int port)
        {
            Hashtable properties = new Hashtable();
            properties["name"] = "Pyramid:" + port;
            properties["port"] = port;
            properties["bindTo"] = "127.0.0.1";
            TcpChannel channel = new TcpChannel(properties, null, null);
            ChannelServices.RegisterChannel(channel, false);
            if (!servicesRegistered)
            {
                Semantics.Base.Reference.GetReference().GetMentorEvent += new Semantics.Base.Reference.GetMentorEventHandler(GetCorpusMentor);
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(Semantics.Base.RemotableMentor), "RemotableMentor", WellKnownObjectMode.Singleton);
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(RemotablePyramid), "RemotablePyramid", WellKnownObjectMode.Singleton);
                servicesRegistered = true;
            }
            return channel;
        }

        /// <summary>
        /// Loads the knowledge set from the snapshot beside the program when there is one, else
        /// the main set from the database (chosen in the list of sets), and shows what was loaded
        /// in the status bar.
        /// </summary>
        public void LoadKnowledgeSet()
        {
            try
            {
                if (File.Exists(SnapshotFile))
                {
                    NLP.Initialize();
                    toolStripStatusLabelKnowledgeSet.Text = DescribeKnowledgeSet(KnowledgeBase.Reference.KnowledgeSet, SnapshotFile);
                }
                else
                    toolStripComboBoxKnowledgeSet.SelectedItem = MainKnowledgeSetName;
            }
            catch (Exception ex)
            {
                toolStripStatusLabelKnowledgeSet.Text = "知识集未载入: " + ex.Message;
            }
        }

        /// <summary>
        /// Loads the named set from the database; the program works on it from now on.
        /// </summary>
        public void LoadKnowledgeSet(string setname)
        {
            try
            {
                KnowledgeBase.Reference.KnowledgeSet = KnowledgeBase.Reference.GetKnowledgeSet(setname);
                toolStripStatusLabelKnowledgeSet.Text = DescribeKnowledgeSet(KnowledgeBase.Reference.KnowledgeSet, "数据库");
            }
            catch (Exception ex)
            {
                toolStripStatusLabelKnowledgeSet.Text = "知识集 " + setname + " 未载入: " + ex.Message;
            }
        }

        private void toolStripComboBoxKnowledgeSet_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadKnowledgeSet((string)toolStripComboBoxKnowledgeSet.SelectedItem);
        }

        /// <summary>
        /// The set's name, where it came from, and its counts of nodes, words, patterns and corpus
        /// sentences.
        /// </summary>
        public static string DescribeKnowledgeSet(KnowledgeSet ks, string source)
        {
            int words = 0;
            Dictionary dictionary = ks.Dictionary as Dictionary;
            if (dictionary != null)
            {
                foreach (CharWords cw in dictionary.Characters)
                    foreach (Word w in cw.Words)
                        words++;
            }
            return "知识集 " + (ks.SetName ?? "") + " (" + source + "): "
                + (ks.Ontology == null ? 0 : ks.Ontology.Nodes.Count) + " 节点, "
                + words + " 词, "
                + (ks.PatternSet == null ? 0 : ks.PatternSet.PatternIdHashtable.Count) + " 模式, "
                + ks.Corpus.CorpusSemanticNodes.Count + " 语料句";
        }

        private void toolStripMenuItemSaveSnapshot_Click(object sender, EventArgs e)
        {
            try
            {
                new KnowledgeStorage().Serialize();
                toolStripStatusLabelKnowledgeSet.Text = "快照已保存: " + Path.GetFullPath(SnapshotFile);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "保存快照");
            }
        }

        /// <summary>
        /// The words of the sentence as the segmentor cuts it (none for an empty sentence): each
        /// slice that is no run of words is one word; in a run, the longest word at each place.
        /// </summary>
        public static List<string> SegmentWords(string sentence)
        {
            List<string> words = new List<string>();
            if (string.IsNullOrEmpty(sentence))
                return words;
            foreach (Slice slice in new OmniSegmentor().Segment(sentence))
            {
                if (slice.Tree == null)
                {
                    words.Add(slice.Value);
                    continue;
                }
                for (int row = 0; row < slice.Tree.Dimension; )
                {
                    int column = slice.Tree.Dimension - 1;
                    while (slice.Tree[row, column].Value == null)
                        column--;
                    words.Add(slice.Tree[row, column].Value);
                    row = column + 1;
                }
            }
            return words;
        }

        private void toolStripMenuItemSegment_Click(object sender, EventArgs e)
        {
            try
            {
                MessageBox.Show(this, string.Join(" / ", SegmentWords(toolStripTextBoxSentence.Text).ToArray()), "分词");
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "分词");
            }
        }

        /// <summary>
        /// Opens the concept hierarchy of the loaded set through the bridge (one window at a time).
        /// </summary>
        private void toolStripMenuItemHierarchy_Click(object sender, EventArgs e)
        {
            try
            {
                NLP.ShowClassHierarchy();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "概念层次");
            }
        }

        private KnowledgeBase.Pattern.PatternWindow patternWindow;

        /// <summary>
        /// Opens the patterns of the loaded set through the bridge (one window at a time); a
        /// pattern's example parsed there opens in TELRARAForm.
        /// </summary>
        private void toolStripMenuItemSemanticPatterns_Click(object sender, EventArgs e)
        {
            try
            {
                KnowledgeBase.Pattern.PatternWindow window = (KnowledgeBase.Pattern.PatternWindow)((ISemantics)NLP.Bridge).ShowSemanticPattners();
                if (window != patternWindow)
                {
                    patternWindow = window;
                    window.ParseExampleEvent += new KnowledgeBase.Pattern.PatternEventHandler(patternWindow_ParseExample);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "语义模式");
            }
        }

        private void patternWindow_ParseExample(object sender, KnowledgeBase.Pattern.PatternEventArgs e)
        {
            try
            {
                new TELRARA.TELRARAForm(new Omni.OmniController().Process(e.Pattern.Example), -1).Show(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "解析例句");
            }
        }

        /// <summary>
        /// Sets which of the patterns that compete over the role nodes of the pattern selected in
        /// the patterns window (the set's candidates for those nodes) is prior.
        /// </summary>
        private void toolStripMenuItemPatternPriority_Click(object sender, EventArgs e)
        {
            Telvenex.Mind.SemanticPattern selected = patternWindow == null || patternWindow.IsDisposed ? null : patternWindow.SelectedPattern;
            if (selected == null)
            {
                MessageBox.Show(this, "请在语义模式窗口选择一个模式", "模式优先级");
                return;
            }
            NodeList rolenodes = new NodeList();
            foreach (SemanticRole role in selected.Roles)
                rolenodes.Add(role.Node);
            new Pattern.PatternPriorityPKDialog(KnowledgeBase.Reference.KnowledgeSet.PatternSet.FindCandidatePatterns(rolenodes)).ShowDialog(this);
        }

        private void toolStripMenuItemTELRARA_Click(object sender, EventArgs e)
        {
            try
            {
                new TELRARA.TELRARAForm(new Omni.OmniController().Process(toolStripTextBoxSentence.Text), -1).Show(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "TELRARA 分析");
            }
        }

        /// <summary>
        /// FENSALIX parses a sentence of tagged words ("我/r 吃/v 苹果/n") by the grammar rules; the
        /// chart of its last step shows.
        /// </summary>
        private void toolStripMenuItemFENSALIX_Click(object sender, EventArgs e)
        {
            try
            {
                Semantics.FENSALIX.FENSALIX fensalix = new Semantics.FENSALIX.FENSALIX();
                fensalix.Parse(toolStripTextBoxSentence.Text);
                FENSALIX.FENSALIXProcessor processor = (FENSALIX.FENSALIXProcessor)fensalix.Processors[fensalix.Processors.Count - 1];
                new Semantics.FENSALIX.CYKForm(processor.CCTree).Show(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "FENSALIX 分析");
            }
        }

        /// <summary>
        /// Opens the corpus window on the loaded knowledge set's corpus sentences.
        /// </summary>
        private void toolStripMenuItemCorpus_Click(object sender, EventArgs e)
        {
            new Semantic.SemanticCorpusWindow().Show(this);
        }

        private void toolStripMenuItemExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Opens the network window on the loaded knowledge set's ontology, with the set's store
        /// when it has one, or on a new network when no set is loaded.
        /// </summary>
        private void toolStripMenuItemSemanticNetwork_Click(object sender, EventArgs e)
        {
            KnowledgeBase.KnowledgeSet set = KnowledgeBase.Reference.KnowledgeSet;
            SN.SemanticNetworkForm form;
            if (set == null || set.Ontology == null)
                form = new SN.SemanticNetworkForm(new Graph());
            else if (set.Memory == null)
                form = new SN.SemanticNetworkForm(set.Ontology);
            else
                form = new SN.SemanticNetworkForm(set.Ontology, set.Memory);
            // the title names the set, and 存为模式 labels the pattern with it
            if (set != null)
                form.Text = set.SetName;
            form.Show(this);
        }

        /// <summary>
        /// The pragmatic semantic-network patterns of the database; a sentence makes a new one.
        /// </summary>
        private void toolStripMenuItemSNPattern_Click(object sender, EventArgs e)
        {
            new SN.SNPatternWindow().Show(this);
        }

        /// <summary>
        /// The questions of the QA log, and those the question-answering service answers from now on.
        /// </summary>
        private void toolStripMenuItemQALog_Click(object sender, EventArgs e)
        {
            new PyramidServer.QALogWindow().Show(this);
        }

        /// <summary>
        /// The dialogue sessions of the service, and those it opens from now on.
        /// </summary>
        private void toolStripMenuItemSessionPool_Click(object sender, EventArgs e)
        {
            new Semantics.Brain.SessionPoolWindow(Brain.SessionPool.GetSesssionPool()).Show(this);
        }
    }
}
