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
		Undefined,
		Puctuation,
		Interpunction_HalfAangle,
		Cezhi,
		概念节点,
		概念集节点,
		附加节点,
		属性节点,
		连接节点,
		Category,
		Chunk,
		LinkWord,
		NominalVerb,
		Chaos,
		VALUE,
		Numberical,
		EnumEnd,
		// Other names of values above: a character the dictionary is looked up with; the node a pattern makes;
		// the kinds of a character as the corpus learner names them (Chinese, punctuation, digit)
		Entries = Character,
		语义节点 = Phrase,
		// a Chinese character (Utility.GetCharType)
		Chinese = Character,
		CHINESE = Character,
		WYSIWYG = Interpunction,
		DIGIT = Digit
     }
}
