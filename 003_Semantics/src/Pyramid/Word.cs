using System;

namespace Pyramid
{
	/// <summary>
	/// A word of the dictionary: its text, the conception it names, its type and the ontology node
	/// it stands for.
	/// </summary>
	[Serializable]
	public class Word
	{
		public string Text;
		public string Conception;
		public string Type;
		public Node Node;

		public Word()
		{
		}

		public Word(string text, string conception)
		{
			Text = text;
			Conception = conception;
		}

		public override string ToString()
		{
			return Text + "/" + Conception;
		}
	}

	/// <summary>
	/// A dictionary entry: a word with its frequency, priority, example and, for a phrase, the
	/// semantic node it stands for.
	/// </summary>
	[Serializable]
	public class WordEntry : Word
	{
		public int Frequency;
		public int Priority;
		public string Example;
		public Telvenex.Mind.SemanticNode PhraseNode;

		public WordEntry()
		{
		}

		public WordEntry(string text, string conception) : base(text, conception)
		{
		}
	}
}
