/*
 * Drives the main window end to end. A two-sentence treebank file is imported into the corpus
 * window, rules are retrieved from every selected tree, and the FENSALIX chart is built for tagged
 * sentences. Tree renders a parse as Type(children), with each leaf as its text. Chart types the
 * sentence, clicks the menu item, collects the owned CYKForm's text boxes and the parses in its
 * top cell, and closes the form.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Pyramid.Semantic;
using Semantics.Base;
using Semantics.FENSALIX;
using Telvenex.Mind.DataAccess;
using Xunit;

namespace Pyramid.Tests
{
    [Collection("database")]
    public class FENSALIXTests
    {
        static string Tree(Element e)
        {
            return e.Children.Count == 0 ? e.Text : e.Type + "(" + string.Join(" ", e.Children.Cast<Element>().Select(Tree)) + ")";
        }

        // the cells of the chart that FENSALIX 分析 shows for the sentence, and the parses in its top cell
        static string[] Chart(MainFrame main, string sentence, out string[] top)
        {
            CorpusTests.Field<ToolStripTextBox>(main, "toolStripTextBoxSentence").Text = sentence;
            CorpusTests.Field<ToolStripMenuItem>(main, "toolStripMenuItemFENSALIX").PerformClick();
            CYKForm form = main.OwnedForms.OfType<CYKForm>().Single();
            Pyramid.FENSALIX.CCTree chart = CorpusTests.Field<Pyramid.FENSALIX.CCTree>(form, "CCTree");
            // Cell [0, Dimension - 1] is read as the top cell, and each of its elements is
            // rendered through Tree.
            top = chart[0, chart.Dimension - 1].Elements.Cast<Element>().Select(Tree).ToArray();
            string[] cells = form.Controls.OfType<TextBox>().Select(c => c.Text.Replace("\r\n", " ")).ToArray();
            form.Close();
            return cells;
        }

        [Fact]
        public void RulesRetrievedFromImportedTreesParseASentenceInTheChartsTopCell()
        {
            TestKnowledge.Make(new string[0], new string[0]);
            string dir = Path.Combine(Path.GetTempPath(), "pyramid-ctb-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "chtb_0302.fid");
            // The two trees share IP->NP VP, VP->VV NP and NP->NN, so those rules count 2
            // sentences, while NP->PN and NP->NR count 1.
            File.WriteAllBytes(file, Encoding.GetEncoding("gb2312").GetBytes(
                "((IP (NP (PN 他)) (VP (VV 吃) (NP (NN 苹果)))))\n((IP (NP (NR 张三)) (VP (VV 读) (NP (NN 报纸)))))\n"));
            HierarchyTests.OnUiThread(() =>
            {
                MainFrame main = new MainFrame();
                ((ToolStripMenuItem)main.MainMenuStrip.Items["toolStripMenuItemKnowledge"]).DropDownItems["toolStripMenuItemCorpus"].PerformClick();
                SemanticCorpusWindow window = main.OwnedForms.OfType<SemanticCorpusWindow>().Single();
                window.InportChineseTreeBank(file);
                foreach (ListViewItem item in CorpusTests.Field<ListView>(window, "listViewCorpus").Items)
                    item.Selected = true;
                CorpusTests.Field<Button>(window, "buttonRetrieveRules").PerformClick();

                // each rule once, with the number of sentences whose trees use it
                DataSet rules = new DataSet();
                new CoSemanticRule().GetSemanticRules(rules);
                Assert.Equal(new[] { "IP->NP VP 2", "NP->PN 1", "VP->VV NP 2", "NP->NN 2", "NP->NR 1" },
                    rules.Tables[0].Rows.Cast<DataRow>().Select(r => ((string)r["Rule"]).Trim() + " " + r["Sources"]));

                // a rule's probability is its share of the uses of the rules of its left side: NP->PN 1/4, NP->NN 2/4
                string[] top;
                // There are 4 NP uses (PN 1, NN 2, NR 1), so NP->PN is 0.25 and NP->NN is 0.5. The
                // numbers match products: VP 0.5 = VV 1 × NP 0.5 × VP->VV NP 1, and IP 0.125 = NP
                // 0.25 × VP 0.5 × IP->NP VP 1. The empty second cell is the span 他吃, which no rule
                // covers.
                Assert.Equal(new[] { "他/PN(1) NP(0.25)", "", "IP(0.125)", "吃/VV(1)", "VP(0.5)", "苹果/NN(1) NP(0.5)" }, Chart(main, "他/PN 吃/VV 苹果/NN", out top));
                Assert.Equal(new[] { "IP(NP(他) VP(吃 NP(苹果)))" }, top);
                // AD and VA are in no imported tree, so each word keeps 1, but no rule joins them
                // and the middle cell, the top one here, stays empty.
                Assert.Equal(new[] { "很/AD(1)", "", "好/VA(1)" }, Chart(main, "很/AD 好/VA", out top));
                window.Close();
                main.Dispose();
            });
            Directory.Delete(dir, true);
        }
    }
}
