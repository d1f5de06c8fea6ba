using System;
using System.Linq;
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

        // Runs the learning on the corpus window of the knowledge set.
        static void OnWindow(Action<SemanticCorpusWindow> learn)
        {
            Windows.ShowAndClose(() => new SemanticCorpusWindow(), form => learn((SemanticCorpusWindow)form));
        }

        [Fact]
        public void LearningVocabularyPutsUnknownWordsUnderTheirOntologyNodesAndKeepsKnownOnes()
        {
            KnowledgeSet ks = TestKnowledge.Make(new[] { "[事物]", "[行为]", "[指代]", "[标点]", "[CTB类型标记]", "报纸:[事物]", "读:[行为]", "她:[指代]" }, new string[0]);
            ks.SetName = "Treebank";                      // its patterns are kept with the treebank's
            ks.Memory = new Memory("ChineseTreebank");   // the tags the treebank uses become ontology nodes
            Word she = ks.Dictionary.InsertWord("她", "PN", null, 1, 0, null);
            she.Node = ks.Ontology.ResolveNode("[指代]");
            SemanticNode learnt = null;
            OnWindow(window => learnt = window.LearnVocabulary(Treebank("((IP (PN 她) (VV 读) (NN 报纸)))")));

            Word paper = ks.Dictionary.GetWord("报纸", "NN");
            Assert.Same(ks.Ontology.ResolveNode("报纸"), paper.Node);
            Assert.Same(she, ks.Dictionary.GetWord("她", "PN"));
            Assert.Same(ks.Ontology.ResolveNode("[指代]"), she.Node);
            Assert.Equal("IP", learnt.Pattern.Conception);
            Assert.Equal("[指代]-[行为]-[事物]", learnt.Pattern.ConceptionSequence);
            Assert.Same(learnt.Pattern, ks.PatternSet.GetPatternById(learnt.Pattern.PatternId));

            Exception error = Assert.Throws<Exception>(() => OnWindow(window => window.LearnVocabulary(Treebank("((IP (PN 她) (PU 。)))"))));
            Assert.Contains("标点'。'没有有效的本体节点", error.InnerException.Message);
        }

        [Fact]
        public void ANamedEntityLearntFromItsSentenceIsStoredAndRecognizedInANewSentence()
        {
            KnowledgeSet ks = TestKnowledge.Make(new[] { "人", "[姓]", "名字:人", "动作" }, new[] { "王:[姓]", "小明:名字", "来了:动作" });
            SemanticPattern name = TestKnowledge.AddPattern(ks, 1, "人名", 0.5, "[姓]", "名字");
            TestKnowledge.AddPattern(ks, 2, "句子", 0.5, "人名", "动作");
            SemanticNode sentence = new OmniController().GetParsingResult(new OmniController().Process("王小明来了"));
            name.Type = SemanticPattern.PatternType.Leaf;   // a name: its core is a person
            foreach (SemanticNode word in sentence.GetLeafNodes())
                word.Type = SliceType.Words;                 // as an annotated tree holds its words
            name.CoreRole = 1;
            sentence.SentenceId = new CoSentence().InsertSentence("王小明来了", 10);
            string[] learnt = null, found = null;
            OnWindow(window =>
            {
                learnt = window.LearnNamedEntities(sentence).ToArray();
                found = window.RecognizeEntities("王小明走了").ToArray();
            });

            Assert.Equal(new[] { "王小明" }, learnt);
            Assert.Equal(new[] { "王小明" }, found);
            SemanticNode entity = sentence.Children[0].Child;
            Assert.Equal("王小明", ((string)new CoBase().GetDataRow("[ChineseTreebank].[NamedEntity]", "InstanceId=" + entity.InstanceId)["Text"]).Trim());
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
