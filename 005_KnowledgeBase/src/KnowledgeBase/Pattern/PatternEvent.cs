using System;
using System.Runtime.Remoting;
using Telvenex.Mind;

namespace KnowledgeBase.Pattern
{
	/// <summary>
	/// Summary description of PatternEvent.
	/// </summary>
	public class PatternEventArgs:EventArgs 
	{
		#region variables
		private SemanticPatternSet m_PatternSet;
		private SemanticPattern m_Pattern;
		private string m_Mode;
		#endregion

		#region properties
		public SemanticPatternSet PatternSet
		{
			get
			{
				return m_PatternSet;
			}
			set
			{
				m_PatternSet=value;
			}
		}
		public SemanticPattern Pattern
		{
			get
			{
				return m_Pattern;
			}
			set
			{
				m_Pattern=value;
			}
		}
		
		/// <summary>
		/// Read-only and fixed by the constructor, while set and pattern can be replaced by
		/// handlers.
		/// </summary>
		public string Mode
		{
			get
			{
				return m_Mode;
			}
		}
		#endregion

		#region constructors
		/// <summary>
		/// Mode is a free string; its values are set by whoever raises the event.
		/// </summary>
		public PatternEventArgs(SemanticPatternSet ps,SemanticPattern pattern,string mode)
		{
			PatternSet=ps;
			Pattern=pattern;
			m_Mode=mode;
		}
		#endregion
	}

	/// <summary>
	/// Event handler for patterns
	/// </summary>
	public delegate void PatternEventHandler(object sender,PatternEventArgs e);
}
