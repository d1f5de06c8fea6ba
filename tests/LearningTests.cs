using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using KnowledgeBase;
using Pyramid.Omni;
using Pyramid.Semantic;
using Semantics;
using Semantics.Learn;
using Telvenex.Mind;
using Telvenex.Mind.DataAccess;
using Xunit;
using SemanticNode = Telvenex.Mind.SemanticNode;

namespace Pyramid.Tests
{
    [Collection("database")]
    public class LearningTests
    {
        // A tree in the Chinese Treebank's brackets, as the importer reads it.
        static SemanticNode Treebank(string text)
        {
            SemanticNode tree = null;
            InporterChineseTreeBank inporter = new InporterChineseTreeBank();
            inporter.SemanticNodeParsedEvent += node => tree = node;
            inporter.InportFromText(text);
            return tree;
        }

        [Fact]
        public void TreesImportedInTheTreebankSetTeachWordsPatternsAndANameThatParseCalibrateAndArePrioritised()
        {
            string file = CorpusTests.CtbFile("chtb_0303.fid", "( (IP (NP-SBJ (NN 妈妈)) (VP (VV 购买) (NP-OBJ (NN 蔬菜)))) )",
                "( (IP (NP-SBJ (NR 张三)) (VP (VV 购买) (NP-OBJ (NN 水果)))) )", "( (FRAG (NP (NN 爸爸)) (VP (VV 购买) (NP (NN 蔬菜)))) )",
                "( (IP (NP-SBJ (PN 你)) (VP (VV 购买) (NP-OBJ (NN 水果)))) )");
            KnowledgeSet ks = null;
            string[] names = null, found = null, prior = null;
            SemanticNode top = null;
            SemanticPattern sentence = null, fragment = null;
            int[] calibrated = null;
            PatternTests.RunUi(() =>
            {
                MainFrame main = new MainFrame();
                SemanticCorpusWindow window = CorpusTests.OpenTreebank(main);
                ks = KnowledgeBase.Reference.KnowledgeSet;
                window.InportChineseTreeBank(file);
                ListView list = CorpusTests.Field<ListView>(window, "listViewCorpus");
                ListViewItem[] rows = new[] { "妈妈购买蔬菜", "张三购买水果", "爸爸购买蔬菜", "你购买水果" }.Select(t => CorpusTests.Row(window, t)).ToArray();
                foreach (ListViewItem row in rows)
                {
                    list.SelectedItems.Clear();
                    row.Selected = true;
                    CorpusTests.Field<ToolStripMenuItem>(window, "learnVocabularyToolStripMenuItem").PerformClick();
                }
                // punctuation that the ontology does not hold stops the learning
                Exception error = Assert.Throws<Exception>(() => window.LearnVocabulary(Treebank("((IP (PN 她) (PU 。)))")));
                Assert.Contains("标点'。'没有有效的本体节点", error.Message);
                names = window.LearnNamedEntities((SemanticNode)rows[1].Tag).ToArray();
                found = window.RecognizeEntities("张三来了").ToArray();
                // two sentences calibrated in the background
                list.SelectedItems.Clear();
                rows[1].Selected = rows[3].Selected = true;
                CorpusTests.Field<ToolStripMenuItem>(window, "semanticCalibrateToolStripMenuItem").PerformClick();
                calibrated = new[] { int.Parse(rows[1].Text), int.Parse(rows[3].Text) };

                // a new sentence of learnt words
                CorpusTests.Field<ToolStripTextBox>(main, "toolStripTextBoxSentence").Text = "爸爸购买水果";
                ToolStripMenuItem parse = (ToolStripMenuItem)main.MainMenuStrip.Items["toolStripMenuItemParse"];
                parse.DropDownItems["toolStripMenuItemTELRARA"].PerformClick();
                TELRARA.TELRARAForm chart = main.OwnedForms.OfType<TELRARA.TELRARAForm>().Single();
                Semantics.Base.TELRARATree tree = CorpusTests.Field<Semantics.Base.TELRARATree>(chart, "TELRARATree");
                top = tree[0, tree.Dimension - 1].SemanticNodes.Cast<SemanticNode>().First(n => n.IsValidNode());
                chart.Close();

                // the sentence and the fragment compete over the same roles: the fragment is set prior
                sentence = ks.PatternSet.GetPattern("IP", "[事物]-[行为]");
                fragment = ks.PatternSet.GetPattern("FRAG", "[事物]-[行为]");
                ToolStripMenuItem knowledge = (ToolStripMenuItem)main.MainMenuStrip.Items["toolStripMenuItemKnowledge"];
                knowledge.DropDownItems["toolStripMenuItemSemanticPatterns"].PerformClick();
                KnowledgeBase.Pattern.PatternWindow patterns = Application.OpenForms.OfType<KnowledgeBase.Pattern.PatternWindow>().Single();
                SemanticNetworkTests.Find<ListView>(patterns, "listViewSemanticPatterns").Items.Cast<ListViewItem>().Single(i => i.Tag == sentence).Selected = true;
                knowledge.DropDownItems["toolStripMenuItemPatternPriority"].PerformClick();
                SemanticNetworkTests.Find<TabControl>(patterns, "tabControl1").SelectedIndex = 1;
                prior = SemanticNetworkTests.Find<ListView>(patterns, "listViewUnderPatterns").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                patterns.Close();
                window.Close();
                main.Dispose();
            }, f =>
            {
                Pattern.PatternPriorityPKDialog dialog = f as Pattern.PatternPriorityPKDialog;
                if (dialog != null)
                {
                    ListView candidates = SemanticNetworkTests.Find<ListView>(dialog, "listViewPatterns");
                    Assert.Equal(2, candidates.Items.Count);
                    candidates.Items.Cast<ListViewItem>().Single(i => i.Tag == fragment).Selected = true;
                    SemanticNetworkTests.Find<Button>(dialog, "buttonSetPrior").PerformClick();
                    SemanticNetworkTests.Find<Button>(dialog, "buttonClose").PerformClick();
                }
                return f is SemanticCorpusWindow || f is KnowledgeBase.Pattern.PatternWindow || f is TELRARA.TELRARAForm || f is UI.ProgressDialog || dialog != null;
            });
            Directory.Delete(Path.GetDirectoryName(file), true);

            // the words under ontology nodes of their tags' categories, the name under [人名]
            Assert.True(ks.Dictionary.GetWord("妈妈", "NN").Node.Is("[事物]"));
            Assert.True(ks.Dictionary.GetWord("购买", "VV").Node.Is("[行为]"));
            Assert.Equal(new[] { "张三" }, names);
            Assert.Equal(new[] { "张三" }, found);
            Assert.Equal("张三", ((string)new CoBase().GetDataRow("[ChineseTreebank].[NamedEntity]", "Text LIKE '张三'")["Text"]).Trim());
            Assert.Contains(top.Pattern, new[] { sentence, fragment });
            foreach (int id in calibrated)
                Assert.StartsWith("<Training>", (string)new CoBase().GetDataRow("Sentence", "SentenceId=" + id)["Caliber"]);
            Assert.NotNull(new CoBase().GetDataRow("SemanticPatternPK", "PatternHigh=" + fragment.PatternId + " AND PatternLow=" + sentence.PatternId));
            Assert.Equal(new[] { fragment.PatternId.ToString() }, prior);

            // the next start has the learnt words with their nodes, and the patterns
            KnowledgeBase.Reference.OntologyPool.Reload();
            KnowledgeSet next = new KnowledgeSet("Treebank");
            Assert.Equal("妈妈", next.Dictionary.GetWord("妈妈", "NN").Node.Value);
            Assert.NotNull(next.PatternSet.GetPattern("IP", "[事物]-[行为]"));
        }

