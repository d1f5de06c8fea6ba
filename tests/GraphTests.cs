/*
 * Unit tests of Graph, Node, the edge enumerator and Matcher on the small ontology MakeOntology
 * builds. They cover hierarchy queries, inserting words through IDictionary, enumerating and
 * adding edges by relation name, and transitive matching over a cycle. The transitive test swaps
 * the static special nodes in Semantics.Context and restores them in finally, so later tests see
 * the old ones.
 */
using System.Collections.Generic;
using Xunit;

namespace Pyramid.Tests
{
    public class GraphTests
    {
        // [概念] <- 动物 <- 狗, with the hierarchy relation 是一种 and a relation 吃 between 狗 and 肉.
        static Graph MakeOntology(out Node dog, out Node animal, out Node meat, out Node eat)
        {
            Graph g = new Graph("Knowledge");
            // The first five nodes get fixed ids 1 to 5; 肉 is created without an id.
            Node root = g.EnrollNode(new Node(1, "[概念]"));
            Node isa = g.EnrollNode(new Node(2, "是一种"));
            eat = g.EnrollNode(new Node(3, "吃"));
            animal = g.EnrollNode(new Node(4, "动物"));
            dog = g.EnrollNode(new Node(5, "狗"));
            meat = g.EnrollNode(new Node("肉"));
            // Runs once all nodes are enrolled and before any edge is enrolled.
            g.ResolveSpecialNodes();
            g.EnrollEdge(Edge.ConnectNode(animal, isa, root));
            g.EnrollEdge(Edge.ConnectNode(dog, isa, animal));
            g.EnrollEdge(Edge.ConnectNode(dog, eat, meat));
            return g;
        }

        [Fact]
        public void IsKindOfFollowsTheHierarchy()
        {
            Node dog, animal, meat, eat;
            Graph g = MakeOntology(out dog, out animal, out meat, out eat);
            Assert.True(dog.Is(g.RootNode));
            Assert.True(dog.Is("动物"));
            Assert.False(animal.Is(dog));
            Assert.False(meat.Is(animal));
            Assert.Same(animal, g.FindCommonAncestor(dog, animal));
            Assert.Equal(0.5, g.SemanticDistance(dog, animal));
            // The "H" format prints the chain from the node up to the root, joined by '<'.
            Assert.Equal("狗<动物<[概念]", dog.ToString("H"));
            Assert.Single(g.ResolveNodeInCategory("狗", "动物"));
        }

        [Fact]
        public void InsertWordFilesTheWordUnderItsCategoryOnce()
        {
            Node dog, animal, meat, eat;
            Graph g = MakeOntology(out dog, out animal, out meat, out eat);
            Semantics.IDictionary dict = g;
            dict.InsertWord("猫", "动物");
            Assert.True(g.ResolveNode("猫").Is(animal));
            // Inserting the same word under the same category a second time throws, and so does a
            // category that is not in the graph (植物).
            Assert.Throws<DictionaryException>(() => dict.InsertWord("猫", "动物"));
            Assert.Throws<DictionaryException>(() => dict.InsertWord("鱼", "植物"));
        }

        /// <summary>
        /// Drains an edge enumerator into a list through MoveNext and Current.
        /// </summary>
        static List<Edge> Enumerate(IEnumerator<Edge> edges)
        {
            List<Edge> all = new List<Edge>();
            while (edges.MoveNext())
                all.Add(edges.Current);
            return all;
        }

        [Fact]
        public void ANodesEdgesAreEnumeratedAndAddedByTheirRelationsName()
        {
            Node dog, animal, meat, eat;
            Graph g = MakeOntology(out dog, out animal, out meat, out eat);
            // a node with no edges of a direction, and one whose first list is empty
            Assert.Empty(Enumerate(new GraphNodeEdgesEnumerator(g, meat, Edge.EdgeDirection.Ego_Incoming)));
            Assert.Empty(Enumerate(new GraphNodeEdgesEnumerator(g, dog, Edge.EdgeDirection.Outgoing_Ego)));
            // After this call, enumerating all of meat's edges gives just the 吃 edge from 狗.
            g.GetEdges(meat, eat, Edge.EdgeDirection.Outgoing, true);
            Assert.Equal(new[] { "吃" }, Enumerate(new GraphNodeEdgesEnumerator(g, meat)).ConvertAll(e => e.Value));

            // AddEdge resolves the relation by name, so the edge's ego is the existing 吃 node and
            // no new node is made.
            Edge edge = g.AddEdge(animal, "吃", meat);
            Assert.Same(eat, edge.Ego);
            Assert.Contains(edge, g.GetEdges(animal, eat, Edge.EdgeDirection.Outgoing));
        }

        [Fact]
        public void ATransitiveRelationMatchesAlongItsChainAndNotRoundACycleWithoutTheTarget()
        {
            Node dog, animal, meat, eat;
            Graph g = MakeOntology(out dog, out animal, out meat, out eat);
            // 部分 gets the attribute 传递性, and its edges form the cycle 甲→乙→丙→甲.
            Node attribute = g.EnrollNode(new Node("属性")), transitive = g.EnrollNode(new Node("传递性")), part = g.EnrollNode(new Node("部分"));
            Node a = g.EnrollNode(new Node("甲")), b = g.EnrollNode(new Node("乙")), c = g.EnrollNode(new Node("丙"));
            g.EnrollEdge(Edge.ConnectNode(part, attribute, transitive));
            g.EnrollEdge(Edge.ConnectNode(a, part, b));
            g.EnrollEdge(Edge.ConnectNode(b, part, c));
            g.EnrollEdge(Edge.ConnectNode(c, part, a));
            // The old special nodes are kept so that finally can restore them.
            Node oldAttribute = Semantics.Context.SpecialNodes.RelationNodeAttribute, oldTransitive = Semantics.Context.SpecialNodes.SpecialNodeTransitive;
            Semantics.Context.SpecialNodes.RelationNodeAttribute = attribute;
            Semantics.Context.SpecialNodes.SpecialNodeTransitive = transitive;
            try
            {
                Matcher matcher = new Matcher(g);
                // 甲 reaches 丙 only along the chain through 乙, and exactly one matched edge is
                // found.
                Assert.Single(matcher.FindMatchedEdges(a, part, Edge.EdgeDirection.Outgoing, c, false));
                // 肉 lies off the cycle, so the search ends empty instead of going round the cycle
                // again.
                Assert.Empty(matcher.FindMatchedEdges(a, part, Edge.EdgeDirection.Outgoing, meat, false));
            }
            finally
            {
                Semantics.Context.SpecialNodes.RelationNodeAttribute = oldAttribute;
                Semantics.Context.SpecialNodes.SpecialNodeTransitive = oldTransitive;
            }
        }
    }
}
