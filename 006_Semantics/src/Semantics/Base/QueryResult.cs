/*
 * Bundles a question with its answer text, matched subgraphs and a candidate node list that starts
 * empty.
 */
using System.Collections.Generic;

namespace Semantics.Base
{
	public class QueryResult
	{
		public Question Query;
		public string AnswerText;
		public List<Semantics.MatchedResult> MatchedSubgraphs;
		public List<Semantics.Node> Candidates=new List<Semantics.Node>();

		public QueryResult(Question query)
		{
			Query=query;
		}
	}
}
