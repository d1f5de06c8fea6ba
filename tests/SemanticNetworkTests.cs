/*
 * Tests the semantic network windows and the graph code behind them, over an ontology built in
 * memory or loaded from the knowledge set. Load builds a graph from concept values, installs it as
 * the global knowledge set's ontology and sets the relation constraint node, so each test calls
 * it, or sets the knowledge set itself, before relations are resolved by name; Connect resolves
 * its relation through that global ontology. RunWindow opens a form on its own STA thread and
 * answers dialogs from a queue through an Application.Idle handler, while Find and All locate
 * controls by name or across the whole control tree. The pattern tests also write to the database
 * and read their rows back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Data;
using KnowledgeBase;
using KnowledgeBase.Pattern;
using Telvenex.Mind.DataAccess;
using Pyramid.Graphs;
using Pyramid.SN;
using Semantics;
using Semantics.Graphs;
using SemanticComputing.Shell;
using Xunit;

namespace Pyramid.Tests
{
    /// <summary>
    /// Tests sharing this collection never run in parallel, which matters because Load replaces a
    /// global knowledge set.
    /// </summary>
    [Collection("knowledge set")]
    public class SemanticNetworkTests
    {
        // An ontology of concepts (with explicit ids) and relations, loaded as the knowledge set.
        internal static Graph Load(params string[] values)
        {
            // Without a memory the nodes get ids from 100 upward in the values' order.
            return Load(null, values);
        }

        // With a memory, the nodes are stored there (their ids the database's) and it is the set's.
        internal static Graph Load(Memory memory, params string[] values)
        {
            Graph ontology = new Graph("Knowledge");
            for (int i = 0; i < values.Length; i++)
                ontology.EnrollNode(new Node(memory == null ? 100 + i : memory.StoreNode(new Node(values[i])), values[i]));
            // Special nodes are resolved only once every value is enrolled.
            ontology.ResolveSpecialNodes();
            ontology.Matcher = new Matcher(ontology);
            // The set is global: Connect and every later lookup through KnowledgeBase.Reference
            // use this ontology until the next Load.
            KnowledgeBase.Reference.KnowledgeSet = new KnowledgeSet(-1) { Ontology = ontology, Memory = memory };
            // The constraint is the ontology's "[共现]" node, which the window tests list among
            // their values.
            Context.SpecialNodes.RelationNodeConstrain = ontology.ResolveNode("[共现]");
            return ontology;
        }

        internal static Edge Connect(Graph graph, Node outgoing, string relation, Node incoming)
        {
            // The relation is looked up in the global ontology, not in graph, so graph can be a
            // separate network such as the pattern test's.
            Edge edge = Edge.ConnectNode(outgoing, KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode(relation), incoming);
            graph.EnrollEdge(edge);
            return edge;
        }

        // Runs the steps on a window thread; each dialog the steps open gets its text boxes filled
        // from the queue and is confirmed, a node's or an edge's view is closed, any other window
        // (a message box) fails the test. Gives the dialogs' and views' types in the order they came.
        internal static List<Type> RunWindow(Func<Form> open, Queue<string[]> dialogInputs, Action<Form> steps)
        {
            Display.Ensure();
            Exception failure = null;
            List<Type> shown = new List<Type>();
            Thread ui = new Thread(() =>
            {
                // Runs whenever the window thread goes idle, that is after the steps' clicks open
                // new forms.
                EventHandler answer = delegate
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        // Only the node and edge windows are recorded; message boxes and the
                        // network form are not.
                        if (f is SNNodeForm || f is SNEdgeForm || f is NodeInfoForm || f is KnowledgeBase.UI.EdgeDialog)
                            shown.Add(f.GetType());
                        if (f is NodeInfoForm || f is KnowledgeBase.UI.EdgeDialog)
                            f.Close();
                        else if (f is SNNodeForm || f is SNEdgeForm)
                        {
                            // Each node or edge dialog takes the next queued array; a queue
                            // holding fewer arrays than there are dialogs makes Dequeue throw.
                            string[] input = dialogInputs.Dequeue();
                            TextBox[] boxes = f.Controls.OfType<TextBox>().ToArray();
                            // One string per text box in the form's Controls order; boxes past the
                            // array keep their text, so {"吃"} fills only the first.
                            for (int i = 0; i < input.Length; i++)
                                boxes[i].Text = input[i];
                            ((Button)f.AcceptButton).PerformClick();
                        }
                        else if (!(f is SemanticNetworkForm))
                        {
                            // Only the first failure is kept, its message naming the window's and
                            // its controls' texts so the stray window can be told.
                            failure = failure ?? new Exception("unexpected window: " + f.Text + " " + string.Join(" ", f.Controls.Cast<Control>().Select(c => c.Text)));
                            f.Close();
                        }
                    }
                };
                Application.Idle += answer;
                try
                {
                    // Disposing the form when the steps return ends the window, and with it the
                    // thread.
                    using (Form form = open())
                    {
                        form.Show();
                        Application.DoEvents();
                        // The steps run on this thread, so a failed assertion in them throws here
                        // and becomes the failure.
                        steps(form);
                    }
                }
                catch (Exception e) { failure = failure ?? e; }
                finally { Application.Idle -= answer; }
            });
            // Windows Forms needs a single-threaded apartment for its windows, so the state is set
            // before Start.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // A thread still running after 60 seconds fails the test.
            Assert.True(ui.Join(TimeSpan.FromSeconds(60)), "the window did not finish");
            // The failure is rethrown on the test thread, since an exception left on the window
            // thread would not reach xUnit.
            Assert.Null(failure);
            return shown;
        }

        internal static T Find<T>(Control parent, string name) where T : Control
        {
            // The search covers all descendants; [0] throws when no control has the name, and the
            // cast throws when it is of another type.
            return (T)parent.Controls.Find(name, true)[0];
        }

        internal static IEnumerable<Control> All(Control parent)
        {
            // Depth first: each child comes before its own descendants, so First gives the first
            // match in that order.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        [Fact]
        public void TheMenuOpensTheOntologysNetworkWhichAddsANodeAndAnEdgeAndExplainsANodeInPathOrder()
        {
            // Five concepts with ids 100 to 104; 狗 is the third, list item 2.
            Graph network = Load("[共现]", "吃", "狗", "猫", "鱼");
            Node dog = network.ResolveNode("狗");
            Connect(network, dog, "[共现]", network.ResolveNode("猫"));
            Connect(network, network.ResolveNode("猫"), "[共现]", network.ResolveNode("鱼"));

            string text = null;
            // The new node's dialog takes value 骨头 and text 肉骨头; the new edge's dialog takes the
            // relation 吃.
            Queue<string[]> inputs = new Queue<string[]>(new[] { new[] { "骨头", "肉骨头" }, new[] { "吃" } });
            RunWindow(() =>
            {
                MainFrame main = new MainFrame();
                ((ToolStripMenuItem)main.MainMenuStrip.Items["toolStripMenuItemKnowledge"]).DropDownItems["toolStripMenuItemSemanticNetwork"].PerformClick();
                return main.OwnedForms.OfType<SemanticNetworkForm>().Single();
            }, inputs, form =>
            {
                ListView nodes = Find<ListView>(form, "listViewConceptions");
                ToolStrip tools = Find<ToolStrip>(form, "toolStrip1");
                // Five concepts and the two connected edges are listed before any change.
                Assert.Equal(5, nodes.Items.Count);
                Assert.Equal(2, Find<ListView>(form, "listViewEdges").Items.Count);

                tools.Items["toolStripButtonNewNode"].PerformClick();
                Assert.Equal(6, nodes.Items.Count);

                nodes.Items[2].Selected = true;
                // 狗 and the new node, item 5, are selected, so the new edge joins them, as the
                // asserts after the run check.
                nodes.Items[5].Selected = true;
                tools.Items["toolStripButtonNewEdge"].PerformClick();

                nodes.SelectedItems.Clear();
                nodes.Items[2].Selected = true;
                // Lets the node panel take the reselected 狗 before its text is read.
                Application.DoEvents();
                text = All(Find<Control>(form, "nodeControl1")).OfType<TextBox>().First().Text;

                Find<TabControl>(form, "tabControl1").SelectedIndex = 2;
                // Showing the third tab and repainting makes that tab draw during the run, where
                // an exception fails the test.
                form.Refresh();
            });

            Node bone = network.Nodes[5];
            // A node's Value is the first box's text and its Text the second's.
            Assert.Equal("骨头", bone.Value);
            Assert.Equal("肉骨头", bone.Text);
            Assert.Same(bone, dog.OutEdges.Last().Incoming);
            Assert.Equal("吃", dog.OutEdges.Last().Value);
            // Three edges: the two connected ones and 狗 吃 骨头.
            Assert.Equal(3, network.edgesHash.Count);
            // The explanation follows paths out of 狗: the chain 狗 猫 鱼 as one sentence, then the
            // new edge with the bone's text 肉骨头, each ended by 。 and CRLF.
            Assert.Equal("狗猫鱼。\r\n狗吃肉骨头。\r\n", text);
        }

        [Fact]
        public void GraphTransformerRewritesTheFirstMatchOfARuleAlongTheNavigatedPath()
        {
            Graph o = Load("[概念]", "是一种", "住在", "位于", "动物", "房子", "城市", "狗", "狗窝", "北京");
            Connect(o, o.ResolveNode("狗"), "是一种", o.ResolveNode("动物"));
            Connect(o, o.ResolveNode("狗窝"), "是一种", o.ResolveNode("房子"));
            Connect(o, o.ResolveNode("北京"), "是一种", o.ResolveNode("城市"));
            Edge lives = Connect(o, o.ResolveNode("狗"), "住在", o.ResolveNode("狗窝"));
            Connect(o, o.ResolveNode("狗窝"), "位于", o.ResolveNode("北京"));

            // 动物 住在 房子, 房子 位于 城市  =>  动物 位于 城市, without the 住在 edge.
            GraphTransformRule rule = new GraphTransformRule();
            // The rule's base graph is the pattern 动物 住在 房子 and 房子 位于 城市, its nodes being the
            // ontology's own kind nodes.
            rule.BaseGraph = new Graph();
            Node animal = rule.BaseGraph.EnrollNode(o.ResolveNode("动物"));
            Node house = rule.BaseGraph.EnrollNode(o.ResolveNode("房子"));
            Node city = rule.BaseGraph.EnrollNode(o.ResolveNode("城市"));
            Edge livesIn = new Edge(o.ResolveNode("住在"), animal, house);
            rule.BaseGraph.EnrollEdge(livesIn);
            rule.BaseGraph.EnrollEdge(new Edge(o.ResolveNode("位于"), house, city));
            // Per the asserts, 狗, 狗窝 and 北京 match 动物, 房子 and 城市 through their 是一种 edges.
            rule.StartNode = animal;
            // One edge is built from whatever matched 动物 to whatever matched 城市, its relation a
            // created node 位于.
            rule.EdgeConstructionSet.Add(new GraphTransformRule.EdgeConstruction(
                new GraphTransformRule.NodeConstruction(animal),
                new GraphTransformRule.NodeConstruction(new Node("位于"), GraphTransformRule.NodeConstruction.ConstructionType.Created, null),
                new GraphTransformRule.NodeConstruction(city)));
            rule.RemoveGraph = new Graph();
            // The matched 住在 edge, 狗 住在 狗窝, is the one removed.
            rule.RemoveGraph.HashEdge(livesIn);

            Assert.NotNull(new GraphTransformer().Transform(rule, o));

            List<Edge> located = o.GetEdges(o.ResolveNode("狗"), o.ResolveNode("位于"), Edge.EdgeDirection.Outgoing);
            Assert.Same(o.ResolveNode("北京"), located.Single().Incoming);
            // GetEdges gives null, not an empty list, when no edge is found.
            Assert.Null(o.GetEdges(o.ResolveNode("狗"), o.ResolveNode("住在"), Edge.EdgeDirection.Outgoing));
            Assert.False(o.edgesHash.ContainsKey(lives.Id));

            // Nothing left to match: the rule gives no map.
            Assert.Null(new GraphTransformer().Transform(rule, o));
        }

        [Fact]
        public void StarMatchFindsTheKindsOfTheCenterThatHaveTheStarsEdges()
        {
            Graph o = Load("[概念]", "是一种", "吃", "动物", "狗", "猫", "肉");
            Connect(o, o.ResolveNode("狗"), "是一种", o.ResolveNode("动物"));
            Connect(o, o.ResolveNode("猫"), "是一种", o.ResolveNode("动物"));
            Connect(o, o.ResolveNode("狗"), "吃", o.ResolveNode("肉"));

            Telvenex.Mind.SemanticStar star = new Telvenex.Mind.SemanticStar();
            star.Center = o.ResolveNode("动物");
            // The star asks for kinds of 动物 that 吃 肉.
            star.Edges.Add(new Edge(o.ResolveNode("吃"), star.Center, o.ResolveNode("肉")));

            List<Node> found = new StarMatch(KnowledgeBase.Reference.KnowledgeSet).MatchSemanticStar(star);
            // Of 动物's kinds 狗 and 猫, only 狗 has the 吃 edge to 肉.
            Assert.Same(o.ResolveNode("狗"), found.Single());
        }
    }

    [Collection("database")]
    public class SemanticNetworkPatternTests
    {
        [Fact]
        public void SavingTheNetworkAsAPatternWritesItsNodesAndEdgesAndLoadingTheLastPatternGivesTheSameNetwork()
        {
            // The ontology only supplies 吃 for Connect; the network's nodes are new objects with
            // ids 1 and 2.
            Graph ontology = SemanticNetworkTests.Load("吃", "狗", "骨头");
            Graph network = new Graph();
            Node dog = network.EnrollNode(new Node(1, "狗") { Text = "小狗" });
            Node bone = network.EnrollNode(new Node(2, "骨头"));
            SemanticNetworkTests.Connect(network, dog, "吃", bone);

            // No queue is given: saving must open no node or edge dialog.
            SemanticNetworkTests.RunWindow(() => new SemanticNetworkForm(network) { Text = "狗吃骨头" }, null, form =>
                SemanticNetworkTests.Find<ToolStrip>(form, "toolStrip1").Items["toolStripButtonSaveAsPattern"].PerformClick());

            DataSet patterns = new DataSet();
            new CoBase().FillDataSet("[Pattern].[SNPattern]", patterns);
            // The last row is taken as the pattern just saved.
            DataRow pattern = patterns.Tables[0].Rows[patterns.Tables[0].Rows.Count - 1];
            Assert.Equal("狗吃骨头", ((string)pattern["Label"]).Trim());

            Graph back = new CoSNPattern().LoadSNPattern((int)pattern["SNPatternId"]);
            Assert.Equal(new[] { "狗", "骨头" }, back.Nodes.Select(n => n.Value));
            // The loaded nodes keep both value and text.
            Assert.Equal("小狗", back.Nodes[0].Text);
            Edge eats = back.GetEdges(back.Nodes[0], ontology.ResolveNode("吃"), Edge.EdgeDirection.Outgoing).Single();
            Assert.Same(back.Nodes[1], eats.Incoming);
        }

        [Fact]
        public void TheMenusNetworkIsSavedUnderTheSetsNameKeepingItsIdsAndItsListsOpenAndAddNodesAndEdges()
        {
            // With a memory the nodes carry the database's ids, so a stored edge row can refer to
            // them.
            Graph ontology = SemanticNetworkTests.Load(new Memory("Knowledge"), "[共现]", "吃", "狗", "骨头");
            KnowledgeBase.Reference.KnowledgeSet.SetName = "狗的知识";
            Node dog = ontology.ResolveNode("狗");
            // Taken before the run, to show the two saves leave the ids unchanged.
            int[] ids = ontology.Nodes.Select(n => n.Id).ToArray();
            Edge added = null;
            // The answers go in order to the new edge (吃), the added node (肉) and the added edge
            // (吃).
            Queue<string[]> inputs = new Queue<string[]>(new[] { new[] { "吃" }, new[] { "肉" }, new[] { "吃" } });
            List<Type> shown = SemanticNetworkTests.RunWindow(() =>
            {
                MainFrame main = new MainFrame();
                ((ToolStripMenuItem)main.MainMenuStrip.Items["toolStripMenuItemKnowledge"]).DropDownItems["toolStripMenuItemSemanticNetwork"].PerformClick();
                return main.OwnedForms.OfType<SemanticNetworkForm>().Single();
            }, inputs, form =>
            {
                Assert.Equal("狗的知识", form.Text);
                ListView nodes = SemanticNetworkTests.Find<ListView>(form, "listViewConceptions");
                ListView edges = SemanticNetworkTests.Find<ListView>(form, "listViewEdges");
                ToolStrip tools = SemanticNetworkTests.Find<ToolStrip>(form, "toolStrip1");
                // twice: the second pattern's node ids are not the set's
                tools.Items["toolStripButtonSaveAsPattern"].PerformClick();
                tools.Items["toolStripButtonSaveAsPattern"].PerformClick();
                nodes.Items[2].Selected = true;
                // With 狗 and 骨头 selected the new edge is 狗 吃 骨头.
                nodes.Items[3].Selected = true;
                tools.Items["toolStripButtonNewEdge"].PerformClick();
                // Each edge row's Tag holds its Edge.
                added = (Edge)edges.Items[edges.Items.Count - 1].Tag;

                nodes.SelectedItems.Clear();
                nodes.Items[2].Selected = true;
                nodes.ContextMenuStrip.Items["ToolStripMenuItemOpenNode"].PerformClick();
                nodes.ContextMenuStrip.Items["toolStripMenuItemAddNode"].PerformClick();
                edges.Items[edges.Items.Count - 1].Selected = true;
                edges.ContextMenuStrip.Items["toolStripMenuItemOpenEdge"].PerformClick();
                // The new node 肉 is item 4; the out edges of 狗 asserted below, 骨头 then 肉, show the
                // added edge runs from 狗 to 肉.
                nodes.Items[4].Selected = true;
                edges.ContextMenuStrip.Items["toolStripMenuItemAddEdge"].PerformClick();
            });

            // The types in order show which windows each command opened: an edit dialog for each
            // new thing, a view for each opened one.
            Assert.Equal(new[] { typeof(SNEdgeForm), typeof(NodeInfoForm), typeof(SNNodeForm), typeof(KnowledgeBase.UI.EdgeDialog), typeof(SNEdgeForm) }, shown);
            Assert.Equal(ids, ontology.Nodes.Take(4).Select(n => n.Id));
            DataRow edge = new CoBase().GetDataRow("[Knowledge].[Edges]", "EdgeId=" + added.Id);
            // The stored edge row links the ids of 狗 and 骨头.
            Assert.Equal(new[] { ids[2], ids[3] }, new[] { (int)edge["OutId"], (int)edge["InId"] });
            Assert.Equal(new[] { "骨头", "肉" }, dog.OutEdges.Select(e => e.Incoming.Value));
            DataSet patterns = new DataSet();
            new CoBase().FillDataSet("[Pattern].[SNPattern]", patterns);
            Assert.Equal("狗的知识", ((string)patterns.Tables[0].Rows[patterns.Tables[0].Rows.Count - 1]["Label"]).Trim());
        }

        [Fact]
        public void AnEdgeMadeAndDeletedInTheMenusNetworkIsGoneFromTheWindowAndAfterARestartFromTheSetsOntology()
        {
            // The pool is reloaded before the set is made and again after the run, which stands
            // for the restart the test name speaks of.
            KnowledgeBase.Reference.OntologyPool.Reload();
            KnowledgeSet ks = KnowledgeBase.Reference.KnowledgeSet = new KnowledgeSet(MainFrame.MainKnowledgeSetName);
            Node what = ks.Ontology.ResolveNode("什么");
            // 什么's edge count before the run; adding then deleting an edge must leave it
            // unchanged.
            int edgesOfWhat = what.OutEdges.Count + what.InEdges.Count, listed = 0, shown = 0;
            Edge added = null;
            SemanticNetworkTests.RunWindow(() =>
            {
                MainFrame main = new MainFrame();
                ((ToolStripMenuItem)main.MainMenuStrip.Items["toolStripMenuItemKnowledge"]).DropDownItems["toolStripMenuItemSemanticNetwork"].PerformClick();
                return main.OwnedForms.OfType<SemanticNetworkForm>().Single();
            }, new Queue<string[]>(new[] { new[] { "属性" } }), form =>
            {
                ListView nodes = SemanticNetworkTests.Find<ListView>(form, "listViewConceptions");
                ListView edges = SemanticNetworkTests.Find<ListView>(form, "listViewEdges");
                listed = edges.Items.Count;
                foreach (ListViewItem item in nodes.Items)
                    item.Selected = item.Tag == what || ((Node)item.Tag).Value == "人";
                SemanticNetworkTests.Find<ToolStrip>(form, "toolStrip1").Items["toolStripButtonNewEdge"].PerformClick();
                foreach (ListViewItem item in nodes.Items)
                    item.Selected = item.Tag == what;   // the node panel shows 什么 with the new edge
                added = (Edge)edges.Items[edges.Items.Count - 1].Tag;
                edges.Items[edges.Items.Count - 1].Selected = true;
                // as a right click on the list does (Mono's Control, on WM_CONTEXTMENU)
                typeof(ContextMenuStrip).GetMethod("SetSourceControl", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(edges.ContextMenuStrip, new object[] { edges });
                edges.ContextMenuStrip.Items["toolStripMenuItemDeleteEdge"].PerformClick();
                // listed becomes the count before minus the count after; 0 means the added row is
                // gone again.
                listed -= edges.Items.Count;
                // The node panel's one list view shows 什么's edges, and its count must match the
                // count from before.
                shown = SemanticNetworkTests.All(SemanticNetworkTests.Find<Control>(form, "nodeControl1")).OfType<ListView>().Single().Items.Count;
            });

            Assert.Same(what, added.Outgoing);
            Assert.Equal(0, listed);
            Assert.Equal(new[] { edgesOfWhat, edgesOfWhat }, new[] { shown, what.OutEdges.Count + what.InEdges.Count });
            // The deleted edge's row is gone from [Cilin].[Edges].
            Assert.Null(new CoBase().GetDataRow("[Cilin].[Edges]", "EdgeId=" + added.Id));
            KnowledgeBase.Reference.OntologyPool.Reload();
            what = ks.Ontology.ResolveNode("什么");
            // After reloading, 什么 has the same edges as before the run.
            Assert.Equal(edgesOfWhat, what.OutEdges.Count + what.InEdges.Count);
        }
    }
}
