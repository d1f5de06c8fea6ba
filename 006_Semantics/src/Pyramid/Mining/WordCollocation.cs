/*
 * Holds a pair of adjacent words and how often they occur together.
 */
namespace Pyramid.Mining
{
	public class WordCollocation
	{
		public WordInfo ForeWord;
		public WordInfo BackWord;
		public int Count;
	}
}
