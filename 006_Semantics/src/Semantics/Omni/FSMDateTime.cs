using System;
using System.Collections.Generic;
using Telvenex.Mind;
using Semantics.Base;

namespace Semantics.Omni
{
	/// <summary>
	/// 日期时间识别器: a finite-state machine over the pieces of a sentence. A number followed by a
	/// date or time unit (年, 月, 日/号, 时/点, 分, 秒) moves it to that unit's state; each further
	/// number and unit must name a finer unit than the one before. A run that reached at least one
	/// unit is one date-time word, e.g. "2008年3月5日" or "三点二十分".
	/// </summary>
	internal class FSMDateTime
	{
		public class DateTimeFoundEventArgs : EventArgs
		{
			public int Row;
			public int Column;
			public string Value;

			public DateTimeFoundEventArgs(int row, int column, string value)
			{
				Row = row;
				Column = column;
				Value = value;
			}
		}

		public delegate void DateTimeFoundEventHandler(FSMDateTime sender, DateTimeFoundEventArgs e);

		/// <summary>
		/// Raised for every date-time found in a TELRARATree, with the span it covers.
		/// </summary>
		public event DateTimeFoundEventHandler DateTimeFoundEvent;

		private const string Numerals = "零○〇一二两三四五六七八九十廿百千万亿0123456789０１２３４５６７８９";

		private static DateTimeType GetUnitState(char c)
		{
			switch (c)
			{
				case '年': return DateTimeType.Year;
				case '月': return DateTimeType.Month;
				case '日':
				case '号': return DateTimeType.Day;
				case '时':
				case '点': return DateTimeType.Hour;
				case '分': return DateTimeType.Minute;
				case '秒': return DateTimeType.Second;
				default: return DateTimeType.None;
			}
		}

		private static bool IsNumber(string text)
		{
			if (string.IsNullOrEmpty(text))
				return false;
			foreach (char c in text)
				if (Numerals.IndexOf(c) == -1)
					return false;
			return true;
		}

		/// <summary>
		/// The date-times among the pieces, each as the indexes of its first and last piece.
		/// </summary>
		private List<int[]> Scan(List<string> pieces)
		{
			List<int[]> found = new List<int[]>();
			int begin = 0;
			while (begin < pieces.Count)
			{
				DateTimeType state = DateTimeType.None;
				int end = -1;
				int next = begin;
				while (true)
				{
					int unit = next;
					while (unit < pieces.Count && IsNumber(pieces[unit]))
						unit++;
					if (unit == next || unit >= pieces.Count || pieces[unit].Length != 1)
						break;
					DateTimeType newstate = GetUnitState(pieces[unit][0]);
					if (newstate == DateTimeType.None || newstate <= state)
						break;
					state = newstate;
					end = unit;
					next = unit + 1;
				}
				if (end == -1)
					begin++;
				else
				{
					found.Add(new int[] { begin, end });
					begin = end + 1;
				}
			}
			return found;
		}

		/// <summary>
		/// Joins the slices of every date-time into one DATETIME slice.
		/// </summary>
		public void ScanDateTime(SliceCollection slices)
		{
			List<string> pieces = new List<string>();
			foreach (Slice slice in slices)
				pieces.Add(slice.Value);
			List<int[]> found = Scan(pieces);
			// From the last date-time back, so the indexes of the earlier ones stay valid.
			for (int k = found.Count - 1; k >= 0; k--)
			{
				int begin = found[k][0], end = found[k][1];
				string value = "";
				for (int i = begin; i <= end; i++)
					value += slices[i].Value;
				for (int i = end; i > begin; i--)
					slices.RemoveAt(i);
				slices[begin].Value = value;
				slices[begin].Type = SliceType.DATETIME;
			}
		}

		/// <summary>
		/// Reads the peak positions of the tree from left to right and raises DateTimeFoundEvent
		/// for every date-time among them.
		/// </summary>
		public void ScanDateTime(TELRARATree tree)
		{
			List<SemanticPosition> peaks = new List<SemanticPosition>();
			List<string> pieces = new List<string>();
			for (SemanticPosition peak = tree.GetNextPeakPosition(null); peak != null; peak = tree.GetNextPeakPosition(peak))
			{
				peaks.Add(peak);
				pieces.Add(peak.Value);
			}
			foreach (int[] span in Scan(pieces))
			{
				string value = "";
				for (int i = span[0]; i <= span[1]; i++)
					value += pieces[i];
				if (DateTimeFoundEvent != null)
					DateTimeFoundEvent(this, new DateTimeFoundEventArgs(peaks[span[0]].Row, peaks[span[1]].Column, value));
			}
		}
	}
}
