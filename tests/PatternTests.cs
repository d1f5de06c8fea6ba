/*
 * Tests of the pattern window, the pattern search tree and pattern set operations against the
 * database, with helpers that LearningTests also uses. Store writes a pattern row and enrolls it,
 * and Make builds a set with the instance and refinement relations placed on the shared
 * Context.SpecialNodes. RunUi runs WinForms steps on an STA thread while an Application.Idle
 * handler screens every open form through a callback. The tests edit roles, an example and
 * priority through the menus, remove a pattern and round-trip the text file, and refine a pattern
 * from the search tree, checking the moved instance, the stored rows and the lattice hierarchy.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using KnowledgeBase;
using KnowledgeBase.Pattern;
using KnowledgeBase.UI;
using Pyramid.Omni;
using Pyramid.Pattern;
using Semantics;
using Semantics.Base;
using Telvenex.Mind;
using Telvenex.Mind.DataAccess;
using Xunit;
using SemanticNode = Telvenex.Mind.SemanticNode;

namespace Pyramid.Tests
{
    [Collection("database")]
    public class PatternTests
    {
        // A "语义模式" pattern of the set (the roles' conceptions, the first the core), stored through
        // CoSemanticPattern and enrolled by the set's pattern manager, whose set becomes the set's patterns.
        // The set's nodes are stored (Memory), so the pattern's row names them by their ids, as the program's do.
        static SemanticPattern Store(KnowledgeSet ks, string conception, params string[] roles)
        {
            SemanticPattern pattern = new SemanticPattern();
            pattern.Conception = conception;
            pattern.ConceptionNode = ks.ResolveOrInsertNode(conception, "[概念]");
            pattern.Type = SemanticPattern.PatternType.Combinatory;
            pattern.CoreRole = 0;
            pattern.Possibility = 0.5;
            pattern.PatternLevel = "语义模式";
            // Role nodes are found with ResolveNode, which does not insert, so every role
            // conception must already be in the set's ontology; role i gets index i and the
            // attribute 角色 followed by i.
            pattern.Roles = roles.Select((r, i) => new SemanticRole { RoleIndex = i, Attribute = "角色" + i, Conception = r, Node = ks.Ontology.ResolveNode(r) }).ToArray();
            // The pattern string is rebuilt before the insert, so the stored row holds the current
            // role sequence.
            pattern.RebuildPatternString();
            // The id comes from the insert, so the set and the database share it, and later checks
            // look the row up by it.
            pattern.PatternId = new CoSemanticPattern().InsertPattern(pattern);
            ks.PatternManager.EnrollPattern(pattern);
            ks.PatternSet = ks.PatternManager.GetPatternSet("语义模式");
            return pattern;
        }

        // The program's knowledge set, its nodes stored, with the relations that instances and refinements take.
        static KnowledgeSet Make(string[] concepts, string[] words)
        {
            // The two relation concepts are added to the caller's list, so the special relations
            // below resolve to nodes of this set.
            KnowledgeSet ks = TestKnowledge.Make(concepts.Concat(new[] { "[实例模式]", "[精细]" }).ToArray(), words, new Memory("Knowledge"));
            Context.SpecialNodes.RelationNodeInstance_Pattern = ks.Ontology.ResolveNode("[实例模式]");
            Context.SpecialNodes.RelationNodePatternRefine = ks.Ontology.ResolveNode("[精细]");
            return ks;
        }

        static SemanticNode Parse(string sentence)
        {
            OmniController omni = new OmniController();
            // The sentence is parsed by the full controller; its tree is stored later as a corpus
            // sentence's XML.
            return omni.GetParsingResult(omni.Process(sentence));
        }

        // Runs the steps on a window thread; answer handles each window that opens (a dialog) and
        // tells whether it was expected; any other (a message box) fails the test.
        internal static void RunUi(Action steps, Func<Form, bool> answer)
        {
            Display.Ensure();
            // The failure is shared between the window thread and the caller, and ?? keeps only
            // the first one.
            Exception failure = null;
            Thread ui = new Thread(() =>
            {
                // Application.Idle is also raised inside a modal dialog's message loop, which is
                // how dialogs opened by PerformClick are reached while the steps wait on them.
                EventHandler idle = delegate
                {
                    // OpenForms is copied first because closing a form changes the collection
                    // while it is enumerated.
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                        if (!(f is MainFrame) && !answer(f))
                        {
                            // The message names the form's caption and its controls' texts, which
                            // identifies an unexpected message box.
                            failure = failure ?? new Exception("unexpected window: " + f.Text + " " + string.Join(" ", f.Controls.Cast<Control>().Select(c => c.Text)));
                            f.Close();
                        }
                };
                Application.Idle += idle;
                // Removing the handler in finally keeps it from screening forms of a later run.
                try { steps(); }
                catch (Exception e) { failure = failure ?? e; }
                finally { Application.Idle -= idle; }
            });
            // WinForms windows need a single-threaded apartment thread.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // If the steps hang on a window, the test fails after 60 seconds instead of waiting
            // for ever.
            Assert.True(ui.Join(TimeSpan.FromSeconds(60)), "the windows did not finish");
            // The failure is asserted on the test's own thread, so that xUnit reports it.
            Assert.Null(failure);
        }

        static T Find<T>(Control parent, string name) where T : Control
        {
            return SemanticNetworkTests.Find<T>(parent, name);
        }

        [Fact]
        public void TheMenuShowsThePatternsStoresAndParsesAnExampleAndSetsWhichOfTwoIsPrior()
        {
            // The two patterns differ only in the last role, 食物 or 东西, so both can cover 我吃苹果 and
            // compete in the priority dialog.
            KnowledgeSet ks = Make(new[] { "人", "动作", "东西", "食物:东西" }, new[] { "我:人", "吃:动作", "苹果:食物" });
            SemanticPattern food = Store(ks, "吃食物", "人", "动作", "食物");
            SemanticPattern thing = Store(ks, "吃东西", "人", "动作", "东西");

            int parsed = 0;
            string[] over = null;
            RunUi(() =>
            {
                MainFrame main = new MainFrame();
                ToolStripMenuItem knowledge = (ToolStripMenuItem)main.MainMenuStrip.Items["toolStripMenuItemKnowledge"];
                knowledge.DropDownItems["toolStripMenuItemSemanticPatterns"].PerformClick();
                PatternWindow window = Application.OpenForms.OfType<PatternWindow>().Single();
                // DoEvents lets the window finish loading its list before the items are counted.
                Application.DoEvents();
                ListView list = Find<ListView>(window, "listViewSemanticPatterns");
                Assert.Equal(2, list.Items.Count);
                list.Items.Cast<ListViewItem>().Single(i => i.Tag == food).Selected = true;
                // the role list's menu sets the core role (stored) and the entity role
                ListView roles = Find<ListView>(window, "listViewLanguageNodesSequence");
                // Role 1 becomes the core, which is stored as Core = 1, and role 0 then becomes
                // the entity role.
                roles.Items[1].Selected = true;
                roles.ContextMenuStrip.Items["setCoreToolStripMenuItem"].PerformClick();
                roles.SelectedItems.Clear();
                roles.Items[0].Selected = true;
                roles.ContextMenuStrip.Items["setAsEntityRoleToolStripMenuItem"].PerformClick();
                // The example is typed with spaces around it, and the check of the stored value
                // trims it.
                Find<TextBox>(window, "textBoxExample").Text = " 我吃苹果 ";
                Find<Button>(window, "buttonSaveExample").PerformClick();
                // Parsing the example opens a chart owned by the main frame, and exactly one is
                // expected.
                Find<Button>(window, "buttonParseExample").PerformClick();
                TELRARA.TELRARAForm[] charts = main.OwnedForms.OfType<TELRARA.TELRARAForm>().ToArray();
                parsed = charts.Length;
                Array.ForEach(charts, c => c.Close());
                // the patterns competing over the selected one's role nodes, of which one is set prior
                knowledge.DropDownItems["toolStripMenuItemPatternPriority"].PerformClick();
                list.SelectedItems.Clear();
                list.Items.Cast<ListViewItem>().Single(i => i.Tag == thing).Selected = true;
                Find<TabControl>(window, "tabControl1").SelectedIndex = 1;
                // With thing selected, tab 1 lists the patterns over it, and only food's id is
                // expected there.
                over = Find<ListView>(window, "listViewOverPatterns").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                // another knowledge set's patterns, loaded by their names
                ToolStrip tools = Find<ToolStrip>(window, "toolStrip1");
                ((ToolStripComboBox)tools.Items["toolStripComboBoxKnowledgeSet"]).SelectedItem = MainFrame.MainKnowledgeSetName;
                ((ToolStripComboBox)tools.Items["toolStripComboBoxPatternType"]).SelectedItem = "语义模式";
                Assert.Equal(KnowledgeBase.Reference.GetKnowledgeSet(MainFrame.MainKnowledgeSetName).GetPatternSet("语义模式").PatternIdHashtable.Count, list.Items.Count);
                Assert.DoesNotContain(list.Items.Cast<ListViewItem>(), i => i.Tag == food);
                window.Close();
                main.Dispose();
            }, f =>
            {
                PatternPriorityPKDialog dialog = f as PatternPriorityPKDialog;
                if (dialog != null)
                {
                    ListView patterns = Find<ListView>(dialog, "listViewPatterns");
                    Assert.Equal(2, patterns.Items.Count);
                    patterns.Items.Cast<ListViewItem>().Single(i => i.Tag == thing).Selected = true;
                    Find<Button>(dialog, "buttonSetPrior").PerformClick();
                    dialog.Close();
                }
                // The pattern window, the charts and the priority dialog are the only forms
                // expected.
                return f is PatternWindow || f is TELRARA.TELRARAForm || dialog != null;
            });

            Assert.Equal("我吃苹果", ((string)new CoBase().GetDataRow("[SemanticPattern]", "PatternId=" + food.PatternId)["Example"]).Trim());
            Assert.Equal(1, (int)new CoBase().GetDataRow("[SemanticPattern]", "PatternId=" + food.PatternId)["Core"]);
            Assert.Same(food.Roles[0], food.EntityRole);
            Assert.Equal(1, parsed);
            Assert.NotNull(new CoBase().GetDataRow("SemanticPatternPK", "PatternHigh=" + thing.PatternId + " AND PatternLow=" + food.PatternId));
            Assert.Equal(SemanticPattern.PKResult.Smaller, ks.PatternSet.PK(thing, food.PatternId));
            Assert.Equal(new[] { food.PatternId.ToString() }, over);
        }

        [Fact]
        public void RemovingALongerPatternKeepsTheShorterOneOnItsPath()
        {
            KnowledgeSet ks = Make(new[] { "乘客", "乘坐", "车辆" }, new[] { "他:乘客", "坐:乘坐" });
            SemanticPattern shorter = Store(ks, "乘客乘坐", "乘客", "乘坐");
            SemanticPattern longer = Store(ks, "乘客乘坐车辆", "乘客", "乘坐", "车辆");
            // The two patterns share the path 乘客 then 乘坐, and removing the longer one must leave
            // the shorter one's tree node in place.
            ks.PatternSet.RemovePattern(longer);
            Assert.NotNull(ks.PatternSet.GetPatternTreeNode(shorter));
            Assert.Null(ks.PatternSet.GetPatternTreeNode(longer));
            // the set's text file is read back as it was written
            string file = System.IO.Path.GetTempFileName();
            ks.PatternSet.WriteToTextFile(file);
            ks.PatternSet.ReadFromTextFile(file);
            ks.PatternSet.WriteToTextFile(file);   // and written again: the reading let the file go
            System.IO.File.Delete(file);
            // a set made for the Treebank reads its pattern collocations as it loads
            Assert.NotNull(new Telvenex.Mind.Pattern.SemanticPatternSet("Mind", "Treebank", "cn").CollocationSet);
        }

        [Fact]
        public void RefiningAPatternFromTheSearchTreeStoresTheFinerPatternAndMovesTheInstancesUnderIt()
        {
            KnowledgeSet ks = Make(new[] { "Ab", "Ab01:Ab", "狗:Ab01", "猫:Ab01", "Bc", "Bc01:Bc", "跑:Bc01" }, new[] { "狗:狗", "猫:猫", "跑:跑" });
            SemanticPattern run = Store(ks, "动物跑动", "Ab", "Bc");
            // the corpus: two sentences parsed by the pattern, stored and read back as the corpus does
            CoSentence sentences = new CoSentence();
            // Each sentence is stored, parsed and saved as an XML tree, then read back through
            // LoadCorpus, so the corpus nodes come from storage.
            int[] ids = new[] { "狗跑", "猫跑" }.Select(s =>
            {
                int id = sentences.InsertSentence(s);
                sentences.SaveSemanticTree(id, new XmlSemanticNode(Parse(s)).ToXml());
                return id;
            }).ToArray();
            ks.Corpus.LoadCorpus("SentenceId IN (" + ids[0] + "," + ids[1] + ")");
            SemanticNode dog = ks.Corpus.CorpusSemanticNodes[ids[0]], cat = ks.Corpus.CorpusSemanticNodes[ids[1]];
            // 狗跑 is parsed by the general pattern, which the refinement then replaces for this
            // sentence only.
            Assert.Same(run, dog.Pattern);

            string[] recommended = null;
            int moved = 0;
            RunUi(() =>
            {
                PatternSearchTreeWindow window = new PatternSearchTreeWindow();
                window.Show();
                Application.DoEvents();
                TreeView tree = Find<TreeView>(window, "patternTreeControl1");
                tree.SelectedNode = tree.Nodes[0].Nodes[0];   // Ab, then Bc: where the pattern ends
                ListView list = Find<ListView>(window, "listViewSemanticPatterns");
                list.Items[0].Selected = true;
                // Refining opens PatternRefineDialog and then InstancesListDialog, which the
                // callback answers in turn.
                list.ContextMenuStrip.Items["ToolStripMenuItemRefinePatternOnList"].PerformClick();
                window.Close();
            }, f =>
            {
                if (f is PatternRefineDialog)
                {
                    // The checked nodes of every lattice are recorded as the recommendation. The
                    // first role is then moved from Ab01 down to 狗, while the second keeps the
                    // recommended Bc01, which gives the refined roles 狗 and Bc01.
                    TreeNode[] nodes = f.Controls.OfType<LatticeUserControl>().SelectMany(c => All(c.Nodes)).ToArray();
                    recommended = nodes.Where(n => n.Checked).Select(n => n.Text).ToArray();
                    nodes.Single(n => n.Text == "Ab01/2").Checked = false;
                    nodes.Single(n => n.Text == "狗/1").Checked = true;
                    ((Button)f.AcceptButton).PerformClick();
                }
                else if (f is InstancesListDialog)
                {
                    // Only the 狗 sentence fits the finer pattern, so one instance is moved and 猫
                    // keeps the general pattern.
                    moved = Find<ListView>(f, "instancesListControl1").Items.Count;
                    ((Button)f.AcceptButton).PerformClick();
                }
                return f is PatternSearchTreeWindow || f is PatternRefineDialog || f is InstancesListDialog;
            });

            // the recommendation is the lowest category above the words on each role's chain
            Assert.Equal(new[] { "Ab01/2", "Bc01/2" }, recommended);
            SemanticPattern refined = dog.Pattern;
            Assert.Equal(new[] { "狗", "Bc01" }, refined.Roles.Select(r => r.Conception));
            Assert.Equal(1, moved);
            Assert.Same(run, cat.Pattern);
            Assert.Same(refined, ks.PatternSet.GetPatternById(refined.PatternId));
            // The stored row holds the refined pattern's text, and the refinement row links the
            // general conception to the refined conception sequence.
            Assert.Equal(refined.Pattern, ((string)new CoBase().GetDataRow("[SemanticPattern]", "PatternId=" + refined.PatternId)["Pattern"]).Trim());
            Assert.NotNull(new CoBase().GetDataRow("[ChineseTreebank].[SemanticPatternRefine]", "RefinedPatternLeft='动物跑动' AND RefinedPatternRight='" + refined.ConceptionSequence + "'"));
            // The sentence's revised tree must name the refined pattern's id.
            Assert.Contains(refined.PatternId.ToString(), (string)new CoBase().GetDataRow("Sentence", "SentenceId=" + ids[0])["RevisedTree"]);

            // the set's lattice, as a start from the snapshot analyses it: the hierarchy tab shows a
            // pattern over finer roles under the general one
            SemanticPattern dogs = Store(ks, "动物跑动", "Ab01", "Bc");
            ks.PatternSet.Analyze();
            object[] hierarchy = null;
            RunUi(() =>
            {
                PatternWindow window = new PatternWindow(ks.PatternSet);
                window.Show();
                Application.DoEvents();
                Find<ListView>(window, "listViewSemanticPatterns").Items.Cast<ListViewItem>().Single(i => i.Tag == dogs).Selected = true;
                Find<TabControl>(window, "tabControl1").SelectedIndex = 3;
                // All lists each tree node before its children, so the general pattern must come
                // first and the finer one after it.
                hierarchy = All(Find<GraphLatticeTreeControl>(window, "graphLatticeTreeControl1").Nodes).Select(n => n.Tag).ToArray();
                window.Close();
            }, f => f is PatternWindow);
            Assert.Equal(new object[] { run, dogs }, hierarchy);
        }

        static TreeNode[] All(TreeNodeCollection nodes)
        {
            // Recursion flattens the tree in preorder, each node followed by its whole subtree.
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes))).ToArray();
        }
    }
}
