/*
 * Holds one question's answer data: candidate nodes (initially empty), answer text and matched
 * subgraphs (null until assigned).
 */
using Telvenex.Mind;
using System.Collections.Generic;

namespace Telvenex.Mind
{
	public class QueryResult
	{
		public Question Query;
		public List<Pyramid.Node> Candidates=new List<Pyramid.Node>();
		public string AnswerText;
		public List<Semantics.MatchedResult> MatchedSubgraphs;
		public QueryResult(Question query)
		{
			Query=query;
		}
	}

}
