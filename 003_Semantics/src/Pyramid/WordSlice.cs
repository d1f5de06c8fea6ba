using System.Collections.Generic;

namespace Pyramid
{
	/// <summary>
	/// The nodes that one word names.
	/// </summary>
	public class WordSlice : List<Node>
	{
		public string Value;
	}
}
