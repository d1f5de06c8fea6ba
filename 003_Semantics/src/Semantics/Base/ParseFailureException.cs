/*
 * Exception that carries the candidate SemanticPosition values in a public list.
 */
using System;

namespace Semantics.Base
{
	public class ParseFailureException : System.Exception
	{
		public System.Collections.Generic.List<SemanticPosition> Candidates;
	}
}
