using System;
using System.Xml.Schema;
using Pyramid;
using Telvenex.Mind;

namespace Telvenex.Mind
{
	/// <summary>
	/// Kinds of text slice produced during segmentation; EnumEnd marks the end of the list.
	/// </summary>
	public enum SliceType
	{
		None,
		Symbol,
        Syllable,
		Character,
		Digit,
		Letter,
		Space,
		Interpunction,
		Words,
		EnglishWord,
		Number,
		ChineseNumber,
		DateTime,
		Range,
		Phrase,
        Japanese,
		Invalid,
		Default,
		Pattern,
		English,
		Numeral,
		SholllkLatin,
		NoneAlphabetNucleicAcidSymbols,
		EnumEnd
     }
}