        [Fact]
        public void ThePatternBreakerSplitsATwoLevelPatternIntoItsSingleLevelParts()
        {
            KnowledgeSet ks = TestKnowledge.Make(new string[0], new string[0]);
            ks.Memory = new Memory("ChineseTreebank");   // distinct ids for the concepts the patterns index
            foreach (string c in new[] { "[行为]", "[属性]", "[时态助词]", "区域", "[事物]", "ADJP", "[副词]", "PP_LOC", "PP_BNF", "PP_DIR", "PP_MNR", "PP_PRP", "[实例模式]" })
                ks.ResolveOrInsertNode(c, "[概念]");
            Context.SpecialNodes.RelationNodeInstance_Pattern = ks.Ontology.ResolveNode("[实例模式]");
            ks.PatternSet.EnableAmbiguity = true;
            // the core patterns the breaker splits by: conception, then its roles
            string[] cores = { "[行为] [属性] [行为]", "[行为] [行为] [时态助词]", "事件 区域 事件", "[事物] [属性] [事物]", "[事物] ADJP [事物]", "IP [事物] [行为]",
                "[行为] PP_LOC [行为]", "[行为] [行为] [副词]", "[行为] PP_BNF [行为]", "[行为] PP_DIR [行为]", "[行为] PP_MNR [行为]", "[行为] PP_PRP [行为]" };
            for (int i = 0; i < cores.Length; i++)
            {
                string[] parts = cores[i].Split(' ');
                TestKnowledge.AddPattern(ks, i + 1, parts[0], 0.5, parts.Skip(1).ToArray());
            }
            SemanticPattern flat = TestKnowledge.AddPattern(ks, 20, "IP", 0.5, "[事物]", "[属性]", "[行为]");
            SemanticPattern sentence = ks.PatternSet.GetPatternById(6), predicate = ks.PatternSet.GetPatternById(1);
            Edge.ConnectNode(new SemanticNode(), Context.SpecialNodes.RelationNodeInstance_Pattern, sentence);   // seen in the corpus

            SemanticNode node = new SemanticNode();
            node.Pattern = flat;
            Edge.ConnectNode(node, Context.SpecialNodes.RelationNodeInstance_Pattern, flat);
            foreach (string[] word in new[] { new[] { "他", "[事物]" }, new[] { "很", "[属性]" }, new[] { "高兴", "[行为]" } })
            {
                SemanticNode leaf = new SemanticNode();
                leaf.Value = word[0];
                ((Node)leaf).Ego = ks.Ontology.ResolveNode(word[1]);
                node.AddChildNode(leaf);
            }
            new PatternBreaker(ks.PatternSet).BreakDownCascade(node);

            Assert.Same(sentence, node.Pattern);
            Assert.Equal(new[] { "他", "很高兴" }, node.Children.Cast<SemanticConnection>().Select(c => c.Child.Value));
            SemanticNode split = node.Children[1].Child;
            Assert.Same(predicate, split.Pattern);
            Assert.Equal(new[] { "很", "高兴" }, split.Children.Cast<SemanticConnection>().Select(c => c.Child.Value));
        }
    }
}
