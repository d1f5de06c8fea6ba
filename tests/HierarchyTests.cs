/*
 * Tests of HierarchyWindow and of storing the ontology. They cover level-by-level display, adding
 * a parent concept from the context menu, filing an instance, moving a concept and importing a
 * Cilin file, with the results checked both in the graph and in the database tables. Ontology
 * builds the test graphs and, when given a Memory, stores each node and edge first. Before a
 * window opens, each test sets the static KnowledgeBase.Reference.KnowledgeSet. OnUiThread
 * provides the STA thread and the X display that the windows need.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using KnowledgeBase;
using Semantics;
using Telvenex.Mind.DataAccess;
using Xunit;

namespace Pyramid.Tests
{
    // In the database collection: the tests share KnowledgeBase.Reference.KnowledgeSet and the stand-in.
    [Collection("database")]
    public class HierarchyTests
    {
        // The nodes, enrolled in a new graph (and stored first when a memory is given), then each
        // child made a kind of its parent: pairs of child, parent.
        static Graph Ontology(Memory memory, string[] values, params string[] kinds)
        {
            Graph g = new Graph();
            foreach (string v in values)
            {
                Node n = new Node(v);
                // A node is stored before it is enrolled, so it carries the id from the database,
                // which the stored edges then use.
                if (memory != null) n.Id = memory.StoreNode(n);
                g.EnrollNode(n);
            }
            // The edges below use g.IsKindOfNode, so the special nodes are resolved first. Every
            // caller lists 是一种 among the values, and kinds must come in pairs, or kinds[i + 1]
            // runs past the end.
            g.ResolveSpecialNodes();
            for (int i = 0; i < kinds.Length; i += 2)
            {
                Edge e = Edge.ConnectNode(g.ResolveNode(kinds[i]), g.IsKindOfNode, g.ResolveNode(kinds[i + 1]));
                if (memory != null) memory.StoreRelation(e);
                g.EnrollEdge(e);
            }
            return g;
        }

        /// <summary>
        /// Runs the action on a new STA thread, as Windows Forms needs. An exception is caught
        /// there and rethrown on the test thread, wrapped, so an assertion failing in a window
        /// still fails the test. A thread still running after 60 seconds fails the test but is not
        /// stopped.
        /// </summary>
        internal static void OnUiThread(Action action)
        {
            Display.Ensure();
            Exception failure = null;
            Thread ui = new Thread(() => { try { action(); } catch (Exception e) { failure = e; } });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(ui.Join(TimeSpan.FromSeconds(60)), "the window did not finish");
            if (failure != null) throw new Exception("on the UI thread", failure);
        }

        static string[] Texts(TreeNode node)
        {
            node.TreeView.SelectedNode = node;  // AfterSelect fills in the sub concepts
            return node.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        [Fact]
        public void TheWindowShowsTheHierarchyLevelByLevel()
        {
            Graph g = Ontology(null, new[] { "[概念]", "是一种", "动物", "狗", "猫" }, "动物", "[概念]", "狗", "动物", "猫", "动物");
            KnowledgeBase.Reference.KnowledgeSet = new KnowledgeSet(-1) { Ontology = g };
            OnUiThread(() =>
            {
                HierarchyWindow window = new HierarchyWindow(g);
                window.Show();
                TreeNode root = window.TreeNodes[g.RootNode.Id];
                // Only 动物 sits directly under the root; each text is followed by a bracket, which
                // is empty for 狗 and 猫.
                Assert.Equal(new[] { "动物(狗)" }, Texts(root));
                Assert.Equal(new[] { "狗()", "猫()" }, Texts(root.Nodes[0]));
                window.Close();
            });
        }

        [Fact]
        public void TheWindowAddsAParentConceptOpensAConceptsAttributesAndRefreshesTheTree()
        {
            // A Memory named "Knowledge" stores the nodes and edges, so the edge rows can be read
            // back from [Knowledge].[Edges].
            Memory memory = new Memory("Knowledge");
            Graph g = Ontology(memory, new[] { "[概念]", "是一种", "动物", "狗" }, "动物", "[概念]", "狗", "动物");
            KnowledgeBase.Reference.KnowledgeSet = new KnowledgeSet(-1) { Ontology = g, Memory = memory };
            Node dog = g.ResolveNode("狗");
            string attributes = null;
            // The second delegate handles forms as they open: it answers the modal
            // ConceptionDialog with 宠物 and accepts it.
            PatternTests.RunUi(() =>
            {
                HierarchyWindow window = (HierarchyWindow)NLP.Bridge.ShowClassHierarchy();
                TreeView tree = (TreeView)window.Controls.Find("treeViewOntology", true)[0];
                // Selecting the root and then 动物 fills in their children before the menu is used.
                Texts(window.TreeNodes[g.RootNode.Id]);
                Texts(window.TreeNodes[g.ResolveNode("动物").Id]);
                // with 动物 selected, a right click on 狗 opens its menu on 狗
                tree.SelectedNode = window.TreeNodes[g.ResolveNode("动物").Id];
                // Calls the protected OnNodeMouseClick through reflection to stand for a right
                // click on 狗, while 动物 stays the selected node.
                typeof(TreeView).GetMethod("OnNodeMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree,
                    new object[] { new TreeNodeMouseClickEventArgs(window.TreeNodes[dog.Id], MouseButtons.Right, 1, 0, 0) });
                ContextMenuStrip menu = window.TreeNodes[dog.Id].ContextMenuStrip;
                // The dialog is answered 宠物, which puts 宠物 between 狗 and 动物.
                menu.Items["AddParentConception"].PerformClick();
                tree.SelectedNode = window.TreeNodes[dog.Id];
                // This dialog is not modal, so the handler leaves it alone; its first text box
                // holds the concept's attributes and is read here.
                menu.Items["UpdateConceptionAttribute"].PerformClick();
                Form dialog = Application.OpenForms.OfType<KnowledgeBase.ConceptionLattice.ConceptionDialog>().Single();
                attributes = dialog.Controls.OfType<TextBox>().First().Text;
                dialog.Close();
                // 鸟 has no edges, so after the refresh it shows at the top level of the tree.
                g.EnrollNode(new Node("鸟"));
                ((ToolStrip)window.Controls.Find("toolStrip1", true)[0]).Items["toolStripButtonRefresh"].PerformClick();
                Assert.Contains("鸟()", tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                window.Close();
            }, f =>
            {
                if (f.Modal && f is KnowledgeBase.ConceptionLattice.ConceptionDialog)
                {
                    f.Controls.OfType<TextBox>().First().Text = "宠物";
                    ((Button)f.AcceptButton).PerformClick();
                }
                return f is HierarchyWindow || f is KnowledgeBase.ConceptionLattice.ConceptionDialog;
            });

            Node pet = dog.Parent;
            Assert.Equal("狗<宠物<动物<[概念]", dog.ToString("H"));
            // The edge rows in the database match the graph: 狗's parent edge points to 宠物, and
            // 宠物's points to 动物.
            Assert.Equal(pet.Id, (int)new CoBase().GetDataRow("[Knowledge].[Edges]", "EdgeId=" + dog.Parents[0].Id)["InId"]);
            Assert.Equal(pet.Parent.Id, (int)new CoBase().GetDataRow("[Knowledge].[Edges]", "EdgeId=" + pet.Parents[0].Id)["InId"]);
            Assert.Equal("狗", attributes);
        }

        [Fact]
        public void StoringAnInstanceUnderACategoryFilesItAndPointsItsWordAtIt()
        {
            KnowledgeSet ks = TestKnowledge.Make(new[] { "家畜", "牛:家畜" }, new[] { "老黄:牛" });
            new CoConceptions().AddConception("家畜", "[概念]");
            new CoConceptions().AddConception("牛", "家畜");
            Node instance = new Node("老黄");
            instance.Text = "老黄";
            new KnowledgeBase.Pattern.CoSNPattern().StoreConceptionHierarchy(instance, ks.Ontology.ResolveNode("家畜"));
            // Trailing spaces are trimmed from the stored parent before it is compared.
            Assert.Equal("家畜", ((string)new CoConceptions().GetConception("老黄")["Parent"]).TrimEnd());
            Assert.Equal("老黄", ks.Dictionary.GetWords("老黄")[0].Conception);
        }

        [Fact]
        public void MovingAConceptChangesTheOntologyAndTheDatabase()
        {
            Memory memory = new Memory("Knowledge");
            Graph g = Ontology(memory, new[] { "[概念]", "是一种", "动物", "宠物", "狗" }, "动物", "[概念]", "宠物", "[概念]", "狗", "动物");
            Node dog = g.ResolveNode("狗"), animal = g.ResolveNode("动物"), pet = g.ResolveNode("宠物");
            // The edge id is kept before the move, to check that the same row now points to 宠物.
            int edge = dog.Parents[0].Id;
            KnowledgeBase.Reference.KnowledgeSet = new KnowledgeSet(-1) { Ontology = g, Memory = memory };
            OnUiThread(() => new HierarchyWindow(g).Move_Conception(dog, animal, pet));

            Assert.Same(pet, dog.Parent);
            Assert.Empty(animal.Children);
            Assert.Equal(pet.Id, (int)new CoBase().GetDataRow("[Knowledge].[Edges]", "EdgeId=" + edge)["InId"]);
        }

        [Fact]
        public void ImportingCilinBuildsTheCodeChainInTheOntologyAndTheDatabase()
        {
            // What a knowledge set needs of its ontology: the root first (the loader takes the first
            // node for it), the hierarchy relation, and the relations under [关系].
            Memory cilin = new Memory("Cilin");
            Ontology(cilin, new[] { "[概念]", "[关系]", "相反", "等同", "对称", "是一种" }, "相反", "[关系]", "等同", "[关系]", "对称", "[关系]");
            // Reloads the pool so that the Cilin ontology is read back from the database.
            KnowledgeBase.Reference.OntologyPool.Reload();
            string file = Path.GetTempFileName();
            // Two entries separated by an empty line. Each code is split into levels A, Aa, Aa01,
            // Aa01A and the full code, with its words below. Aa01A01 therefore gets 男人 and 士, and
            // the shared Aa01A gets both codes.
            File.WriteAllBytes(file, Encoding.GetEncoding("gb2312").GetBytes("Aa01A01= 男人 士\r\n\r\nAa01A02= 人类\r\n"));
            Graph shown = null;
            // An empty graph is enough for the window that imports.
            KnowledgeBase.Reference.KnowledgeSet = new KnowledgeSet(-1) { Ontology = new Graph() };
            OnUiThread(() =>
            {
                HierarchyWindow window = new HierarchyWindow();
                window.ImportCilin(file);
                shown = KnowledgeBase.Reference.OntologyPool.GetOntology("Cilin");
                Assert.True(window.TreeNodes.ContainsKey(shown.RootNode.Id));
            });
            File.Delete(file);

            // Loads the Cilin ontology from the database into a new graph, so both the pool's
            // graph and the stored graph are checked.
            Graph stored = new Graph();
            cilin.LoadGraphFromDatabase(stored);
            foreach (Graph g in new[] { shown, stored })
            {
                Assert.Equal("男人<Aa01A01<Aa01A<Aa01<Aa<A<[概念]", g.ResolveNode("男人").ToString("H"));
                Assert.Equal("人类<Aa01A02<Aa01A<Aa01<Aa<A<[概念]", g.ResolveNode("人类").ToString("H"));
                Assert.Equal(2, g.ResolveNode("Aa01A01").Children.Count);
                Assert.Equal(2, g.ResolveNode("Aa01A").Children.Count);
                // The shared prefix Aa01A is made once and keeps a single parent, even though two
                // codes pass through it.
                Assert.Single(g.ResolveNode("Aa01A").Parents);
            }
        }
    }
}
