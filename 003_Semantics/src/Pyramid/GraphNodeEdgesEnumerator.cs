using System;
using System.Collections;
using System.Collections.Generic;

namespace Pyramid
{
    /// <summary>
    /// Enumerates a node's edges list by list: the edges going out of it (Ego_Incoming) first, then
    /// those coming in (Outgoing_Ego), unless
    /// one direction is fixed by the constructor.
    /// </summary>
    public class GraphNodeEdgesEnumerator:IEnumerator<Edge>
    {
        private Graph Graph;
        private Node Node;
        private Edge.EdgeDirection Direction;
        private bool SingleDirection = false;
        /// <summary>
        /// Walks the edge lists for the current direction; null means enumeration has not started.
        /// </summary>
        private IEnumerator<KeyValuePair<int, System.Collections.Generic.List<Edge>>> ListsEnumerator=null;
        // the circuit direction will always check e->Incoming first
        private Edge.EdgeDirection CurrentDirection;
        private int CurrentIndex = -1;
        public GraphNodeEdgesEnumerator(Graph graph, Node node, Edge.EdgeDirection direction)
        {
            Graph = graph;
            Node = node;
            SingleDirection = true;
            Direction = direction;
            ((IEnumerator)this).Reset();
        }
        public GraphNodeEdgesEnumerator(Graph graph, Node node)
        {
            Graph = graph;
            Node = node;
        }
        #region IEnumerator Members

        /// <summary>
        /// Valid only after MoveNext has returned true.
        /// </summary>
        Edge IEnumerator<Edge>.Current
        {
            get { return ListsEnumerator.Current.Value[CurrentIndex]; }
        }
        bool IEnumerator.MoveNext()
        {
            if (ListsEnumerator == null)
                return MoveNextEdgeList();
            // Empty lists are skipped by moving to the next list.
            if (ListsEnumerator.Current.Value.Count == 0)
                return MoveNextEdgeList();
            if (CurrentIndex == ListsEnumerator.Current.Value.Count - 1)
            {
                return MoveNextEdgeList();
            }
            else
            {
                CurrentIndex++;
                return true;
            }
        }
        private bool MoveNextEdgeList()
        {
            if (ListsEnumerator == null)
            {
                // First call: starts with the Ego_Incoming lists when they are allowed; when the
                // graph has none, falls through to the Outgoing_Ego lists.
                if (!SingleDirection || Direction == Edge.EdgeDirection.Ego_Incoming)
                {
                    ListsEnumerator = Graph.GetEdgeListsEnumerator(Node, Edge.EdgeDirection.Ego_Incoming);
                    if (ListsEnumerator!=null)
                    {
                        // A first Ego_Incoming list is taken when it holds an edge; else the loop
                        // below goes on to the next list.
                        CurrentDirection = Edge.EdgeDirection.Ego_Incoming;
                        if (ListsEnumerator.MoveNext() && ListsEnumerator.Current.Value.Count > 0)
                        {
                            CurrentIndex = 0;
                            return true;
                        }
                    }
                    else if(!SingleDirection)
                    {
                        ListsEnumerator = Graph.GetEdgeListsEnumerator(Node, Edge.EdgeDirection.Outgoing_Ego);
                        if (ListsEnumerator != null)
                        {
                            CurrentDirection  = Edge.EdgeDirection.Outgoing_Ego;
                            if (ListsEnumerator.MoveNext() && ListsEnumerator.Current.Value.Count > 0)
                            {
                                CurrentDirection = Edge.EdgeDirection.Outgoing_Ego;
                                CurrentIndex = 0;
                                return true;
                            }
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                }
                else if (!SingleDirection || Direction == Edge.EdgeDirection.Outgoing_Ego)
                {
                    // GetEdgeListsEnumerator returns null for a node with no such edges.
                    ListsEnumerator = Graph.GetEdgeListsEnumerator(Node, Edge.EdgeDirection.Outgoing_Ego);
                    if (ListsEnumerator == null)
                        return false;
                    CurrentDirection = Edge.EdgeDirection.Outgoing_Ego;
                }
                else
                    return false;
            }
            while (ListsEnumerator.MoveNext())
            {
                if (ListsEnumerator.Current.Value.Count > 0)
                {
                    CurrentIndex = 0;
                    return true;
                }
            }
            // Once the Ego_Incoming lists run out, switches to the Outgoing_Ego lists if both directions
            // are allowed.
            if (CurrentDirection == Edge.EdgeDirection.Ego_Incoming && (!SingleDirection || Direction == Edge.EdgeDirection.Outgoing_Ego))
            {
                ListsEnumerator = Graph.GetEdgeListsEnumerator(Node, Edge.EdgeDirection.Outgoing_Ego);
                if(ListsEnumerator==null)
                    return false;
                while (ListsEnumerator.MoveNext())
                {
                    if (ListsEnumerator.Current.Value.Count > 0)
                    {
                        CurrentIndex = 0;
                        CurrentDirection = Edge.EdgeDirection.Outgoing_Ego;
                        return true;
                    }
                }
            }
            return false;
        }

        void IEnumerator.Reset()
        {
            ListsEnumerator = null;
            CurrentIndex = -1;
        }

        object IEnumerator.Current
        {
            // Only the generic Current is supported.
            get { throw new Exception("overriden!"); }
        }

        #endregion

        #region IDisposable Members

        void IDisposable.Dispose()
        {
        }

        #endregion
    }
}
