namespace Pyramid.Mining
{
	/// <summary>
	/// A word of a collocation (WordCollocation).
	/// </summary>
	public class WordInfo
	{
	}
}
