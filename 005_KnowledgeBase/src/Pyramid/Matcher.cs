using System;
using System.Collections.Generic;
using System.Collections;

namespace Pyramid
{
    public class Matcher : IMatcher
    {
        private Graph Graph;

        public Matcher(Graph graph)
        {
            Graph = graph;
        }

        /// <summary>
        /// Compares through the target's Ego when it has one, so that an instance node matches by
        /// what it stands for.
        /// </summary>
        bool IMatcher.Match(Node targetNode, Node patternNode)
        {
            Node ego = null;
            if (targetNode.Ego == null)
                ego = targetNode;
            else
                ego = targetNode.Ego;

            return ego.Is(patternNode);
        }

        /// <summary>
        /// Follows same-type edges in the given direction from the candidate's far end until otherend is reached,
        /// giving up after 20 hops.
        /// </summary>
        public bool MatchTransitive(Edge candidateEdge, Node edgetype, Node otherend, Edge.EdgeDirection direction)
        {
            Hashtable visitedNodes = new Hashtable();
            return MatchTransitive(candidateEdge, edgetype, otherend, direction, visitedNodes, 0, 20);
        }

        /// <summary>
        /// The visited set holds only the current path; entries are removed when backtracking, so a
        /// node on two branches is not taken as a cycle. A revisit on the path is a cycle without
        /// the target, and that branch does not match.
        /// </summary>
        private bool MatchTransitive(Edge candidateEdge, Node edgetype, Node otherend, Edge.EdgeDirection direction, Hashtable visitedNodes, int distance, int MaxDistance)
        {
            Node farEnd = direction == Edge.EdgeDirection.Incoming ? candidateEdge.Outgoing : candidateEdge.Incoming;
            if (farEnd == otherend)
                return true;

            // The limit is checked after the target test, so reaching the target at exactly 20
            // hops still succeeds.
            if (distance >= MaxDistance)
                throw new Exception("Exceed maximum distance!");

            if (visitedNodes[farEnd.Id] != null)
                return false;
            visitedNodes.Add(farEnd.Id, farEnd);

            List<Edge> found = farEnd.GetEdges(edgetype, direction, false);
            if (found != null)
            {
                for (int i = 0; i < found.Count; i++)
                {
                    if (MatchTransitive(found[i], edgetype, otherend, direction, visitedNodes, distance + 1, MaxDistance))
                        return true;
                }
            }

            visitedNodes.Remove(farEnd.Id);
            return false;
        }

        /// <summary>
        /// Same walk as above, with the edge type taken from the pattern edge's Ego and the target
        /// taken from its Incoming end.
        /// </summary>
        public bool MatchTransitive(Edge candidateEdge, Edge patternEdge)
        {
            Hashtable visitedNodes = new Hashtable();
            return MatchTransitive(candidateEdge, patternEdge, visitedNodes, 0, 20);
        }

        private bool MatchTransitive(Edge candidateEdge, Edge patternEdge, Hashtable visitedNodes, int distance, int MaxDistance)
        {
            if (candidateEdge.Incoming == patternEdge.Incoming)
                return true;

            if (distance >= MaxDistance)
                throw new Exception("Exceed maximum distance!");

            if (visitedNodes[candidateEdge.Incoming.Id] != null)
                return false;
            visitedNodes.Add(candidateEdge.Incoming.Id, candidateEdge.Incoming);

            List<Edge> found = candidateEdge.Incoming.GetEdges(((Node)patternEdge).Ego, Edge.EdgeDirection.Outgoing, false);
            if (found != null)
            {
                for (int i = 0; i < found.Count; i++)
                {
                    if (MatchTransitive(found[i], patternEdge, visitedNodes, distance + 1, MaxDistance))
                        return true;
                }
            }

            visitedNodes.Remove(candidateEdge.Incoming.Id);
            return false;
        }

        #region IMatcher Members

        /// <summary>
        /// Edge-to-edge matching always reports no match.
        /// </summary>
        bool IMatcher.Match(Edge targetEdge, Edge patternEdge)
        {
            return false;
        }

        #endregion IMatcher Members

        /// <summary>
        /// given a node and template edge, find all candidates that match the template edge from the node
        /// </summary>
        public List<Edge> FindMatchedEdges(Node node, Node patternedgetype, Edge.EdgeDirection direction, Node peer, bool updown)
        {
            List<Edge> edges = new List<Edge>(); // the edges that match the template
            List<Edge> conns = Graph.GetEdges(node, patternedgetype, direction);
            if (conns == null)
                return edges;

            // For a transitive type a chain of edges counts as a match. The chain walk follows
            // edges in the queried direction. A null peer accepts every edge, as for other types.
            bool transitive = Graph.IsTransitive(patternedgetype);
            for (int i = 0; i < conns.Count; i++)
            {
                Edge conn = conns[i];
                if (transitive)
                {
                    if (peer == null || MatchTransitive(conn, patternedgetype, peer, direction))
                        edges.Add(conn);
                }
                else
                {
                    if (peer != null)
                    {
                        Node targetpeer = null;
                        // The peer is read from the far end relative to the direction the edges
                        // were fetched in.
                        if (direction == Edge.EdgeDirection.Incoming)
                            targetpeer = conn.Outgoing;
                        else
                            targetpeer = conn.Incoming;
                        if (((IMatcher)this).Match(targetpeer, peer))
                            edges.Add(conn);
                    }
                    else
                        edges.Add(conn);
                }
            }

            return edges;
        }
    }
}
