using Telvenex.Mind;
using Semantics.Base.WordSegment;

namespace Semantics.Base
{
	/// <summary>
	/// A run of a sentence that segmentation handles as one piece: its text and kind, and what the
	/// segmentor made of it (the word matrix and tree of a run of words, or a ready semantic node).
	/// </summary>
	internal class Slice
	{
		public string Value;
		public SliceType Type;
		public TELRARATree Tree;
		public DynamicMatrix Matrix;
		public Telvenex.Mind.SemanticNode Node;

		public Slice(string value, SliceType type)
		{
			Value = value;
			Type = type;
		}

		public override string ToString()
		{
			return Value + "/" + Type;
		}
	}
}
