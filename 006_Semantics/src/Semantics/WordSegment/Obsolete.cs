/*
 * Splits a string into runs of digits, Latin letters, punctuation and other characters, and merges
 * a digit run with the date characters after it into one date slice. SplitWords walks the string
 * and cuts a slice whenever the character class changes. At the end of a digit run it calls
 * ScanDateTime, which steps through a small state table and reports how far the date text reaches.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Semantics.Base;
using Telvenex.Mind;

namespace Semantics.WordSegment
{
	/// <summary>
	/// 已过时的方法
	/// </summary>
	internal class Obsolete
	{
		private struct TrasisionPattern
		{
			public DateTimeType Type;
			public SliceType SliceType;
			public char Character;
			public DateTimeType NewType;
			public TrasisionPattern(DateTimeType type,SliceType sliceType,char character,DateTimeType newType)
			{
				Type=type;
				SliceType=sliceType;
				Character=character;
				NewType=newType;
			}
		}

		public SliceType GetCharType(char c)
		{
			// Uppercase Y and Z, like lowercase y and z, fall through to Hanzi along with every
			// other character that is not punctuation.
			if(c>='0' && c<='9')
				return SliceType.Number;
			else if(c>='A' && c<='X' || c>='a' && c<='x')
				//为避免'某yy'和'扩展y'歧议，我们这里把y排除
				return SliceType.Letter;
			else if(Semantics.Base.Utility.IsInterpunction(c))
				return SliceType.Interpunction;
			else
				return SliceType.Hanzi;
		}

		/// <summary>
		/// Extends a number slice across further digits and date characters. Only 年 after a number
		/// and then 月 after a number lead anywhere; any other date character ends the date. Returns null
		/// when no 年 was reached.
		/// </summary>
		private Slice ScanDateTime(DateTimeType currentDateTimeType,Slice previousSlice,string words,int pos)
		{
			Debug.Assert(previousSlice.Type==SliceType.Number);
			TrasisionPattern[] trasitions=new TrasisionPattern[]{
				new TrasisionPattern(DateTimeType.None,SliceType.Number,'年',DateTimeType.Year),
				new TrasisionPattern(DateTimeType.Year,SliceType.Number,'月',DateTimeType.Month)
			};

			SliceType previousType=previousSlice.Type;
			currentDateTimeType=DateTimeType.None;
			int i=pos;
			for(;i<words.Length;i++)
			{
				#region 确定有效范围
				char c=words[i];
				int trasitionPos=0;
				SliceType currentType=GetCharType(c);
				// Characters of the same class as the previous one are absorbed without checks.
				if(previousType==currentType)
				{
					continue;
				}

				if(currentType==SliceType.Number)
				{
					previousType=SliceType.Number;
					continue;
				}
				else
				{
					bool include=false;
					char[] datetimes=new char[]{'年','月','日','时','点','分','秒'};
					for(int j=0;j<datetimes.Length;j++) 
						if(c==datetimes[j]) include=true;
					if(!include)
					{
						break;
					}
					#endregion

					for(;trasitionPos<trasitions.Length;trasitionPos++)
					{
						if(currentDateTimeType==trasitions[trasitionPos].Type
							&& c==trasitions[trasitionPos].Character
							&& previousType==trasitions[trasitionPos].SliceType)
						{
							currentDateTimeType=trasitions[trasitionPos].NewType;
							// Resetting the previous class means a second date character straight
							// after this one cannot match, since each transition needs a digit
							// before it.
							previousType=SliceType.None;
							break;
						}
					}
					if(trasitionPos==trasitions.Length)
					{
						break;
					}
				}
			}
			if(currentDateTimeType==DateTimeType.None)
			{
				return null;
			}
			// e.g. for "5年3天", at 年 the scan reaches Year, takes the digit 3 and stops at 天,
			// giving "5年3".
			string value=previousSlice.Value+words.Substring(pos,i-pos);
			Slice currentSlice=new Slice(value,SliceType.DateTime);
			return currentSlice;
		}

		public Slice[] SplitWords(string words)
		{
			ArrayList slices=new ArrayList();
			int index=0;
			//设置年月日的分析状态
			DateTimeType dateTimeType=DateTimeType.None;
			//设置指针的类型,更改为第一个字符的类型
			SliceType pointerslicetype=GetCharType(words[0]);
			//从第二个字符开始分析
			for(int i=1;i<words.Length;i++)
			{
				//若前后字符类型发生了变化
				SliceType s=GetCharType(words[i]);
                if(s!=pointerslicetype)
				{
					Slice newslice=new Slice(words.Substring(index,i-index),pointerslicetype);
					if(pointerslicetype==SliceType.Number)
					{
						Slice datetimeslice=ScanDateTime(dateTimeType,newslice,words,i);
						if(datetimeslice!=null)
						{
							slices.Add(datetimeslice);
							pointerslicetype=datetimeslice.Type;
							//调整指针位置
							i=i+datetimeslice.Value.Length-newslice.Value.Length;
							index=i;//下一个slice由这个index 指定
							continue;
						}
					}
					//添加新的slice
					slices.Add(newslice);
					//重置指针
					pointerslicetype=s;
					index=i;
				}
			}
			//添加最后一个Slice
			if(index<words.Length)
			{
				Slice newslice=new Slice(words.Substring(index),pointerslicetype);
				slices.Add(newslice);
			}

			return (Slice[])slices.ToArray(typeof(Slice));
		}
	}
}
