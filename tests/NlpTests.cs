using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using KnowledgeBase;
using KnowledgeBase.Pattern;
using KnowledgeBase.Storage;
using Semantics;
using Telvenex.Mind;
using Xunit;

namespace Pyramid.Tests
{
    [Collection("database")]
    public class NlpTests
    {
        [Fact]
        public void TheBridgeFromSemanticsMiddleShowsOneHierarchyWindowAtATimeAndDeletesTheWordsItsDictionaryInserts()
        {
            // NLP finds Semantics.Middle.dll in the current directory: the tests' output folder, as the
            // program's folder is for the start.
            Graph g = new Graph();
            g.EnrollNode(new Node("[概念]"));
            g.EnrollNode(new Node("是一种"));
            g.ResolveSpecialNodes();
            KnowledgeBase.Reference.KnowledgeSet = new KnowledgeSet(-1) { Ontology = g };
            Form first = null, again = null, next = null;
            HierarchyTests.OnUiThread(() =>
            {
                first = NLP.Bridge.ShowClassHierarchy();
                again = NLP.Bridge.ShowClassHierarchy();
                first.Close();
                next = NLP.Bridge.ShowClassHierarchy();
                next.Close();
            });
            Assert.IsType<HierarchyWindow>(first);
            Assert.Same(first, again);
            Assert.NotSame(first, next);
            Assert.Same(g, NLP.Ontology);
            Assert.Same(g, NLP.Dictionary);

            // a word inserted through the facade is deleted through it
            NLP.Dictionary.InsertWord("猫", "[概念]");
            NLP.Dictionary.DeleteWord("猫", "[概念]");
            Assert.Null(g.ResolveNode("猫"));
            Assert.Equal(2, g.Nodes.Count);
            Assert.Empty(g.RootNode.Children);
        }

        [Fact]
        public void InitializeLoadsTheSnapshotThroughTheBridgeAndItsWindowsShowTheLoadedSet()
        {
            KnowledgeSet ks = TestKnowledge.Make(new[] { "人", "动作", "[关系]", "相反:[关系]", "等同:[关系]", "对称:[关系]" }, new[] { "我:人", "走:动作" });
            TestKnowledge.AddPattern(ks, 1, "快照句", 0.5, "人", "动作").PatternLevel = "语义模式";
            // the snapshot is written into, and read from, the working directory; the bridge is found beside the program
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                new KnowledgeStorage().Serialize();
                NLP.Initialize();
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
            KnowledgeSet loaded = KnowledgeBase.Reference.KnowledgeSet;
            Assert.NotSame(ks, loaded);
            Assert.Equal("快照句", loaded.PatternSet.GetPatternById(1).Conception);
            Assert.NotNull(loaded.Ontology.ResolveNode("动作"));

            HierarchyTests.OnUiThread(() =>
            {
                Form patterns = ((Semantics.Base.ISemantics)NLP.Bridge).ShowSemanticPattners();
                Form hierarchy = NLP.Bridge.ShowClassHierarchy();
                Assert.Equal("1", SemanticNetworkTests.Find<ListView>(patterns, "listViewSemanticPatterns").Items.Cast<ListViewItem>().Single().Text);
                Assert.IsType<HierarchyWindow>(hierarchy);
                patterns.Close();
                hierarchy.Close();
            });
        }
    }
}
