/*
 * Three NodeObject implementations return text from the local clock: the weekday name, the long
 * date and the long time.
 */
using System;
using Semantics.Base;
using Semantics.Data;

namespace Semantics.NodeObjects
{
	class WeekDay:NodeObject
	{
		string NodeObject.GetText()
		{
			DateTime curdate=DateTime.Now;
			int curweek=(int)DateTime.Now.DayOfWeek;
			// Sunday comes first because DayOfWeek numbers Sunday as 0.
			string[] weeknames={"星期天","星期一","星期二","星期三","星期四","星期五","星期六"};
			return weeknames[curweek];
		}
	}
	class CurrentDate:NodeObject
	{
		#region NodeObject 成员

		string NodeObject.GetText()
		{
			return DateTime.Now.ToLongDateString();
		}
		#endregion
	}
	class CurrentClock:NodeObject
	{
		#region NodeObject 成员

		string NodeObject.GetText()
		{
			return DateTime.Now.ToLongTimeString();
		}

		#endregion
	}
}
