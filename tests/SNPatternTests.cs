/*
 * Two tests. One drives the pattern window from the main menu: it makes a pattern from the word 猫,
 * checks that a freshly loaded SNPatternSet holds it, deletes it from the window's list and checks
 * that an answered question appears in that list. The other checks that a Retriever links a
 * conception to one attribute's value and throws once the conception has two attributes.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using KnowledgeBase.Pattern;
using Pyramid.IR;
using Pyramid.SN;
using Telvenex.Mind;
using Xunit;

namespace Pyramid.Tests
{
    /// <summary>
    /// Joins the "database" collection, so these tests share the SqlServerStandIn fixture and run
    /// one at a time with its other tests.
    /// </summary>
    [Collection("database")]
    public class SNPatternTests
    {
        [Fact]
        public void TheWindowMakesAPatternFromASentenceThatTheSetLoadsUntilTheWindowDeletesItAndListsQuestions()
        {
            QATests.MakeKnowledge();
            HierarchyTests.OnUiThread(() =>
            {
                MainFrame main = new MainFrame();
                ((ToolStripMenuItem)main.MainMenuStrip.Items["toolStripMenuItemKnowledge"]).DropDownItems["toolStripMenuItemSNPattern"].PerformClick();
                Form window = main.OwnedForms.OfType<SNPatternWindow>().Single();
                // the network window that the sentence opens saves it as a pattern and closes; a
                // message box (the delete's question) is answered yes
                bool saved = false;
                // Application.Idle fires whenever the UI thread's queue empties, so this handler
                // reaches the modal forms that PerformClick opens. The saved flag lets only the
                // first network form save a pattern.
                EventHandler answer = delegate
                {
                    // ToArray takes a snapshot of the open forms, because closing a form inside
                    // the loop changes Application.OpenForms.
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        if (f is SemanticNetworkForm && !saved)
                        {
                            saved = true;
                            SemanticNetworkTests.Find<ToolStrip>(f, "toolStrip1").Items["toolStripButtonSaveAsPattern"].PerformClick();
                            f.Close();
                        }
                        else if (!(f is SNPatternWindow) && f.AcceptButton != null)
                            ((Button)f.AcceptButton).PerformClick();
                    }
                };
                Application.Idle += answer;
                try
                {
                    ToolStrip tools = SemanticNetworkTests.Find<ToolStrip>(window, "toolStrip1");
                    tools.Items["toolStripTextBoxPatternWords"].Text = "猫";
                    tools.Items["toolStripButtonNewPattern"].PerformClick();
                    // A new set reads the database, so the check covers what was stored and not
                    // the window's own copy.
                    SNPatternSet set = new SNPatternSet();
                    set.LoadFromDatabase();
                    SNPattern pattern = set.SNPatternList.Single(p => p.Label == "猫");
                    Assert.Equal(new[] { "猫" }, pattern.Graph.Nodes.Select(n => n.Value));

                    ListView list = SemanticNetworkTests.Find<ListView>(window, "listViewTexts");
                    tools.Items["toolStripButtonLoadFromDatabase"].PerformClick();
                    // With the selection cleared, the first delete has no target.
                    list.SelectedItems.Clear();
                    list.ContextMenuStrip.Items["ToolStripMenuItemDelete"].PerformClick();   // nothing selected: nothing goes
                    list.Items.Cast<ListViewItem>().Single(item => item.Text == pattern.PatternId.ToString()).Selected = true;
                    list.ContextMenuStrip.Items["ToolStripMenuItemDelete"].PerformClick();
                    set.LoadFromDatabase();
                    Assert.DoesNotContain(set.SNPatternList, p => p.PatternId == pattern.PatternId);
                    Assert.DoesNotContain(list.Items.Cast<ListViewItem>(), item => item.Text == pattern.PatternId.ToString());

                    // The answered question is expected as the list's last row, with the question
                    // in sub-item 2 and the answer in sub-item 3.
                    Brain.Mind.QA.Answer("猫是什么颜色");
                    ListViewItem question = list.Items[list.Items.Count - 1];
                    Assert.Equal(new[] { "猫是什么颜色", "猫的颜色是白色" }, new[] { question.SubItems[2].Text, question.SubItems[3].Text });
                }
                finally
                {
                    // Idle is a static event, so the handler must be removed or it keeps clicking
                    // buttons on later forms.
                    Application.Idle -= answer;
                    window.Close();
                }
            });
        }

        [Fact]
        public void TheRetrieverLinksAConceptionToItsAttributesValuesByTheirRelations()
        {
            QATests.MakeKnowledge();
            Conception cat = new Conception(KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode("猫"));
            cat.Attributes.Add(new ConceptionAttribute("颜色", new Conception("白色")));
            Retriever retriever = new Retriever();
            Node node = retriever.Retrieve(cat, 0);
            Assert.Same(cat.Node, node.Ego);
            Assert.Equal("猫->颜色->白色", node.OutEdges.Single().ToString());
            // The graph holds only 猫 and 白色, because 颜色 appears as the edge's relation and not as
            // a node.
            Assert.Equal(2, retriever.Graph.Nodes.Count);

            cat.Attributes.Add(new ConceptionAttribute("重量", new Conception("十斤")));
            // A fresh retriever is used, and with a second attribute (重量) Retrieve is expected to
            // throw.
            Assert.Throws<Exception>(() => new Retriever().Retrieve(cat, 0));
        }
    }
}
