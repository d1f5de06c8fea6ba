/*
 * Splits a string into typed slices by cutting wherever the character kind changes, and tries
 * after each run of digits to extend it into a date slice. SplitWords walks the string once; when
 * a cut run is numeric it passes the rest of the string to ScanDateTime, which runs a small state
 * machine over TrasisionPattern edges and returns either null or one merged DateTime slice, past
 * which SplitWords then moves.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Telvenex.Mind;

namespace Pyramid.WordSegment
{
	/// <summary>
	/// Summary description for Obsolete.
	/// </summary>
	/// <remarks>这个类很容易忘，还是弄个名字以示区别</remarks>
	class Obsolete
	{
		/// <summary>
		/// Digits are Numeric, ASCII letters from A to X in either case are Character, characters
		/// Utility.IsInterpunction accepts are Interpunction, and everything else falls to Chinese.
		/// </summary>
		public SliceType GetCharType(char c)
		{
			if(c >= '0' && c <= '9')
				return SliceType.Numeric;
			else if(((c >= 'A' && c <= 'X') ||
				(c >= 'a' && c <= 'x')))
				return SliceType.Character;
			else if(Utility.IsInterpunction(c))
				return SliceType.Interpunction;
			else
				return SliceType.Chinese;
		}

		/// <summary>
		/// One state-machine edge: in state Type, seeing Character while the previous run has kind
		/// SliceType moves to NewType.
		/// </summary>
		struct TrasisionPattern
		{
			public DateTimeType Type;
			public SliceType SliceType;
			public char Character;
			public DateTimeType NewType;
			
			public TrasisionPattern(DateTimeType type, SliceType sliceType, char character, DateTimeType newType) 
			{
				Type = type;
				SliceType = sliceType;
				Character = character;
				NewType = newType;
			}
		}

		/// <summary>
		/// Returns previousSlice's digits joined with the date text starting at pos, or null when
		/// no edge fired; e.g. "2004" followed by "年5月ab" goes Clear to Year at 年, Year to Month at
		/// 月, stops at a, and returns "2004年5月".
		/// </summary>
		private Slice ScanDateTime(DateTimeType currentDateTimeType, Slice previousSlice, string words, int pos)
		{
			Debug.Assert(previousSlice.Type == SliceType.Numeric);

			TrasisionPattern[] patterns = new TrasisionPattern[2];
			patterns[0] = new TrasisionPattern(DateTimeType.Clear, SliceType.Numeric, '年', DateTimeType.Year);
			patterns[1] = new TrasisionPattern(DateTimeType.Year, SliceType.Numeric, '月', DateTimeType.Month);

			SliceType prevSliceType = previousSlice.Type;
			// The argument is overwritten here, so every scan starts from Clear.
			currentDateTimeType = DateTimeType.Clear;

			// 根据状态机匹配分词
			int current;
			for(current = pos; current < words.Length; current++)
			{
				char currentChar = words[current];
				int i = 0;

				// 判断当前字符是不是分词
				SliceType currentSliceType = GetCharType(currentChar);
				if(prevSliceType == currentSliceType)
				{// 如果和前一个字符是一类(比如都是数字)

				}
				else if(currentSliceType == SliceType.Numeric)
				{// 如果当前字符是数字，一定是时间表达的一部分
					prevSliceType = SliceType.Numeric;
				}
				else
				{// 前后字符不是一类, 检查是不是时间表达的分隔符                    
					bool delimit = false;
					// Delimiters without a matching pattern, such as '日', or a '年' that appears
					// twice, end the time expression below, just as a non-delimiter does.
					char[] delimitChar = new char[]{'年', '月', '日', '时', '点', '分', '秒'};
					for(int j = 0; j < delimitChar.Length; j++)
						if(currentChar == delimitChar[j])
							delimit = true;

					// 如果当前字符不是正常的时间表达分隔符，则时间表达式结束
					if(!delimit)
					{
						break;
					}

					// 检查当前正在匹配的时间类型并转换时间类型
					for(; i < patterns.Length; i++)
					{
						if(currentDateTimeType == patterns[i].Type &&
							currentChar == patterns[i].Character &&
							prevSliceType == patterns[i].SliceType)
						{
							currentDateTimeType = patterns[i].NewType;
							// Default means a digit must come next, because a second delimiter in
							// a row fails every edge and ends the scan.
							prevSliceType = SliceType.Default;
							break;
						}
					}
					if(i == patterns.Length)
					{
						break;
					}
				}
			}

			// 如果没有找到时间类型
			if(currentDateTimeType == DateTimeType.Clear)
			{
				return null;
			}

			// 返回分词
			string newValue = previousSlice.Value + words.Substring(pos, current - pos);
			Slice result = new Slice(newValue, SliceType.DateTime);
			
			return result;
		}

		public Slice[] SplitWords(string words)
		{
			ArrayList list = new ArrayList();
			int start = 0;

			DateTimeType tempDateTimeType = DateTimeType.Clear;
			// An empty string throws here, since words[0] does not exist.
			SliceType partOfSpeech = GetCharType(words[0]);
			
			for(int current = 1; current < words.Length; current++)
			{
				// 分析当前字符
				char currentChar = words[current];
				SliceType currentSliceType = GetCharType(currentChar);

				if(currentSliceType == partOfSpeech)
				{// 如果前后字符类型一样，则继续
					continue;
				}

				// 前后字符类型不一样，截取分词
				Slice tempSlice = new Slice(words.Substring(start, current - start), partOfSpeech);
				// 如果是数字，再尝试匹配后继分词是否为时间表达，如果是，创建分词追加到现有分词之后
				if(partOfSpeech == SliceType.Numeric)
				{						
					Slice tempDateTimeSlice = ScanDateTime(tempDateTimeType, tempSlice, words, current);
					
					// 如果找到时间表达
					if(tempDateTimeSlice != null)
					{	// 添加现在标记起的分词
						list.Add(tempDateTimeSlice);

						// 准备下一个分词
						partOfSpeech = tempDateTimeSlice.Type;
						// Both Value lengths include the numeric run, so their difference is the
						// date text after it and current lands on the first character past the
						// expression.
						current = current + tempDateTimeSlice.Value.Length - tempSlice.Value.Length;
						start = current;
						continue;
					}
				}

				list.Add(tempSlice);
				partOfSpeech = currentSliceType;
				start = current;
			}

			// 如果整个分词在上面的循环没有被分配到，这里补上
			if(start < words.Length)
			{
				Slice slice = new Slice(words.Substring(start), partOfSpeech);
				list.Add(slice);
			}

			return (Slice[])list.ToArray(typeof(Slice));
		}
	}
}
