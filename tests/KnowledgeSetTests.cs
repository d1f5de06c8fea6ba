/*
 * Checks how the main knowledge set is loaded from the database, saved as a snapshot and restored
 * from it. WriteKnowledge stores an ontology where 狗 is a 动物, a semantic pattern, and a corpus
 * sentence whose tree points at 狗. The first test loads the set, checks that every part refers to
 * the same node, then serializes it and wakes it up. The second compares the TELRARA chart before
 * and after a start from the snapshot. The third expects an unreachable server to fail fast.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Semantics.Base.Config;
using KnowledgeBase;
using KnowledgeBase.Storage;
using Telvenex.Mind;
using Telvenex.Mind.DataAccess;
using Xunit;

namespace Pyramid.Tests
{
    [Collection("database")]
    public class KnowledgeSetTests
    {
        // Writes a small ontology, a pattern and a corpus sentence through the program's own classes.
        static void WriteKnowledge(out string pattern, out int sentence)
        {
            Memory memory = new Memory("Cilin");
            // The relation node comes from its existing Cilin row, looked up by Conception, and is
            // not stored again like the two new nodes.
            Node isa = new Node((int)new CoBase().GetDataRow("[Cilin].[Nodes]", "Conception='是一种'")["NodeId"], "是一种");
            Node animal = new Node("动物"), dog = new Node("狗");
            foreach (Node n in new[] { animal, dog })
                n.Id = memory.StoreNode(n);
            Edge edge = new Edge(isa, dog, animal);
            edge.Id = memory.StoreRelation(edge);

            SemanticPattern semanticpattern = new SemanticPattern(0, "修饰:动物-[概念]:动物", "动物", false);
            semanticpattern.PatternLevel = "语义模式";
            new CoSemanticPattern().InsertPattern(semanticpattern);
            pattern = semanticpattern.ConceptionSequence;

            CoSentence sentences = new CoSentence();
            // id keeps the new sentence's id for the tree saved below, and sentence hands the same
            // id back to the test.
            int id = sentence = sentences.InsertSentence("狗", 10);
            SemanticNode leaf = new SemanticNode();
            leaf.Value = "狗";
            leaf.Type = SliceType.Words;
            ((Node)leaf).Ego = dog;
            sentences.SaveSemanticTree(id, new XmlSemanticNode(leaf).ToXml());
        }

        [Fact]
        public void TheStartLoadsTheMainSetAndWritesAndReadsItsSnapshot()
        {
            string pattern;
            int sentence;
            WriteKnowledge(out pattern, out sentence);
            // The start may have loaded the set already: its ontology is read again, the rest comes new with the set.
            KnowledgeBase.Reference.OntologyPool.Reload();
            KnowledgeSet ks = KnowledgeBase.Reference.KnowledgeSet = new KnowledgeSet(MainFrame.MainKnowledgeSetName);

            Node dog = ks.Ontology.ResolveNode("狗");
            Assert.True(dog.Is("动物"));
            Assert.True(ks.Ontology.ResolveNode("动物").Is(ks.Ontology.RootNode));
            // Assert.Same checks object identity: the dictionary word and the corpus leaf must
            // hold the ontology's own node, not an equal one.
            Assert.Same(dog, ks.Dictionary.GetWords("狗")[0].Node);
            Assert.NotNull(ks.PatternSet.FindSemanticPattern(pattern));
            Assert.Same(dog, ((Node)ks.Corpus.CorpusSemanticNodes[sentence]).Ego);
            // Pattern and sentence counts must be nonzero, since WriteKnowledge added one of each;
            // node and word counts may be any number.
            Assert.Matches(@"^知识集 订餐小秘书 \(数据库\): \d+ 节点, \d+ 词, [1-9]\d* 模式, [1-9]\d* 语料句$", MainFrame.DescribeKnowledgeSet(ks, "数据库"));
            int nodes = ks.Ontology.Nodes.Count;

            string cwd = Environment.CurrentDirectory;
            // The snapshot is written and read with the current directory set to a fresh temporary
            // folder. finally puts the old directory back even when a call throws.
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                new KnowledgeStorage().Serialize();
                KnowledgeBase.Reference.Wakeup();
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
            KnowledgeSet back = KnowledgeBase.Reference.KnowledgeSet;
            // Wakeup puts a new object into Reference.KnowledgeSet, so every check below is on the
            // restored set.
            Assert.NotSame(ks, back);
            Assert.Equal(nodes, back.Ontology.Nodes.Count);
            Assert.True(back.Ontology.ResolveNode("狗").Is("动物"));
            Assert.NotNull(back.PatternSet.FindSemanticPattern(pattern));
            Assert.Same(back.Ontology.ResolveNode("狗"), back.Dictionary.GetWords("狗")[0].Node);
            Assert.Same(back.Ontology.ResolveNode("狗"), ((Node)back.Corpus.CorpusSemanticNodes[sentence]).Ego);
        }

        [Fact]
        public void AStartFromTheSnapshotOfASetWithNoPatternsShowsTheChartOfItsWordsAsTheSetDid()
        {
            KnowledgeBase.Reference.OntologyPool.Reload();
            KnowledgeSet ks = KnowledgeBase.Reference.KnowledgeSet = new KnowledgeSet(MainFrame.MainKnowledgeSetName);
            ks.PatternSet = new Telvenex.Mind.Pattern.SemanticPatternSet(ks, "语义模式");   // no patterns, as on a fresh database
            int[] views = new int[2];
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                HierarchyTests.OnUiThread(() =>
                {
                    for (int i = 0; i < 2; i++)
                    {
                        MainFrame main = new MainFrame();
                        if (i == 1)
                            main.LoadKnowledgeSet();   // the new start, from the snapshot
                        ToolStripMenuItem parse = (ToolStripMenuItem)main.MainMenuStrip.Items["toolStripMenuItemParse"];
                        parse.DropDownItems["toolStripTextBoxSentence"].Text = "什么人";
                        parse.DropDownItems["toolStripMenuItemTELRARA"].PerformClick();
                        Form chart = main.OwnedForms.OfType<TELRARA.TELRARAForm>().Single();
                        views[i] = chart.Controls.OfType<TELRARA.SemanticTreeUserControl>().Count();
                        chart.Close();
                        if (i == 0)
                            ((ToolStripMenuItem)main.MainMenuStrip.Items["toolStripMenuItemFile"]).DropDownItems["toolStripMenuItemSaveSnapshot"].PerformClick();
                        main.Dispose();
                    }
                });
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
            Assert.NotSame(ks, KnowledgeBase.Reference.KnowledgeSet);
            Assert.Equal("语义模式", KnowledgeBase.Reference.KnowledgeSet.PatternSet.PatternType);
            // Both starts must show the same number of tree views, 3 + 1. The check after the loop
            // also confirms that the restored set keeps the 语义模式 pattern type.
            Assert.Equal(new[] { 3 + 1, 3 + 1 }, views);
        }

        [Fact]
        public void AnUnreachableDatabaseGivesAnErrorNotAHang()
        {
            string reachable = EOSConfiguration.ConnectionString;
            // The regex rewrites only the server= part, pointing it at port 1 on loopback, and
            // leaves every other setting of the string as it was.
            EOSConfiguration.ConnectionString = Regex.Replace(reachable, "server=[^;]*", "server=127.0.0.1,1");
            Stopwatch watch = Stopwatch.StartNew();
            try
            {
                Assert.Throws<SqlException>(() => KnowledgeBase.Reference.GetKnowledgeSet("语句分析"));
            }
            finally
            {
                EOSConfiguration.ConnectionString = reachable;
            }
            // The time is checked after finally has restored the good connection string, so a
            // failing check still leaves later tests able to connect.
            Assert.True(watch.Elapsed < TimeSpan.FromSeconds(30));
        }
    }
}
