/*
 * Parses short sentences with OmniController against a three-word knowledge set that TestKnowledge
 * installs as the program's own, so these tests run one at a time in the "knowledge set"
 * collection. Each test enrolls combinatory patterns, turns a sentence into a TELRARATree and
 * reads the node chosen for it. The cases are a match, no match, choice by possibility, a tie, the
 * chart window and rebuilding an XML-stored parse.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Pyramid.Omni;
using Semantics.Base;
using Telvenex.Mind;
using Xunit;
using SemanticNode = Telvenex.Mind.SemanticNode;

namespace Pyramid.Tests
{
    [Collection("knowledge set")]
    public class TELRARATests
    {
        static KnowledgeBase.KnowledgeSet MakeKnowledge()
        {
            // Each word maps to one concept (我 to 人, 吃 to 动作, 苹果 to 食物), so the role order 人 动作 食物
            // matches 我吃苹果 word by word.
            return TestKnowledge.Make(new[] { "人", "动作", "食物" }, new[] { "我:人", "吃:动作", "苹果:食物" });
        }

        [Fact]
        public void ASentenceOfDictionaryWordsParsesByItsPatternIntoOneNode()
        {
            TestKnowledge.AddPattern(MakeKnowledge(), 1, "句子", 0.5, "人", "动作", "食物");
            OmniController omni = new OmniController();
            TELRARATree tree = omni.Process("我吃苹果");

            SemanticNode root = omni.GetParsingResult(tree);
            Assert.Equal("我吃苹果", root.Value);
            Assert.Equal(1, root.Pattern.PatternId);
            Assert.Equal(new[] { "我", "吃", "苹果" }, Array.ConvertAll(root.GetLeafNodes().ToArray(), n => n.Value));
            Assert.Equal("人", root.Children[0].Child.Conception.Value);

            // the chart as the menu opens it, closed by its 取消
            int views = 0;
            bool closed = false;
            HierarchyTests.OnUiThread(() =>
            {
                MainFrame main = new MainFrame();
                ToolStripMenuItem parse = (ToolStripMenuItem)main.MainMenuStrip.Items["toolStripMenuItemParse"];
                parse.DropDownItems["toolStripTextBoxSentence"].Text = "我吃苹果";
                parse.DropDownItems["toolStripMenuItemTELRARA"].PerformClick();
                Form chart = main.OwnedForms.OfType<TELRARA.TELRARAForm>().Single();
                views = chart.Controls.OfType<TELRARA.SemanticTreeUserControl>().Count();
                ((Button)chart.Controls.Find("buttonCancel", true)[0]).PerformClick();
                closed = chart.IsDisposed;
                main.Dispose();
            });
            // Three words give 3 one-word, 2 two-word and 1 three-word spans, so 6 cells.
            Assert.Equal(6 + 1, views);   // a view per cell of the chart, and the phrases' view
            Assert.True(closed);
        }

        [Fact]
        public void ASentenceNoPatternCoversHasNoResult()
        {
            TestKnowledge.AddPattern(MakeKnowledge(), 1, "句子", 0.5, "人", "动作", "食物");
            OmniController omni = new OmniController();
            // 苹果吃我 gives the concepts in the order 食物 动作 人, against the roles' order, and the
            // empty sentence has no words at all.
            Assert.Null(omni.GetParsingResult(omni.Process("苹果吃我")));
            Assert.Null(omni.GetParsingResult(omni.Process("")));
        }

        [Fact]
        public void OfTwoPatternsTheMoreProbableWinsAndEqualOnesAreAnAmbiguity()
        {
            var ks = MakeKnowledge();
            ks.PatternSet.EnableAmbiguity = true;
            TestKnowledge.AddPattern(ks, 1, "句子", 0.5, "人", "动作", "食物");
            TestKnowledge.AddPattern(ks, 2, "陈述", 0.8, "人", "动作", "食物");
            OmniController omni = new OmniController();
            Assert.Equal(2, omni.GetParsingResult(omni.Process("我吃苹果")).Pattern.PatternId);

            // Pattern 3 ties pattern 2 at 0.8, and ambiguity was enabled on the set, so the parse
            // throws instead of choosing.
            TestKnowledge.AddPattern(ks, 3, "命令", 0.8, "人", "动作", "食物");
            Assert.Throws<OmniController.ParseAmbiguityException>(() => omni.GetParsingResult(omni.Process("我吃苹果")));
        }
    
        [Fact]
        public void TheDeserializerRebuildsAStoredParseFromItsWords()
        {
            var ks = MakeKnowledge();
            TestKnowledge.AddPattern(ks, 1, "句子", 0.5, "人", "动作", "食物");
            OmniController omni = new OmniController();
            SemanticNode parsed = omni.GetParsingResult(omni.Process("我吃苹果"));

            SemanticNode stored = XmlSemanticNode.FromXml(new XmlSemanticNode(parsed).ToXml());
            ks.RecoverSemanticNode(stored);
            TELRARATree tree = new TELRARATree(stored.GetLeafNodes());
            new TELRARA.Deserializer(ks).Deserialize(tree);
            // the rebuilt node is the stored one (same pattern over the same words), and stands for it
            SemanticNode rebuilt = tree[0, 2].SemanticNodes[0];
            Assert.True(rebuilt.IsEqual(parsed));
            Assert.Same(stored, rebuilt.EquivalentTo);
        }
    }
}
