/*
 * Declares matcher contracts: IMatcher tests one target node or edge against a pattern node or
 * edge, and IGraphMatcher returns the matches grown from a start node.
 */
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Semantics;

namespace Pyramid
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
