using System;
using System.IO;
using System.Windows.Forms;
using KnowledgeBase;
using KnowledgeBase.Storage;
using Semantics;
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
        }

        /// <summary>
        /// Loads the knowledge set from the snapshot beside the program when there is one, else
        /// from the database, and shows what was loaded in the status bar.
        /// </summary>
        public void LoadKnowledgeSet()
        {
            try
            {
                string source;
                if (File.Exists(SnapshotFile))
                {
                    NLP.Initialize();
                    source = SnapshotFile;
                }
                else
                {
                    Reference.KnowledgeSet = Reference.GetKnowledgeSet(MainKnowledgeSetName);
                    source = "数据库";
                }
                toolStripStatusLabelKnowledgeSet.Text = DescribeKnowledgeSet(Reference.KnowledgeSet, source);
            }
            catch (Exception ex)
            {
                toolStripStatusLabelKnowledgeSet.Text = "知识集未载入: " + ex.Message;
            }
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

        private void toolStripMenuItemExit_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
