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
            // Every node except 肉 gets an explicit id from 1 to 5.
            meat = g.EnrollNode(new Node("肉"));
            // RootNode, used by the tests, is read only after this call, and the call comes after
            // all nodes are enrolled.
            g.ResolveSpecialNodes();
            g.EnrollEdge(Edge.ConnectNode(animal, isa, root));
            g.EnrollEdge(Edge.ConnectNode(dog, isa, animal));
            // 吃 is not the hierarchy relation, so this edge makes nothing a kind of anything. 肉
            // stays outside 动物.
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
            // The distance from 狗 to its direct parent 动物 is 0.5.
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
            // A word already filed under the category throws, and so does a category the graph
            // does not hold (植物).
            Assert.Throws<DictionaryException>(() => dict.InsertWord("猫", "动物"));
            Assert.Throws<DictionaryException>(() => dict.InsertWord("鱼", "植物"));
        }
    }
}
