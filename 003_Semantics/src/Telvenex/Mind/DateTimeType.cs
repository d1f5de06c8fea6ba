/*
 * Lists the kinds a date or time fragment can be classified as, including combined ones such as
 * YearMonth.
 */
using System.Windows.Forms;
using System.Drawing.Text;
using Pyramid;

namespace Telvenex.Mind
{
	public enum DateTimeType{
		None,
		Number,
		Invalid,
		Year,
		Month,
		Day,
		YearMonth,
		MonthDay,
		Hour,
		Minute,
		Second,
		HourMinute,
		MinuteSecond
	}
}
