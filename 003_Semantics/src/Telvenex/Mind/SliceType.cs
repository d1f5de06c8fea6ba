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
		Hanzi,
		ContinuousWords,
		Digits,
		WellDefined,
		WithOutMean,
		NUMBER,
		ENGLISH,
		CHINESE_NUMBER,
		INTERPUNCTION,
		UNKOWN_SYMBOL,
		DATETIME,
		UNKNOWN_CONTINUOUS_WORDS,
		UNKOWN_WORD,
		SequenceToSearch,
		Char,
		EngWord,
		Word,
		ChineseDigit,
		Punctuation,
		FullAngle,
		EnumEnd
     }
}
