/*
 * A conception that holds a list of member conceptions and compares two such sets member by member
 * in list order.
 */
using System;
using System.Collections.Generic;

namespace Telvenex.Mind
{
	/// <summary>
	/// 概念集合，是指多于1个概念的集合。
	/// 目前一定，必须是相同的概念，eg: 2本书，3个人
	/// 与指代若干个事物的词汇完全等效，可以替代这些词汇。
	/// 比如“左邻右舍”是一个词汇，包含了两个概念：邻居和舍
	/// 如果说“我有很多左右舍”，那就真的等效了。那就没有必要设计词汇和概念的类了。
	/// 类描述“同类的或类似的概念”空间中的某个点的实体
	/// </summary>
	public class ConceptionSet:Conception
	{
		/// <summary>
		/// 集合中的成员
		/// </summary>
		public List<Conception> Members = new List<Conception>();
		public ConceptionSet(string value):base(value)
		{
		}
		
		
		/// <summary>
		/// Order matters, so [A,B] against [B,A] fails at i=0; a null target throws when its
		/// Members is read.
		/// </summary>
		public bool IsEqual(ConceptionSet target)
		{
			// 元素数量不相同
			if(this.Members.Count!=target.Members.Count)
				return false;
			for(int i=0;i<this.Members.Count;i++)
			{
				if(!this.Members[i].IsEqual(target.Members[i]))
					return false;
			}
			// 一切正常，则相等
			return true;
		}
	}
}
