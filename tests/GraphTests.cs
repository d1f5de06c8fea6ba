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
            Node root = g.EnrollNode(new Node(1, "[概念]"));
            Node isa = g.EnrollNode(new Node(2, "是一种"));
            eat = g.EnrollNode(new Node(3, "吃"));
            animal = g.EnrollNode(new Node(4, "动物"));
            dog = g.EnrollNode(new Node(5, "狗"));
            meat = g.EnrollNode(new Node("肉"));
            g.ResolveSpecialNodes();
            g.EnrollEdge(Edge.ConnectNode(animal, isa, root));
            g.EnrollEdge(Edge.ConnectNode(dog, isa, animal));
            g.EnrollEdge(Edge.ConnectNode(dog, eat, meat));
            return g;
        }

        [Fact]
        public void EnrolledNodesAreFoundByIdAndWord()
        {
            Node dog, animal, meat, eat;
            Graph g = MakeOntology(out dog, out animal, out meat, out eat);
            Assert.Equal(-1, meat.Id);
            Assert.Same(dog, g.ResolveNode(5));
            Assert.Same(meat, g.ResolveNode("肉"));
            Assert.Same(g.ResolveNode("是一种"), g.IsKindOfNode);
            Assert.Same(g.ResolveNode("[概念]"), g.RootNode);
        }

        [Fact]
        public void EdgesAreFoundByRelationAndDirection()
        {
            Node dog, animal, meat, eat;
            Graph g = MakeOntology(out dog, out animal, out meat, out eat);
            List<Edge> eats = g.GetEdges(dog, eat, Edge.EdgeDirection.Outgoing);
            Assert.Single(eats);
            Assert.Same(meat, eats[0].Incoming);
            Assert.Same(eats[0], g.GetEdges(meat, eat, Edge.EdgeDirection.Incoming)[0]);
            Assert.Null(g.GetEdges(meat, eat, Edge.EdgeDirection.Outgoing));
            Assert.Same(eats[0], dog.GetEdge(eat, Edge.EdgeDirection.Outgoing, meat));
            Assert.Equal("吃", eats[0].Value);
            Assert.Single(g.FindEdges(dog, "吃", false, null, false));

            List<string> seen = new List<string>();
            IEnumerator<Edge> e = new GraphNodeEdgesEnumerator(g, dog);
            while (e.MoveNext())
                seen.Add(e.Current.ToString());
            Assert.Equal(new[] { "狗->是一种->动物", "狗->吃->肉" }, seen);
        }

        [Fact]
        public void DisconnectingAndRemovingAnEdgeTakesItOffBothEnds()
        {
            Node dog, animal, meat, eat;
            Graph g = MakeOntology(out dog, out animal, out meat, out eat);
            Edge edge = g.GetEdges(dog, eat, Edge.EdgeDirection.Outgoing)[0];
            Edge.DisconnectNode(dog, eat, meat);
            g.RemoveEdge(edge);
            Assert.Null(dog.GetEdges(eat, Edge.EdgeDirection.Outgoing, false));
            Assert.Empty(meat.InEdges);
            Assert.Null(g.GetEdges(dog, eat, Edge.EdgeDirection.Outgoing));
            Assert.Null(g.GetEdges(dog, eat, meat));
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
            Assert.Throws<DictionaryException>(() => dict.InsertWord("猫", "动物"));
            Assert.Throws<DictionaryException>(() => dict.InsertWord("鱼", "植物"));
        }

        [Fact]
        public void ClearEmptiesTheGraph()
        {
            Node dog, animal, meat, eat;
            Graph g = MakeOntology(out dog, out animal, out meat, out eat);
            g.Clear();
            Assert.Empty(g.Nodes);
            Assert.True(g.IsEmpty());
            Assert.Null(g.ResolveNode("狗"));
            Assert.Null(g.GetEdges(dog, eat, Edge.EdgeDirection.Outgoing));
        }
    }
}
