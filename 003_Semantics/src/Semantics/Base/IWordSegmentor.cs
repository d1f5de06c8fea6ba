using System;

namespace Semantics.Base
{
	public interface IWordSegmentor
	{
		/// <summary>
		/// The only interface of Segmentor module.
		/// </summary>
		/// <param name="sentence"></param>
		/// <returns></returns>
		Position[] Segment2(string sentence);
	}

	/// <summary>
	/// Comments give the format letters each part accepts.
	/// </summary>
	public enum DateTimeType
	{
		None = 0,

		Number, // digit
		Invalid, // invalid

		Year, // y/Y/yyyy/Yyyy/YYyy/YYYY
		Month, // m/M/mm/Mm/MM
		Day, // d/D/dd/Dd/DD

		YearMonth,
		MonthDay,

		Hour, // h/H/hh/Hh/HH
		Minute, // min/Min/mi/Mi/MI
		Second, // s/S/ss/Ss/SS

		HourMinute,
		MinuteSecond
	}

	/// <summary>
	/// The types of sentence slices. (extracted by matching regex from the sentence)
	/// Note that the order of enum item indecates the matching strategy's order, just like:
	///  "写《傲慢与偏见》"
	///  "写"及其之后的部分，被识别为verb的idiom(split)结构。
	///	 此时"《傲慢与偏见》"被识别为日文冒号引号结构(C001)，为避免出现structural ambiguity，
	///	 这个冒号引号结构是不能被识别出来的。
	/// </summary>
	public enum SliceType
	{
		// DO NOT modify the value of the existing elements
		//        and sequence of the existing elements can't be changed.
		None = 0,

		/// <summary>
		/// Numbers are fixed because persisted data may hold these values; inserting or reordering
		/// would change both stored meanings and match precedence.
		/// </summary>
		Symbol = 1,
		/// <summary>
		/// Kept so later values keep their numbers.
		/// </summary>
		Syllable = 2, //have been abolished!!
		Character = 3,
		Digit = 4, // 1234567890
		Letter = 5, // English, Japanese ,etc.
		Space = 6,
		Interpunction = 7,

		Words = 8, // General word
		EnglishWord = 9,
		Number = 10,
		ChineseNumber = 11,
		DateTime = 12,
		Range = 13,
		Phrase = 14,
        Japanese = 15,

		Invalid = 16, 

		/// <summary>
		/// Counts the values; new items go before it.
		/// </summary>
		EnumEnd // The end of enum SliceType, this must be the last value in the enum
	};
}
