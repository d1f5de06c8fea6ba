/*
 * Records, from a dash-separated pattern, which position holds the conception, relation and value.
 */
using System;

namespace Telvenex.Mind
{
	/// <summary>
	/// 关联映射,一般为[Conception-Relation-Value]
	/// 用于注册某些特殊关联的实现方式，如“量有大小”（size-degree-value)
	/// </summary>
	[Serializable]
	public sealed class RelationPattern
	{
		public int Conception;
		public int Relation;
		public int Value;

		/// <summary>
		/// Example: "Value-Attribute-Conception" sets Value 0, Relation 1, Conception 2; null input
		/// or a missing part leaves that field at 0.
		/// </summary>
		public RelationPattern(string relpattern)
		{
			if(relpattern ==null)return ;
			char [] split={'-'};
			string [] ary=relpattern.Split(split);
			for(int i=0;i<ary.Length;i++)
			{
				string s=ary[i];
				switch(s)
				{
					case "Conception":
						Conception =i;
						break;
					case "Attribute":
						Relation =i;
						break;
					case "Value":
						Value=i;
						break;
				}
			}
		}

	}
}
