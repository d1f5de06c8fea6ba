/*
 * Holds an ordered list of children; Copy returns a new path holding the same entries.
 */
using System.Collections.Generic;
using Telvenex.Mind;

namespace Telvenex.Mind.WordSegment
{
	public class Path
	{
		public System.Collections.ArrayList Children = new System.Collections.ArrayList();
		public Path Copy()
		{
			Path path = new Path();
			path.Children.AddRange(Children);
			return path;
		}
	}
}
