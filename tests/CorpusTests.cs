/*
 * Tests of the corpus window and the corpus processor. One test imports a GB2312 Chinese Treebank
 * file through the main window's Treebank knowledge set, then checks the list row, the stored
 * database row and the corpus read back after a reload. The other two parse 我吃苹果 under a
 * one-pattern knowledge set and calibrate that stored tree against fresh parses, directly and in
 * the background. Helpers reach private controls by reflection, write treebank files into
 * temporary directories, and find rows by sentence text. Window work goes through
 * HierarchyTests.OnUiThread.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using KnowledgeBase;
using Pyramid.Learn;
using Pyramid.Omni;
using Pyramid.Semantic;
using Semantics;
using Telvenex.Mind.DataAccess;
using Xunit;
using SemanticNode = Telvenex.Mind.SemanticNode;

namespace Pyramid.Tests
{
    /// <summary>
    /// Shares the "database" collection with HierarchyTests, and xUnit runs the tests of one
    /// collection one after another.
    /// </summary>
    [Collection("database")]
    public class CorpusTests
    {
        /// <summary>
        /// Reads a non-public instance field by name through reflection. Only fields declared on
        /// the runtime class are searched, not private fields of its base classes. A wrong name
        /// gives a NullReferenceException, and a wrong T gives an InvalidCastException.
        /// </summary>
        internal static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(owner);
        }

        // A file of the Chinese Treebank (GB2312) holding the trees, named with its article number.
        internal static string CtbFile(string name, params string[] trees)
        {
            // Each call gets its own GUID-named directory, so the file can carry the article
            // number in its name (such as chtb_0301.fid) without clashing with an earlier run.
            string dir = Path.Combine(Path.GetTempPath(), "pyramid.ctb-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, name);
            // Numbers the trees from 1 in S elements: two trees become <S ID=1> and <S ID=2>, each
            // followed by its tree and </S>.
            File.WriteAllBytes(file, Encoding.GetEncoding("gb2312").GetBytes(string.Concat(trees.Select((t, i) => "<S ID=" + (i + 1) + ">\n" + t + "\n</S>\n"))));
            return file;
        }

        // The main window works on the Treebank set, chosen in its list of sets; its corpus window.
        internal static SemanticCorpusWindow OpenTreebank(MainFrame main)
        {
            Field<ToolStripComboBox>(main, "toolStripComboBoxKnowledgeSet").SelectedItem = "Treebank";
            string status = Field<ToolStripStatusLabel>(main, "toolStripStatusLabelKnowledgeSet").Text;
            // The status label must begin with this prefix once the set has loaded from the
            // database; on failure the message shows the actual label text.
            Assert.True(status.StartsWith("知识集 Treebank (数据库): "), status);
            ((ToolStripMenuItem)main.MainMenuStrip.Items["toolStripMenuItemKnowledge"]).DropDownItems["toolStripMenuItemCorpus"].PerformClick();
            // The menu click opens the corpus window as a form owned by the main window; Single
            // fails if there is none or more than one.
            return main.OwnedForms.OfType<SemanticCorpusWindow>().Single();
        }

        internal static ListViewItem Row(SemanticCorpusWindow window, string sentence)
        {
            // Column 0 of a row holds the sentence id and sub-item 1 holds the sentence text.
            // Single needs exactly one row with that text.
            return Field<ListView>(window, "listViewCorpus").Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == sentence);
        }

        [Fact]
        public void AChineseTreebankFileImportedInTheTreebankSetIsItsCorpusAtTheNextStart()
        {
            // The second tree has an empty subject (-NONE- *pro*), so its row text is 读杂志: empty
            // elements add no words.
            string file = CtbFile("chtb_0301.fid", "( (IP (NP-SBJ (PN 她))\n      (VP (VV 读) (NP-OBJ (NN 报纸)))) )", "( (IP (NP-SBJ (-NONE- *pro*)) (VP (VV 读) (NP-OBJ (NN 杂志)))) )");
            // Set on the UI thread and read afterwards for the database checks.
            int id = 0;
            HierarchyTests.OnUiThread(() =>
            {
                MainFrame main = new MainFrame();
                SemanticCorpusWindow window = OpenTreebank(main);
                // an empty selection does nothing
                Field<ToolStripMenuItem>(window, "semanticCalibrateToolStripMenuItem").PerformClick();
                // With no row selected, the calibration XML box stays empty.
                Assert.Equal("", Field<TextBox>(window, "textBoxCaliberationXML").Text);

                window.InportChineseTreeBank(file);
                ListViewItem row = Row(window, "她读报纸");
                id = int.Parse(row.Text);
                // The row's tag is the tree itself: its root concept is the IP label, and its
                // leaves are the three words, without the NP-SBJ and NP-OBJ function tags.
                Assert.Equal("IP", ((SemanticNode)row.Tag).Conception.Value);
                Assert.Equal(new[] { "她", "读", "报纸" }, ((SemanticNode)row.Tag).GetLeafNodes().Select(n => n.Value));
                // trees with function tags and with a dropped subject are learnt from
                window.LearnVocabulary((SemanticNode)row.Tag);
                window.LearnVocabulary((SemanticNode)Row(window, "读杂志").Tag);
                window.Close();
                main.Dispose();
            });
            // Deleted only after the window has closed and the import has finished.
            Directory.Delete(Path.GetDirectoryName(file), true);

            System.Data.DataRow stored = new CoBase().GetDataRow("SentenceView", "SentenceId=" + id);
            Assert.Equal(7, (int)stored["SourceId"]);
            // The article number comes from the file name: chtb_0301.fid gives 301.
            Assert.Equal(301, (int)stored["CTBArticleId"]);
            Assert.Equal(3, (int)stored["WordsNumber"]);
            // Reloading the pool makes the new KnowledgeSet read the Treebank corpus from the
            // database, as at a fresh start. Its corpus is keyed by the sentence id.
            KnowledgeBase.Reference.OntologyPool.Reload();
            Assert.Equal("她读报纸", new KnowledgeSet("Treebank").Corpus.CorpusSemanticNodes[id].Value);
        }

        /// <summary>
        /// Builds three concepts with one word each, plus a [抑制] node put into the static
        /// RelationNodeRestrain. Pattern 1, "句子", has weight 0.5 over 人 动作 食物.
        /// </summary>
        static KnowledgeSet Knowledge()
        {
            KnowledgeSet ks = TestKnowledge.Make(new[] { "人", "动作", "食物", "[抑制]" }, new[] { "我:人", "吃:动作", "苹果:食物" });
            Context.SpecialNodes.RelationNodeRestrain = ks.Ontology.ResolveNode("[抑制]");
            ks.PatternSet.EnableAmbiguity = true;
            TestKnowledge.AddPattern(ks, 1, "句子", 0.5, "人", "动作", "食物");
            return ks;
        }

        [Fact]
        public void CalibratingASentenceAgainstItsStoredTreeFindsWhereTheParseDiffers()
        {
            KnowledgeSet ks = Knowledge();
            // While only pattern 1 exists, this parse is the tree the later calibrations compare
            // against.
            SemanticNode stored = new OmniController().GetParsingResult(new OmniController().Process("我吃苹果"));
            stored.SentenceId = 7001;
            CorpusProcessor processor = new CorpusProcessor(ks, null);

            // With the set unchanged, the fresh parse agrees with the stored tree. Caliber holds
            // pattern 1, and the XML has only empty sections.
            Caliberator matching = processor.Calibrate(stored, false, false);
            Assert.Equal(1, matching.ParsedResult.Caliber.Pattern.PatternId);
            Assert.Equal("<Training><Caliberation /><WSDConditions /></Training>", matching.CaliberationToXml());

            // Pattern 2 covers the same roles with the higher weight 0.8, so the parser now picks
            // it. Caliber is then null, and the XML names the stored node with pattern 1 as winner
            // and pattern 2 as loser in role 0.
            TestKnowledge.AddPattern(ks, 2, "陈述", 0.8, "人", "动作", "食物");
            Caliberator differing = processor.Calibrate(stored, false, false);
            Assert.Equal(2, differing.ParsedResult.Pattern.PatternId);
            Assert.Null(differing.ParsedResult.Caliber);
            string xml = differing.CaliberationToXml();
            Assert.Contains("<WinnerSemanticNode InstanceId=\"" + SemanticNode.MakeInstanceId(7001, 0, 4) + "\" PatternId=\"1\"><WinnerConnection Role=\"0\"><LoserConnection PatternId=\"2\" Role=\"0\" /></WinnerConnection>", xml);
        }

        [Fact]
        public void CalibratingSentencesInTheBackgroundLearnsAndStoresTheirCaliberation()
        {
            KnowledgeSet ks = Knowledge();
            SemanticNode stored = new OmniController().GetParsingResult(new OmniController().Process("我吃苹果"));
            // The sentence is inserted so that its real id has a Sentence row whose Caliber column
            // can be read back.
            stored.SentenceId = new CoSentence().InsertSentence("我吃苹果", 10);
            Telvenex.Mind.SemanticPattern statement = TestKnowledge.AddPattern(ks, 2, "陈述", 0.8, "人", "动作", "食物");

            HierarchyTests.OnUiThread(() => new CorpusProcessor(ks, null).CaliberateMultiple(
                new Semantics.Learn.CaliberSemanticNodeEnumerator(new System.Collections.Generic.List<SemanticNode> { stored }), 1));

            // The background run writes the calibration XML into the sentence's Caliber column.
            string caliber = (string)new CoBase().GetDataRow("Sentence", "SentenceId=" + stored.SentenceId)["Caliber"];
            Assert.Contains("<LoserConnection PatternId=\"2\" Role=\"1\" />", caliber);
            // the sentence's pattern restrains the one the parser took, in each role
            Assert.NotNull(ks.PatternSet.GetPatternById(1).Roles[1].GetEdge(Context.SpecialNodes.RelationNodeRestrain, Edge.EdgeDirection.Out, statement.Roles[1]));
        }
    }
}
