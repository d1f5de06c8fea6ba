/*
 * Keeps an ordered log of node and edge additions and removals made to a Graph, so the changes can
 * be saved and later replayed onto another graph. Attach first replays any stored changes into the
 * given graph, then subscribes to the graph's node and edge events so each later change is
 * appended to the log. Save and Load write the whole object to a file with BinaryFormatter and
 * read it back. A loaded log records nothing until it is attached.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters.Soap;
using System.IO;
using Pyramid;

namespace Semantics.Base
{
    /// <summary>
    /// 记录Graph中节点与边的变化
    /// </summary>
    [Serializable]
    public class GraphDifference
    {
        [NonSerialized]
        private Graph Ontology;

        /// <summary>
        /// Each entry has exactly one of NodeDiffence or EdgeDiffence set by the handlers. Apply
        /// treats any entry whose NodeDiffence is null as an edge change.
        /// </summary>
        List<NodeEdgeDifference> NodeEdgeDifferences = new List<NodeEdgeDifference>();

        [Serializable]
        class NodeEdgeDifference
        {
            public NodeDiffence NodeDiffence;
            public EdgeDiffence EdgeDiffence;

            public override string ToString()
            {
                return NodeDiffence + "/" + EdgeDiffence;
            }
        }

        [Serializable]
        class NodeDiffence
        {
            public Graph.GraphNodeEventType Type;
            /// <summary>
            /// The node object itself is stored and serialized with the log, and replaying an Add
            /// enrolls that same object, keeping its Id.
            /// </summary>
            public Node Node;

            public override string ToString()
            {
                return "NodeDiff:" + Node;
            }
        }

        [Serializable]
        class EdgeDiffence
        {
            public Graph.GraphEdgeEventType Type;
            public int OutgoingNodeId;
            public string OutgoingNodeValue;
            public int IncomingNodeId;
            public string IncomingNodeValue;
            public int EdgeTypeNodeId;
            public string EdgeTypeNodeValue;

            public override string ToString()
            {
                return "EdgeDiff" + Type + ":" + OutgoingNodeId + OutgoingNodeValue + "->"
                    + EdgeTypeNodeId + EdgeTypeNodeValue + "->" + IncomingNodeId + IncomingNodeValue;
            }
        }

        public GraphDifference()
        { }

        /// <summary>
        /// 挂载一个Graph，并给定一批Difference
        /// </summary>
        /// <param name="graph"></param>
        public void Attach(Graph graph)
        {
            // Replaying before subscribing means any events the graph raises during the replay
            // never reach this object's handlers, so the replayed changes are not logged a second
            // time.
            Apply(graph);

            graph.NodeEvent += new Graph.NodeEventHandler(graph_NodeEvent);
            graph.EdgeEvent += new Graph.EdgeEventHandler(graph_EdgeEvent);
        }

        private void Apply(Graph graph)
        {
            // Entries are applied in the order they were recorded. An edge change can only resolve
            // its nodes if the node additions before it in the log have already been applied.
            for (int i = 0; i < NodeEdgeDifferences.Count; i++)
            {
                NodeEdgeDifference ned = NodeEdgeDifferences[i];
                if (ned.NodeDiffence != null)
                {
                    ApplyNodeDifference(graph, ned.NodeDiffence);
                }
                else
                    ApplyEdgeDifference(graph, ned.EdgeDiffence);
            }
        }

        private void ApplyNodeDifference(Graph graph, NodeDiffence dif)
        {
            switch (dif.Type)
            {
                case Graph.GraphNodeEventType.Add:
                    //前提是Graph里面不可以有此Id，但必须是同一个Graph的Id，还有Id的同步问题。。
                    Node tn = graph.ResolveNode(dif.Node.Id);
                    // The id must not already exist in the target graph, so replaying the same log
                    // twice into one graph throws at the first added node.
                    if (tn != null)
                        throw new Exception("Conflict Node Id!");
                    else
                        graph.EnrollNode(dif.Node);
                    break;
                case Graph.GraphNodeEventType.Remove:
                    // The node is looked up by id in the target graph, and that graph's own
                    // instance is removed rather than the stored copy.
                    Node node = graph.ResolveNode(dif.Node.Id);
                    graph.RemoveNode(node);
                    break;
            }
        }

        private void ApplyEdgeDifference(Graph graph, EdgeDiffence dif)
        {
            Node outgoingnode = graph.ResolveNode(dif.OutgoingNodeId);
            Node incomingnode = graph.ResolveNode(dif.IncomingNodeId);
            Node edgetypenode = graph.ResolveNode(dif.EdgeTypeNodeId);

            // All three nodes must already be in the graph, including the node that gives the edge
            // its type.
            if (outgoingnode == null || incomingnode == null || edgetypenode == null)
                throw new Exception("Invalid EdgeDifference, no correspondent node resolved in graph!");

            switch (dif.Type)
            {
                case Graph.GraphEdgeEventType.Add:
                    graph.ConnectNode(outgoingnode, edgetypenode, incomingnode);
                    break;
                case Graph.GraphEdgeEventType.Remove:
                    // The edge to remove is found from the outgoing node by type node, direction
                    // and incoming node. It is taken out of the graph and then disconnected from
                    // its ends.
                    Edge edge = outgoingnode.GetEdge(edgetypenode, Edge.EdgeDirection.OutToIn, incomingnode);
                    if (edge == null)
                        throw new Exception("Invalid EdgeDifference, node such edge'" + outgoingnode + "'->'" + edgetypenode + "'->'" + incomingnode + "'");
                    graph.RemoveEdge(edge);
                    edge.Disconnect();
                    break;
            }
        }

        void graph_NodeEvent(Graph sender, Graph.GraphNodeEventType eventtype, Node node)
        {
            NodeDiffence dif = new NodeDiffence();
            dif.Type = eventtype;
            dif.Node = node;

            NodeEdgeDifference diff = new NodeEdgeDifference();
            diff.NodeDiffence = dif;

            NodeEdgeDifferences.Add(diff);
        }

        void graph_EdgeEvent(Graph sender, Graph.GraphEdgeEventType eventtype, Edge edge)
        {
            EdgeDiffence dif = new EdgeDiffence();
            dif.Type = eventtype;
            dif.OutgoingNodeId = edge.Outgoing.Id;
            dif.IncomingNodeId = edge.Incoming.Id;
            // The edge's Class node supplies the type id. For example, an edge A -(is)-> B is
            // stored as the ids of A, "is" and B.
            dif.EdgeTypeNodeId = edge.Class.Id;

            NodeEdgeDifference diff = new NodeEdgeDifference();
            diff.EdgeDiffence = dif;

            NodeEdgeDifferences.Add(diff);
        }

        public void Save(string filename)
        {
            BinaryFormatter bf = new BinaryFormatter();
            // FileMode.Create overwrites an existing file. The stream is closed in finally whether
            // or not serialization succeeds.
            FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
            try
            {
                bf.Serialize(fs, this);
            }
            catch (Exception e)
            { throw e; }
            finally
            { fs.Close(); }
        }

        public static GraphDifference Load(string filename)
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream fs = new FileStream(filename, FileMode.Open);
            try
            {
                object obj = (object)bf.Deserialize(fs);
                // The cast throws InvalidCastException if the file holds an object of some other
                // type.
                GraphDifference diff = (GraphDifference)obj;

                return diff;
            }
            catch (Exception e)
            { throw e; }
            finally
            { fs.Close(); }
        }
    }
}
