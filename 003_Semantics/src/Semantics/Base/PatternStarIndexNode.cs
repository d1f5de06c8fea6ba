/*
 * A node in a tree indexed by an edge, with parent links, children sorted by a long key, and an
 * attached list of SemanticPattern values.
 */
using System.Collections.Generic;
using System.Collections;

namespace Semantics.Base
{
    public class PatternStarIndexNode
    {
        public PatternStarIndexNode Parent;
        public Edge Edge;

        public SortedList<long, PatternStarIndexNode> Children = new SortedList<long, PatternStarIndexNode>();

        public List<SemanticPattern> Patterns;
    }
}
