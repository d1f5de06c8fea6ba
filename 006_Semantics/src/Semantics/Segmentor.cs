/*
 * Lists the ways to cut a run of consecutive elements into contiguous segments whose Begin and End
 * are both inclusive. SegmentElement asks for every segment count from 1 up to the smaller of four
 * and the element count minus one. SegmentElements builds each count recursively by fixing the
 * last segment and splitting what lies before it.
 */
using System;
using System.Collections;

namespace Semantics
{
	/// <summary>
	/// 切分区段
	/// </summary>
	internal struct Seg
	{
		public int Begin;
		public int End;

		public override string ToString()
		{
			return Begin+"~"+End;
		}
	}

	/// <summary>
	/// 累加法计算元素组合方式
	/// * 【将字符串分割成若干（1~dimension)个子串】的内部实现
	/// * 【Segment the string into several substrings】 
	/// </summary>
	internal class Segmentor
	{
		/// <summary>
		/// 分割一个字符串
		/// </summary>
		/// <param name="begin">从何处开始进行分割</param>
		/// <param name="end">分割尾边界</param>
		/// <returns>每个对查字符串得到的分组．</returns>
		public static ArrayList[] SegmentElement(int begin,int end,int maxelementnumber)
		{
			int elementsnumber=4;
			int dimension=end-begin+1;	//获取元素总数以便确定分割组数方案
			ArrayList results=new ArrayList();
			//取得maxelementnumber=4时的分割方案
			int segindex=1;//segNumberiter
			// Stopping at dimension-1 segments leaves out the all-singles cut; e.g. begin 0, end 2
			// gives [0~2], then [0~1,2~2] and [0~0,1~2].
			for(int segnumber=segindex;segnumber<=dimension-1 && segnumber<=elementsnumber;segnumber++)
			{
				//取得分割方案
				ArrayList[] patterns=SegmentElements(0,begin,dimension,elementsnumber,segnumber);
				results.AddRange(patterns);
			}
			return (ArrayList[])results.ToArray(typeof(ArrayList));
		}

		/// <summary>
		/// 取得所有可能的切分方案
		/// </summary>
		/// <param name="deepth"></param>
		/// <param name="begin"></param>
		/// <param name="elementnumber">元素个数</param>
		/// <param name="maxsegnumber">可能的最大段数</param>
		/// <param name="segnumber">当前段数</param>
		/// <returns></returns>
		public static ArrayList[] SegmentElements(int deepth,int begin,int elementnumber,int maxsegnumber,int segnumber)
		{
			// Depth above 20 throws as a recursion guard.
			if(deepth>20)
			{
				throw new Exception("iteration too deep");
			}
			ArrayList results=new ArrayList();
			Seg curseg;
			//如果只需一个切分则段落的终点处于元素区间终点
			if(segnumber==1) 
			{
				curseg.Begin=begin;
				curseg.End=begin+elementnumber-1;
				ArrayList accepted=new ArrayList();
				accepted.Add(curseg);
				results.Add(accepted);
				return (ArrayList[])results.ToArray(typeof(ArrayList));
			}

			// The last segment always ends at the range end; its start moves back from there to
			// the last point where each earlier segment can still get one element.
			for(int curdimension=begin+elementnumber-1;curdimension>=begin+segnumber-1;curdimension--)
			{
				Seg segconsideredsegment;
				segconsideredsegment.Begin=curdimension;
				segconsideredsegment.End=begin+elementnumber-1;
				int subdimension=curdimension-begin;
				// With more elements left than segments still needed, the rest is split
				// recursively into segnumber-1 parts and this segment is appended to each;
				// otherwise exactly one element per remaining part is left, so each becomes a
				// single segment.
				if(subdimension>segnumber-1)
				{
					//根据实际情况合理切分剩下的段
					ArrayList[] innersegnumbers=SegmentElements(deepth+1,begin,subdimension,maxsegnumber,segnumber-1);
					for(int i=0;i<innersegnumbers.Length;i++)
					{
						innersegnumbers[i].Add(segconsideredsegment);
						results.Add(innersegnumbers[i]);
					}
				}
				else //开始最后一轮，切分剩下的段
				{	
					ArrayList accepted=new ArrayList();
					//将剩下的切分成单个段
					for(int i=begin;i<curdimension;i++)
					{
						Seg seg;
						seg.Begin=i;
						seg.End=i;
						accepted.Add(seg);
					}
					//加上已经处理过的末尾段
					accepted.Add(segconsideredsegment);
					results.Add(accepted);
				}
			}
			return (ArrayList[])results.ToArray(typeof(ArrayList));
		}
	}
}
