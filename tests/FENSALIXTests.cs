using System;
using System.Linq;
using System.Windows.Forms;
using Semantics.Base;
using Semantics.FENSALIX;
using Telvenex.Mind.DataAccess;
using Xunit;
using FENSALIXParser = Semantics.FENSALIX.FENSALIX;

namespace Pyramid.Tests
{
    [Collection("database")]
    public class FENSALIXTests
    {
        // rules stored as the rule analyzer stores them (one sentence each), then read by the program's rule manager
        static void SetRules(string[] rules)
        {
            new CoBase().ExecuteSql("DELETE FROM SemanticRuleSource");
            new CoBase().ExecuteSql("DELETE FROM SemanticRule");
            CoSemanticRule co = new CoSemanticRule();
            for (int i = 0; i < rules.Length; i++)
            {
                string[] sides = rules[i].Split(new[] { "->" }, StringSplitOptions.None);
                co.AddRule(i + 1, rules[i], sides[0], sides[1], null, "0");
            }
            Reference.UpdateRules();
        }

        static string Tree(Element e)
        {
            return e.Children.Count == 0 ? e.Text : e.Type + "(" + string.Join(" ", e.Children.Cast<Element>().Select(Tree)) + ")";
        }

        [Theory]
        [InlineData(new[] { "NP->r", "VP->v n", "S->NP VP" }, "我/r 吃/v 苹果/n", "S(NP(我) VP(吃 苹果))")]
        // two parses of S: the rule used by more sentences makes the more probable one, which is kept
        [InlineData(new[] { "NP->r", "VP->v n", "S->NP VP", "S->r VP", "S->r VP" }, "我/r 吃/v 苹果/n", "S(我 VP(吃 苹果))")]
        [InlineData(new[] { "NP->r", "VP->v n", "S->NP VP" }, "苹果/n 我/r", null)]
        public void TheChartsTopCellHoldsTheSentencesParse(string[] rules, string sentence, string parse)
        {
            SetRules(rules);
            FENSALIXParser fensalix = new FENSALIXParser();
            Element s = fensalix.Parse(sentence);

            Assert.Equal(parse, s == null ? null : Tree(s));
            Pyramid.FENSALIX.CCTree chart = ((Pyramid.FENSALIX.FENSALIXProcessor)fensalix.Processors[0]).CCTree;
            Assert.Equal(s == null ? 0 : 1, chart[0, chart.Dimension - 1].Elements.Count);
            if (s != null)
            {
                int cells = 0;
                Windows.ShowAndClose(() => new CYKForm(chart), form => cells = form.Controls.OfType<TextBox>().Count());
                Assert.Equal(6, cells);
            }
        }
    }
}
