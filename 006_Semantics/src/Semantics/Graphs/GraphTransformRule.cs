/*
 * Describes a graph rewrite: BaseGraph, also exposed as LeftGraph, is the pattern to match from
 * StartNode. Node and edge construction lists say which edges to build from matched or created
 * nodes. RemoveGraph holds the matched parts to delete. The static test factories build sample
 * rules whose edge classes come from the shared ontology.
 */
using System;
using System.Collections.Generic;

namespace Semantics.Graphs
{
    public class GraphTransformRule
    {


        /// <summary>
        /// An alias with no storage of its own; reading or writing it reads or writes BaseGraph.
        /// </summary>
        public Graph LeftGraph
        {
            get
            {
                return this.BaseGraph;
            }
            set
            {
                this.BaseGraph = value;
            }
        }
        public Graph BaseGraph;

        public Graph RightGraph;
        public Node StartNode;

        public Graph RemoveGraph;

        public List<NodeConstruction> NodeConstructionSet = new List<NodeConstruction>();
        public List<EdgeConstruction> EdgeConstructionSet = new List<EdgeConstruction>();


        /// <summary>
        /// Describes one node of the result: either a Created node carried in NewNode, or a Mapped
        /// one that stands for the matched counterpart of a base-graph node.
        /// </summary>
        public class NodeConstruction
        {

            public Node NewNode;

            public ConstructionType Type;

            public Node MappedFrom;

            public NodeConstruction(Node newNode, ConstructionType type, Node mappedFrom)
            {
                this.NewNode = newNode;
                this.Type = type;
                this.MappedFrom = mappedFrom;
            }

            /// <summary>
            /// Used for Mapped entries; NewNode is left null because the node comes from the match.
            /// </summary>
            public NodeConstruction(Node mappedFrom)
            {
                this.Type = ConstructionType.Mapped;
                this.MappedFrom = mappedFrom;
            }

            public enum ConstructionType
            {
                Created,
                Mapped,
            }

        }

        /// <summary>
        /// An edge to build as a triple; the relation is itself a node construction, so a matched
        /// node can become the class of the new edge.
        /// </summary>
        public class EdgeConstruction
        {
            public NodeConstruction Outgoing;
            public NodeConstruction Relation;
            public NodeConstruction Incoming;
            public EdgeConstruction(NodeConstruction outgoing, NodeConstruction relation, NodeConstruction incoming)
            {
                this.Outgoing = outgoing;
                this.Relation = relation;
                this.Incoming = incoming;
            }
        }

        /// <summary>
        /// Each row of edges is {outgoing text, ontology relation text, incoming text}, resolved by
        /// text within this graph; e.g. nodes {"A","B"} with edges {{"A","是","B"}} yields one edge
        /// of class 是 from A to B. Every node is created with id 0.
        /// </summary>
        private static Graph MakeGraph(string[] nodes, string[][] edges)
        {
            Graph graph = new Graph();
            for (int i = 0; i < nodes.Length; i++)
                graph.EnrollNode(new Node(0, nodes[i]));

            for (int i = 0; i < edges.Length; i++)
            {
                Edge edge = new Edge();
                edge.Outgoing = graph.ResolveNode(edges[i][0]);
                edge.Class = Semantics.KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode(edges[i][1]);
                edge.Incoming = graph.ResolveNode(edges[i][2]);
                graph.EnrollEdge(edge);
            }

            return graph;
        }

        /// <summary>
        /// Matches a 事物 node A, a 属性 node B and a 属性 node C, with B linked to A by 所有者 and to C by
        /// 是. It builds an edge from A to C whose relation is B, then removes B and both of its
        /// edges, so B becomes an edge label.
        /// </summary>
        public static GraphTransformRule TestCreateRule()
        {
            GraphTransformRule rule = new GraphTransformRule();
            rule.BaseGraph = new Graph();

            Node nodeA = rule.BaseGraph.EnrollNode(new Node(1, "事物"));
            Node nodeB = rule.BaseGraph.EnrollNode(new Node(2, "属性"));
            Node nodeC = rule.BaseGraph.EnrollNode(new Node(3, "属性"));
            rule.StartNode = nodeB;

            Edge edgeAB = new Edge(Semantics.KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode("所有者"), nodeB, nodeA);
            rule.BaseGraph.EnrollEdge(edgeAB);
            Edge edgeBC = new Edge(Semantics.KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode("是"), nodeB, nodeC);
            rule.BaseGraph.EnrollEdge(edgeBC);

            rule.EdgeConstructionSet.Add(new EdgeConstruction(new NodeConstruction(nodeA), new NodeConstruction(nodeB), new NodeConstruction(nodeC)));
            rule.RemoveGraph = new Graph();
            // Both edges go into RemoveGraph before node B.
            rule.RemoveGraph.EnrollEdge(edgeAB);
            rule.RemoveGraph.EnrollEdge(edgeBC);
            rule.RemoveGraph.EnrollNode(nodeB);
            return rule;
        }

        /// <summary>
        /// Matches A 是 B and B 所有者 C, all with id 0, and builds an edge from C to A with relation
        /// B. The Nodes indices assume the list keeps enrollment order (0 = A, 1 = B, 2 = C).
        /// </summary>
        public static GraphTransformRule TestCreateRule2()
        {
            GraphTransformRule rule = new GraphTransformRule();
            rule.BaseGraph = new Graph();

            Node nodeA = rule.BaseGraph.EnrollNode(new Node( 0, "事物"));
            Node nodeB = rule.BaseGraph.EnrollNode(new Node( 0, "属性"));
            Node nodeC = rule.BaseGraph.EnrollNode(new Node( 0, "事物"));
            rule.StartNode = nodeA;

            Edge edgeAB = new Edge(Semantics.KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode("是"), nodeA, nodeB);
            rule.BaseGraph.EnrollEdge(edgeAB);
            Edge edgeBC = new Edge(Semantics.KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode("所有者"), nodeB, nodeC);
            rule.BaseGraph.EnrollEdge(edgeBC);

            rule.EdgeConstructionSet.Add(new EdgeConstruction(new NodeConstruction(rule.BaseGraph.Nodes[2]), new NodeConstruction(rule.BaseGraph.Nodes[1]), new NodeConstruction(rule.BaseGraph.Nodes[0])));

            rule.StartNode = rule.BaseGraph.Nodes[0];

            rule.RemoveGraph = new Graph();
            // edgesHash is a non-generic dictionary, so each entry's Value is cast to Edge; every
            // base edge is copied into RemoveGraph before node B is added.
            foreach (System.Collections.DictionaryEntry de in rule.BaseGraph.edgesHash)
            {
                Edge edge = (Edge)de.Value;
                rule.RemoveGraph.HashEdge(edge);
            }
            rule.RemoveGraph.EnrollNode(rule.BaseGraph.Nodes[1]);
            return rule;
        }
    }
}
