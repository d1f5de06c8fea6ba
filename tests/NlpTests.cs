/*
 * Checks the NLP bridge on a knowledge set whose ontology is a two-node Graph. ShowClassHierarchy
 * returns the same open HierarchyWindow until that window is closed, and after that a new one.
 * NLP.Ontology and NLP.Dictionary both give that Graph. A word inserted and then deleted through
 * NLP.Dictionary leaves the graph as it was.
 */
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
            // The two nodes are [概念] and 是一种 enrolled above, so the deleted word left behind
            // neither a node nor a child of the root.
            Assert.Equal(2, g.Nodes.Count);
            Assert.Empty(g.RootNode.Children);
        }
    }
}
