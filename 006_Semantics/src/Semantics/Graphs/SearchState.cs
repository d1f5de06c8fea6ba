/*
 * Records one point in a search tree: its parent and child states, the node and edge reached, its
 * step, and whether that step is the last.
 */
using System.Collections.Generic;
using KnowledgeBase.Reference;

namespace Semantics.Graphs
{
    internal class SearchState
    {
        public SearchState Parent;
        public List<SearchState> Children = new List<SearchState>();
        public Node Node;
        public Edge Edge;
        public SearchStep Step;
        public bool IsLastStep = false;

    }
}
