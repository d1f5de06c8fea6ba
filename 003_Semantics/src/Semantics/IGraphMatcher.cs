/*
 * Declares element-level node/edge matching and whole-graph matching of a pattern against a target
 * from a start node.
 */
using System.Collections.Generic;

namespace Semantics
{
	public interface IMatcher
	{
		bool Match(Node targetNode, Node patternNode);
		bool Match(Edge targetEdge, Edge patternEdge);
	}

    public interface IGraphMatcher
    {
        List<MatchedResult> MatchGraph(Graph targetsn, Graph patternsn, Node startNode, List<Node> matchedRootNodes);
    }
}
