/*
 * Drives the Treebank corpus window, the parser chart and the pattern window end to end against
 * the database. A small Treebank file is imported, and its trees teach words, a name, calibrations
 * and rules, and a pattern is set prior over another. Each phase runs on a window thread through
 * PatternTests.RunUi, whose callback accepts the expected dialogs and answers message boxes by
 * title through Answer. The knowledge set is then removed from the reference pool by reflection,
 * so a second and a third start load it from storage and show what was persisted. The second test
 * builds a set in memory and checks how PatternBreaker nests a flat three-role pattern.
 */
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
    /// <summary>
    /// Tests in one named xUnit collection run one after another, so the tests that share the
    /// database do not overlap.
    /// </summary>
    [Collection("database")]
    public class LearningTests
    {
        // A tree in the Chinese Treebank's brackets, as the importer reads it.
        static SemanticNode Treebank(string text)
        {
            SemanticNode tree = null;
            InporterChineseTreeBank inporter = new InporterChineseTreeBank();
            // The importer reports each parsed tree through this event and the handler keeps the
            // last one, so for text with a single bracketed tree the result is that tree, and null
            // if no tree is reported.
            inporter.SemanticNodeParsedEvent += node => tree = node;
            inporter.InportFromText(text);
            return tree;
        }

        [Fact]
        public void TreesImportedInTheTreebankSetTeachWordsPatternsAndANameThatParseCalibrateAndArePrioritised()
        {
            // All five trees share the verb, and the third is a FRAG rather than an IP, so the
            // learnt patterns include an IP and a FRAG over the same roles; the second and fifth
            // trees share a name, which the fifth therefore does not learn again.
            string file = CorpusTests.CtbFile("chtb_0303",   // no extension, in a folder whose name has a dot
                "( (IP (NP-SBJ (NN 妈妈)) (VP (VV 购买) (NP-OBJ (NN 蔬菜)))) )",
                "( (IP (NP-SBJ (NR 张三)) (VP (VV 购买) (NP-OBJ (NN 水果)))) )", "( (FRAG (NP (NN 爸爸)) (VP (VV 购买) (NP (NN 蔬菜)))) )",
                "( (IP (NP-SBJ (PN 你)) (VP (VV 购买) (NP-OBJ (NN 水果)))) )", "( (IP (NP-SBJ (NR 张三)) (VP (VV 购买) (NP-OBJ (NN 蔬菜)))) )");
            // The results are gathered on the window thread into these locals and asserted only
            // after RunUi has joined it.
            KnowledgeSet ks = null;
            string[] names = null, again = null, found = null, prior = null, instances = null;
            SemanticNode top = null;
            SemanticPattern sentence = null, fragment = null, edited = null;
            int[] calibrated = null, ids = null;
            PatternTests.RunUi(() =>
            {
                MainFrame main = new MainFrame();
                SemanticCorpusWindow window = CorpusTests.OpenTreebank(main);
                ks = KnowledgeBase.Reference.KnowledgeSet;
                // NN must map to the very ontology node of [事物], which the later check on the
                // learnt noun's node relies on.
                Assert.Same(ks.Ontology.ResolveNode("[事物]"), KnowledgeBase.Corpus.CTB.POSConceptionHashtable["NN"]);
                window.InportChineseTreeBank(file);
                ListView list = CorpusTests.Field<ListView>(window, "listViewCorpus");
                // Rows are found by their sentence text in the order of the five trees; each row's
                // Text holds its sentence id, so ids lines up with rows index by index.
                ListViewItem[] rows = new[] { "妈妈购买蔬菜", "张三购买水果", "爸爸购买蔬菜", "你购买水果", "张三购买蔬菜" }.Select(t => CorpusTests.Row(window, t)).ToArray();
                ids = rows.Select(r => int.Parse(r.Text)).ToArray();
                foreach (ListViewItem row in rows)
                {
                    // The selection is cleared before each row is selected, so that the menu item
                    // learns from that single row.
                    list.SelectedItems.Clear();
                    row.Selected = true;
                    CorpusTests.Field<ToolStripMenuItem>(window, "learnVocabularyToolStripMenuItem").PerformClick();
                }
                // the last learnt tree, stored as its pattern's instance (as the refiner's learner does), keeps its text
                new CoSemanticPattern().SaveSemanticPatternSource(CorpusTests.Field<TELRARA.SemanticTreeUserControl>(window, "semanticTreeUserControlGenerated").RootNode);
                // punctuation that the ontology does not hold stops the learning
                Exception error = Assert.Throws<Exception>(() => window.LearnVocabulary(Treebank("((IP (PN 她) (PU 。)))")));
                Assert.Contains("标点'。'没有有效的本体节点", error.Message);
                // Each row's Tag holds its parsed tree. Row 1 yields the name, and row 4 holds the
                // same name again, so its result is expected to be empty.
                names = window.LearnNamedEntities((SemanticNode)rows[1].Tag).ToArray();
                again = window.LearnNamedEntities((SemanticNode)rows[4].Tag).ToArray();   // a name learnt before
                found = window.RecognizeEntities("张三来了").ToArray();
                // two sentences calibrated in the background
                list.SelectedItems.Clear();
                // Rows 1 and 3 are calibrated from the menu; their ids are kept so that their
                // stored Caliber can be checked after the run.
                rows[1].Selected = rows[3].Selected = true;
                CorpusTests.Field<ToolStripMenuItem>(window, "semanticCalibrateToolStripMenuItem").PerformClick();
                calibrated = new[] { ids[1], ids[3] };
                // the buttons: the rules of every sentence of the list, the calibration of every one
                CorpusTests.Field<Button>(window, "buttonAnalyzeAll").PerformClick();
                CorpusTests.Field<Button>(window, "buttonCompareAll").PerformClick();

                // a new sentence of learnt words
                CorpusTests.Field<ToolStripTextBox>(main, "toolStripTextBoxSentence").Text = "爸爸购买水果";
                ToolStripMenuItem parse = (ToolStripMenuItem)main.MainMenuStrip.Items["toolStripMenuItemParse"];
                parse.DropDownItems["toolStripMenuItemTELRARA"].PerformClick();
                TELRARA.TELRARAForm chart = main.OwnedForms.OfType<TELRARA.TELRARAForm>().Single();
                Semantics.Base.TELRARATree tree = CorpusTests.Field<Semantics.Base.TELRARATree>(chart, "TELRARATree");
                // The first valid node of the cell at row 0 and the last column is kept; its
                // pattern must be either the sentence or the fragment pattern.
                top = tree[0, tree.Dimension - 1].SemanticNodes.Cast<SemanticNode>().First(n => n.IsValidNode());
                chart.Close();

                // the sentence and the fragment compete over the same roles: the fragment is set prior
                sentence = ks.PatternSet.GetPattern("IP", "[事物]-[行为]");
                fragment = ks.PatternSet.GetPattern("FRAG", "[事物]-[行为]");
                ToolStripMenuItem knowledge = (ToolStripMenuItem)main.MainMenuStrip.Items["toolStripMenuItemKnowledge"];
                knowledge.DropDownItems["toolStripMenuItemSemanticPatterns"].PerformClick();
                KnowledgeBase.Pattern.PatternWindow patterns = Application.OpenForms.OfType<KnowledgeBase.Pattern.PatternWindow>().Single();
                ListView patternList = SemanticNetworkTests.Find<ListView>(patterns, "listViewSemanticPatterns");
                patternList.Items.Cast<ListViewItem>().Single(i => i.Tag == sentence).Selected = true;
                // With the sentence pattern selected, this opens PatternPriorityPKDialog, which
                // the callback below handles by checking its two candidates and setting the
                // fragment prior.
                knowledge.DropDownItems["toolStripMenuItemPatternPriority"].PerformClick();
                TabControl tabs = SemanticNetworkTests.Find<TabControl>(patterns, "tabControl1");
                tabs.SelectedIndex = 1;
                // The texts of tab 1's list are kept, and must contain the fragment pattern's id
                // both now and after the restart.
                prior = SemanticNetworkTests.Find<ListView>(patterns, "listViewUnderPatterns").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                // its instance is the learnt tree; its example is saved
                tabs.SelectedIndex = 2;
                instances = SemanticNetworkTests.Find<ListView>(patterns, "instancesListControl1").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray();
                // The saved example must come back as the sentence pattern's Example after the
                // restart.
                SemanticNetworkTests.Find<TextBox>(patterns, "textBoxExample").Text = "妈妈购买蔬菜";
                SemanticNetworkTests.Find<Button>(patterns, "buttonSaveExample").PerformClick();
                // another pattern's type is changed, and saved
                edited = ks.PatternSet.GetPattern("IP", "[指代]-[行为]");
                patternList.SelectedItems.Clear();
                patternList.Items.Cast<ListViewItem>().Single(i => i.Tag == edited).Selected = true;
                tabs.SelectedIndex = 0;
                SemanticNetworkTests.Find<ComboBox>(patterns, "comboBoxPatternType").SelectedItem = SemanticPattern.PatternType.RelationPattern;
                // Closing the windows and disposing the main frame ends the steps, so RunUi's
                // thread can finish.
                patterns.Close();
                window.Close();
                main.Dispose();
            }, f =>
            {
                // Only the priority dialog is handled here; every other form is judged by the
                // return expression.
                Pattern.PatternPriorityPKDialog dialog = f as Pattern.PatternPriorityPKDialog;
                if (dialog != null)
                {
                    ListView candidates = SemanticNetworkTests.Find<ListView>(dialog, "listViewPatterns");
                    // The dialog lists exactly the two patterns that compete over the same roles.
                    Assert.Equal(2, candidates.Items.Count);
                    candidates.Items.Cast<ListViewItem>().Single(i => i.Tag == fragment).Selected = true;
                    SemanticNetworkTests.Find<Button>(dialog, "buttonSetPrior").PerformClick();
                    SemanticNetworkTests.Find<Button>(dialog, "buttonClose").PerformClick();
                }
                // Message boxes are answered last, by title; any other form makes the callback
                // return false, which RunUi records as a failure.
                return f is SemanticCorpusWindow || f is KnowledgeBase.Pattern.PatternWindow || f is TELRARA.TELRARAForm || f is UI.ProgressDialog || dialog != null
                    || Answer(f, "Calibrate Treebank", DialogResult.Yes);   // an ambiguous sentence: go on
            });
            // The import has finished by now, so the temporary folder holding the Treebank file
            // can be removed with its contents.
            Directory.Delete(Path.GetDirectoryName(file), true);

            // the words under ontology nodes of their tags' categories, the name under [人名]
            Assert.True(ks.Dictionary.GetWord("妈妈", "NN").Node.Is("[事物]"));
            Assert.True(ks.Dictionary.GetWord("购买", "VV").Node.Is("[行为]"));
            Assert.Equal(new[] { "张三" }, names);
            Assert.Equal(new[] { "张三" }, found);
            Assert.Contains(top.Pattern, new[] { sentence, fragment });
            Assert.Empty(again);
            // The two menu-calibrated rows and row 4 must all have a Caliber that starts with the
            // <Training> element.
            foreach (int id in calibrated.Concat(new[] { ids[4] }))
                Assert.StartsWith("<Training>", (string)new CoBase().GetDataRow("Sentence", "SentenceId=" + id)["Caliber"]);
            Assert.NotEqual(0, new CoBase().FillDataSetWithCondition("SemanticRuleSource", "SentenceId=" + ids[4], new System.Data.DataSet()));
            new CoBase().ExecuteSql("DELETE FROM SemanticRuleSource; DELETE FROM SemanticRule");   // FENSALIXTests counts its own rules
            Assert.Equal(new[] { ids[0] + "/0/6" }, instances);
            Assert.Equal("张三购买蔬菜", (string)new CoBase().GetDataRow("[ChineseTreebank].[SemanticPatternSource]", "SentenceId=" + ids[4])["Text"]);
            // The prior pattern is stored as PatternHigh and the other as PatternLow.
            Assert.NotNull(new CoBase().GetDataRow("SemanticPatternPK", "PatternHigh=" + fragment.PatternId + " AND PatternLow=" + sentence.PatternId));
            Assert.Contains(fragment.PatternId.ToString(), prior);

            // the next start has the learnt words with their nodes, the patterns as they were left,
            // their priority and the names; a pattern (of no instance now) is deleted
            KnowledgeBase.Reference.OntologyPool.Reload();
            System.Collections.Hashtable pool = (System.Collections.Hashtable)typeof(KnowledgeBase.Reference).GetField("m_KnowledgeSetPool", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            pool.Remove("Treebank");
            KnowledgeSet next = null;
            SemanticPattern deleted = null;
            PatternTests.RunUi(() =>
            {
                MainFrame main = new MainFrame();
                SemanticCorpusWindow window = CorpusTests.OpenTreebank(main);
                next = KnowledgeBase.Reference.KnowledgeSet;
                // The name is found again after the reload, so it must have been persisted.
                found = window.RecognizeEntities("张三来了").ToArray();
                ((ToolStripMenuItem)main.MainMenuStrip.Items["toolStripMenuItemKnowledge"]).DropDownItems["toolStripMenuItemSemanticPatterns"].PerformClick();
                KnowledgeBase.Pattern.PatternWindow patterns = Application.OpenForms.OfType<KnowledgeBase.Pattern.PatternWindow>().Single();
                ListView list = SemanticNetworkTests.Find<ListView>(patterns, "listViewSemanticPatterns");
                list.Items.Cast<ListViewItem>().Single(i => ((SemanticPattern)i.Tag).PatternId == sentence.PatternId).Selected = true;
                SemanticNetworkTests.Find<TabControl>(patterns, "tabControl1").SelectedIndex = 1;
                prior = SemanticNetworkTests.Find<ListView>(patterns, "listViewUnderPatterns").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                list.SelectedItems.Clear();
                // The pattern to delete is looked up in the reloaded set before the calibration is
                // applied at the third start.
                deleted = next.PatternSet.GetPattern("[行为]", "[行为]-[事物]");   // the winner of a stored calibration
                list.Items.Cast<ListViewItem>().Single(i => i.Tag == deleted).Selected = true;
                // Delete first asks for confirmation in a message box, which the callback answers
                // OK by its title.
                SemanticNetworkTests.Find<ToolStrip>(patterns, "toolStrip1").Items["toolStripButtonDelete"].PerformClick();
                patterns.Close();
                window.Close();
                main.Dispose();
            }, f => f is SemanticCorpusWindow || f is KnowledgeBase.Pattern.PatternWindow || Answer(f, "确认删除", DialogResult.OK));
            // The learnt word is found again with a node whose value is the word itself.
            Assert.Equal("妈妈", next.Dictionary.GetWord("妈妈", "NN").Node.Value);
            Assert.Equal("妈妈购买蔬菜", next.PatternSet.GetPatternById(sentence.PatternId).Example);
            Assert.Equal(SemanticPattern.PatternType.RelationPattern, next.PatternSet.GetPatternById(edited.PatternId).Type);
            Assert.Contains(fragment.PatternId.ToString(), prior);
            Assert.Equal(new[] { "张三" }, found);
            // The deleted pattern must be gone both from the reloaded set and from the stored
            // pattern table.
            Assert.Null(next.PatternSet.GetPatternById(deleted.PatternId));
            Assert.Null(new CoBase().GetDataRow("[ChineseTreebank].[SemanticPattern]", "PatternId=" + deleted.PatternId));

            // the next start passes over the calibration of the deleted pattern and applies the other one
            pool.Remove("Treebank");
            KnowledgeSet last = null;
            PatternTests.RunUi(() =>
            {
                MainFrame main = new MainFrame();
                // Opening the corpus window is enough to load the Treebank set, so the window is
                // closed at once.
                CorpusTests.OpenTreebank(main).Close();
                last = KnowledgeBase.Reference.KnowledgeSet;
                main.Dispose();
            }, f => f is SemanticCorpusWindow);
            Assert.Equal(4, last.PatternSet.PatternIdHashtable.Count);
            // The edited pattern's first role must now have an outgoing RelationNodeRestrain edge
            // that leads back to the same role.
            Semantics.Base.SemanticRole role = last.PatternSet.GetPatternById(edited.PatternId).Roles[0];
            Assert.NotNull(role.GetEdge(Context.SpecialNodes.RelationNodeRestrain, Pyramid.Edge.EdgeDirection.Outgoing, role));
        }

        // A message box with the title is answered.
        static bool Answer(Form f, string title, DialogResult answer)
        {
            // Only a MessageBoxForm whose caption equals the title matches; any other form is left
            // to the caller.
            if (f.Text != title || f.GetType().Name != "MessageBoxForm")
                return false;
            // Setting DialogResult on a form shown modally closes it with that result.
            f.DialogResult = answer;
            return true;
        }

        [Fact]
        public void ThePatternBreakerSplitsATwoLevelPatternIntoItsSingleLevelParts()
        {
            // The set starts with no concepts and no words, and Memory gives the concepts ids to
            // index the patterns by.
            KnowledgeSet ks = TestKnowledge.Make(new string[0], new string[0]);
            ks.Memory = new Memory("ChineseTreebank");   // distinct ids for the concepts the patterns index
            // Every conception and role used below is inserted under [概念], so that ResolveNode
            // finds it when the patterns and leaves are made.
            foreach (string c in new[] { "[行为]", "[属性]", "[时态助词]", "区域", "[事物]", "ADJP", "[副词]", "PP_LOC", "PP_BNF", "PP_DIR", "PP_MNR", "PP_PRP", "[实例模式]" })
                ks.ResolveOrInsertNode(c, "[概念]");
            // The relation node lives in a static context shared by all tests, so each test sets
            // it again for its own set.
            Context.SpecialNodes.RelationNodeInstance_Pattern = ks.Ontology.ResolveNode("[实例模式]");
            ks.PatternSet.EnableAmbiguity = true;
            // the core patterns the breaker splits by: conception, then its roles
            string[] cores = { "[行为] [属性] [行为]", "[行为] [行为] [时态助词]", "事件 区域 事件", "[事物] [属性] [事物]", "[事物] ADJP [事物]", "IP [事物] [行为]",
                "[行为] PP_LOC [行为]", "[行为] [行为] [副词]", "[行为] PP_BNF [行为]", "[行为] PP_DIR [行为]", "[行为] PP_MNR [行为]", "[行为] PP_PRP [行为]" };
            // Each string is split at spaces into the conception and then its roles, and gets id i
            // + 1. For example, the sixth string, "IP [事物] [行为]", gets id 6, and the first, "[行为]
            // [属性] [行为]", gets id 1, which are the two patterns taken below.
            for (int i = 0; i < cores.Length; i++)
            {
                string[] parts = cores[i].Split(' ');
                TestKnowledge.AddPattern(ks, i + 1, parts[0], 0.5, parts.Skip(1).ToArray());
            }
            // The flat pattern puts all three roles under IP in one level, with the id 20, apart
            // from the core ids.
            SemanticPattern flat = TestKnowledge.AddPattern(ks, 20, "IP", 0.5, "[事物]", "[属性]", "[行为]");
            SemanticPattern sentence = ks.PatternSet.GetPatternById(6), predicate = ks.PatternSet.GetPatternById(1);
            Edge.ConnectNode(new SemanticNode(), Context.SpecialNodes.RelationNodeInstance_Pattern, sentence);   // seen in the corpus

            // The tree to break holds the flat pattern and is registered as its instance.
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
            // For example, the leaves 他, 很 and 高兴 become 他 plus a new node 很高兴 under pattern 6,
            // and that node holds 很 and 高兴 under pattern 1, as checked below.
            new PatternBreaker(ks.PatternSet).BreakDownCascade(node);

            Assert.Same(sentence, node.Pattern);
            Assert.Equal(new[] { "他", "很高兴" }, node.Children.Cast<SemanticConnection>().Select(c => c.Child.Value));
            SemanticNode split = node.Children[1].Child;
            Assert.Same(predicate, split.Pattern);
            Assert.Equal(new[] { "很", "高兴" }, split.Children.Cast<SemanticConnection>().Select(c => c.Child.Value));
        }
    }
}
