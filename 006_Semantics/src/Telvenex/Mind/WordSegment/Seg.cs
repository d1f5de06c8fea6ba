/*
 * Marks a span from Begin to End with an ambiguity flag; ToString writes "Begin~End" followed by
 * the flag.
 */
using Telvenex.Mind;

namespace Telvenex.Mind.WordSegment
{
	public struct Seg
	{
		public bool IsAmbiguity;
		public int Begin;
		public int End;
		public Seg(int begin, int end, bool ambiguity)
		{
			Begin = begin;
			End = end;
			IsAmbiguity = ambiguity;
		}
		public override string ToString()
		{
			return Begin + "~" + End + IsAmbiguity.ToString();
		}
	}
}
