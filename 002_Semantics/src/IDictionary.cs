namespace Semantics
{
	/// <summary>
	/// A dictionary that words can be put into and taken out of under a word type (a category word).
	/// </summary>
	public interface IDictionary
	{
		void InsertWord(string word, string wordtype);
		void DeleteWord(string word, string wordtype);
	}
}
