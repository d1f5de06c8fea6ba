/*
 * Seg records a span from Begin to End and whether that span is ambiguous.
 */
namespace Semantics.Base.WordSegment
{
	public struct Seg
	{
		public int Begin;
		public int End;
		public bool IsAmbiguity;

		public Seg(int begin, int end, bool ambiguity)
		{
			this.Begin = begin;
			this.End = end;
			this.IsAmbiguity = ambiguity;

		}

		public override string ToString()
		{
			// The flag is appended with no separator, so a span 3 to 5 that is not ambiguous
			// prints as "3~5False".
			return this.Begin + "~" + this.End+ this.IsAmbiguity.ToString();
		}

	}
}
