/*
 * A Conception that holds an ordered list of member conceptions; two sets are equal only with
 * equal counts and pairwise-equal members in the same order.
 */
using System.Collections.Generic ;
namespace Semantics.Base
{
	/// <summary> 概念集合
	/// </summary>
	public class ConceptionSet :Conception
	{
		public List<Conception> Members = new List<Conception>() ;	
		public ConceptionSet(string value) : base(value ){}

		
		public bool IsEqual(ConceptionSet target)
		{
			if(Members.Count!=target.Members.Count ) return false ;

			for(int i=0;i<Members.Count ;i++) 
			{
				if(!Members[i].IsEqual(target.Members[i])) return false ;
			}
			return true ;
		}
	}

}
