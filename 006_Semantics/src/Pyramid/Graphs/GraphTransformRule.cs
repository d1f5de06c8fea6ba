/*
 * Describes a graph rewrite rule: a pattern graph (BaseGraph, also reachable as LeftGraph), a
 * result graph, a start node, a graph of parts to remove, and recipe lists for the nodes and edges
 * to build. Each edge recipe has three NodeConstruction slots, and each slot either maps a pattern
 * node or stands for a created one. The two static test builders take their relation nodes from
 * the shared ontology at KnowledgeBase.Reference.KnowledgeSet, so that set must be loaded before
 * they run.
 */
using System;
using System.Collections;
 using System.Collections.Generic;
using Pyramid.Brain;
namespace Pyramid.Graphs
{
    public class GraphTransformRule
    {
        /// <summary>
        /// This is the pattern graph to match. The LeftGraph property reads and writes this same
        /// field, so setting either one replaces the other.
        /// </summary>
        public Graph BaseGraph;
        //变成 基础图结构
        public Graph RightGraph;
        //新的图
        public Node StartNode;
        //制定一个开始节点作为搜索递归的起始
        public Graph RemoveGraph;
        //最后搜索结果处理去掉的图（搜索的结果并不是去除掉的图，而是再包括起始节点周围 因果范围内的 const)
        

        public Graph LeftGraph
        {
            get { return BaseGraph; }
            set { BaseGraph = value;}
        }

        /// <summary>
        /// These are the recipes for the result. The test rules shown here add only to
        /// EdgeConstructionSet.
        /// </summary>
        public List<NodeConstruction> NodeConstructionSet = new List<NodeConstruction>();

        public List<EdgeConstruction> EdgeConstructionSet = new List<EdgeConstruction>();

        public GraphTransformRule()
        {
            
        }

        /// <summary>
        /// Each node gets id 0. Each edges[i] is read as [outgoing name, relation name, incoming
        /// name], so every inner array needs at least three entries. The end names are resolved in
        /// the new graph and the relation name in the ontology.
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
                edge.Ego = KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode(edges[i][1]);
                edge.Incoming = graph.ResolveNode(edges[i][2]);
                graph.EnrollEdge(edge);
            }

            return graph;
        }


        /// <summary>
        /// This sample pattern has one thing node (ant) and two attribute nodes, joined by a 所有者
        /// edge and a 是 edge, and matching starts at attA. The single edge recipe uses ant as
        /// outgoing, attA as relation and attB as incoming. RemoveGraph takes both pattern edges
        /// and attA, which leaves ant and attB out of removal.
        /// </summary>
        public static GraphTransformRule TestCreateRule()
        {
            GraphTransformRule rule = new GraphTransformRule();


            rule.BaseGraph = new Graph();
            Node ant = rule.BaseGraph.EnrollNode(new Node(1, "事物"));
            Node attA = rule.BaseGraph.EnrollNode(new Node(2, "属性"));
            Node attB = rule.BaseGraph.EnrollNode(new Node(3, "属性"));
            rule.StartNode = attA;

            Edge edgeA = new Edge(KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode("所有者"), attA, ant);
            rule.BaseGraph.EnrollEdge(edgeA);
            Edge edgeB = new Edge(KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode("是"), attA, attB);
            rule.BaseGraph.EnrollEdge(edgeB);

            rule.EdgeConstructionSet.Add(new EdgeConstruction(
                new NodeConstruction(ant),
                new NodeConstruction(attA),
                new NodeConstruction(attB)));



            rule.RemoveGraph = new Graph();
            rule.RemoveGraph.EnrollEdge(edgeA);
            rule.RemoveGraph.EnrollEdge(edgeB);
            rule.RemoveGraph.EnrollNode(attA);


            return rule;
        }


        /// <summary>
        /// This second sample chains thing, 是, attribute, 所有者, thing, and every node has id 0. The
        /// edge recipe and the final StartNode are taken by position in BaseGraph.Nodes rather than
        /// from the local variables, so they follow whatever order EnrollNode gives Nodes.
        /// </summary>
        public static GraphTransformRule TestCreateRule2()
        {
            GraphTransformRule rule = new GraphTransformRule();

            rule.BaseGraph = new Graph();

            Node attA = rule.BaseGraph.EnrollNode(new Node(0, "事物"));
            Node attB = rule.BaseGraph.EnrollNode(new Node(0, "属性"));
            Node ant = rule.BaseGraph.EnrollNode(new Node(0, "事物"));

            rule.StartNode = attA;

            Edge edgeA = new Edge(KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode("是"), attA, attB);
            rule.BaseGraph.EnrollEdge(edgeA);


            Edge edgeB = new Edge(KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode("所有者"), attB, ant);
            rule.BaseGraph.EnrollEdge(edgeB);


            rule.EdgeConstructionSet.Add(new EdgeConstruction(
                new NodeConstruction(rule.BaseGraph.Nodes[2]),
                    new NodeConstruction(rule.BaseGraph.Nodes[1]),
                        new NodeConstruction( rule.BaseGraph.Nodes[0])));


            // This overwrites the StartNode assigned above; the Nodes[0] value is the one kept.
            rule.StartNode = rule.BaseGraph.Nodes[0];
            rule.RemoveGraph = new Graph();

            // Enumerating edgesHash yields DictionaryEntry pairs, so each Value is cast to Edge.
            // Every pattern edge is added to RemoveGraph through HashEdge, and afterwards only
            // Nodes[1] is enrolled as a node.
            System.Collections.IEnumerator under_enumerator;
            under_enumerator = rule.BaseGraph.edgesHash.GetEnumerator();

            while (under_enumerator.MoveNext())
            {
                object o = under_enumerator.Current;
                Edge e = (Edge)((System.Collections.DictionaryEntry)o).Value;
                rule.RemoveGraph.HashEdge(e);
            }
            
            rule.RemoveGraph.EnrollNode(rule.BaseGraph.Nodes[1]);

            return rule;
        }

        /// <summary>
        /// A recipe for one result node. Created means a new node supplied in NewNode; Mapped means
        /// the pattern node in MappedFrom is reused.
        /// </summary>
        public class NodeConstruction
        {
            public Node NewNode;
            public ConstructionType Type;
            public Node MappedFrom;

            public NodeConstruction(Node newNode, ConstructionType type, Node mappedFrom)
            {
                NewNode = newNode;
                Type = type;
                MappedFrom = mappedFrom;
            }

            /// <summary>
            /// A shortcut for a mapped node that leaves NewNode null, so MappedFrom is the only
            /// node this kind carries.
            /// </summary>
            public NodeConstruction(Node mappedFrom)
            {
                Type = ConstructionType.Mapped;
                MappedFrom = mappedFrom;
            }

            public enum ConstructionType
            {
                Created = 0,
                Mapped = 1,
            }
        }

        /// <summary>
        /// A recipe for one result edge. Relation is also a NodeConstruction, so a pattern node can
        /// fill the relation slot, as attA does in TestCreateRule.
        /// </summary>
        public class EdgeConstruction
        {
            public NodeConstruction Outgoing;
            public NodeConstruction Relation;
            public NodeConstruction Incoming;

            public EdgeConstruction(NodeConstruction outgoing, NodeConstruction relation, NodeConstruction incoming)
            {
                Outgoing = outgoing;
                Relation = relation;
                Incoming = incoming;
            }
        }
    }
}
