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
    [Collection("database")]
    public class CorpusTests
    {
        internal static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(owner);
        }

        [Fact]
        public void AChineseTreebankFileJoinsTheCorpusTheListAndTheDatabase()
        {
            KnowledgeSet ks = TestKnowledge.Make(new string[0], new string[0]);
            string dir = Path.Combine(Path.GetTempPath(), "pyramid-ctb-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "chtb_0301.fid");
            File.WriteAllBytes(file, Encoding.GetEncoding("gb2312").GetBytes(
                "<S ID=1>\n( (IP (NP-SBJ (PN 她))\n      (VP (VV 读) (NP-OBJ (NN 报纸)))) )\n</S>\n"));
            Windows.ShowAndClose(() => new SemanticCorpusWindow(), form =>
            {
                SemanticCorpusWindow window = (SemanticCorpusWindow)form;
                // an empty selection does nothing
                Field<ToolStripMenuItem>(window, "semanticCalibrateToolStripMenuItem").PerformClick();
                Assert.Equal("", Field<TextBox>(window, "textBoxCaliberationXML").Text);

                window.InportChineseTreeBank(file);
                ListViewItem row = Field<ListView>(window, "listViewCorpus").Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == "她读报纸");
                int id = int.Parse(row.Text);
                SemanticNode tree = ks.Corpus.CorpusSemanticNodes[id];
                Assert.Same(tree, row.Tag);
                Assert.Equal("IP", tree.Children[0].Child.Conception.Value);
                Assert.Equal(new[] { "她", "读", "报纸" }, tree.GetLeafNodes().Select(n => n.Value));

                System.Data.DataRow stored = new CoBase().GetDataRow("SentenceView", "SentenceId=" + id);
                Assert.Equal(7, (int)stored["SourceId"]);
                Assert.Equal(301, (int)stored["CTBArticleId"]);
                Assert.Equal(3, (int)stored["WordsNumber"]);
            });
            Directory.Delete(dir, true);
        }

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
            SemanticNode stored = new OmniController().GetParsingResult(new OmniController().Process("我吃苹果"));
            stored.SentenceId = 7001;
            CorpusProcessor processor = new CorpusProcessor(ks, null);

            Caliberator matching = processor.Calibrate(stored, false, false);
            Assert.Equal(1, matching.ParsedResult.Caliber.Pattern.PatternId);
            Assert.Equal("<Training><Caliberation /><WSDConditions /></Training>", matching.CaliberationToXml());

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
            stored.SentenceId = new CoSentence().InsertSentence("我吃苹果", 10);
            Telvenex.Mind.SemanticPattern statement = TestKnowledge.AddPattern(ks, 2, "陈述", 0.8, "人", "动作", "食物");

            HierarchyTests.OnUiThread(() => new CorpusProcessor(ks, null).CaliberateMultiple(
                new Semantics.Learn.CaliberSemanticNodeEnumerator(new System.Collections.Generic.List<SemanticNode> { stored }), 1));

            string caliber = (string)new CoBase().GetDataRow("Sentence", "SentenceId=" + stored.SentenceId)["Caliber"];
            Assert.Contains("<LoserConnection PatternId=\"2\" Role=\"1\" />", caliber);
            // the sentence's pattern restrains the one the parser took, in each role
            Assert.NotNull(ks.PatternSet.GetPatternById(1).Roles[1].GetEdge(Context.SpecialNodes.RelationNodeRestrain, Edge.EdgeDirection.Out, statement.Roles[1]));
        }
    }
}
