/*
 * Three NodeObject implementations return text about the current local time: the weekday name, the
 * long date string and the long time string, each read from DateTime.Now when GetText is called.
 */
using System;

namespace Pyramid.NodeObjects
{
    class WeekDay:NodeObject
    {
        string NodeObject.GetText()
        {
            int i = (int)DateTime.Now.DayOfWeek;
            string[] weekdaytext = { "星期天", "星期一", "星期二", "星期三", "星期四", "星期五", "星期六" };
            return weekdaytext[i];
        }
    }
    class CurrentDate:NodeObject
    {
        string NodeObject.GetText()
        {
            return DateTime.Now.ToLongDateString();
        }
    }

    class CurrentClock:NodeObject
    {
        string NodeObject.GetText()
        {
            return DateTime.Now.ToLongTimeString();
        }
    }
}
