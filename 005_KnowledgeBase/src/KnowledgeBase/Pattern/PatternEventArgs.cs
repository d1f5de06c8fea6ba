/*
 * Carries a semantic pattern and the kind of change or action that happened to it, as event data
 * set by the constructor and read through two public fields.
 */
using System;
using Telvenex.Mind;
namespace KnowledgeBase.Pattern
{
		public class PatternEventArgs : EventArgs

		{
				#region Enums

				public enum SemanticPatternEventType
				{
						PatternEnrolled,
						PatternRemoved,
						PatternChanged,
						SaveExample,
						ParseExample,
						SetCoreRole

				}
				#endregion
				#region Variables and Properties

				public SemanticPatternEventType EventType;
				public SemanticPattern Pattern;

				#endregion

				#region Methods

				#region Constructors

				/// <summary>
				/// Neither argument is checked, so a null pattern is stored as given.
				/// </summary>
				public PatternEventArgs(SemanticPattern pattern, SemanticPatternEventType eventtype)
				{

						EventType = eventtype;
						Pattern = pattern;
				}

				#endregion

				#endregion


		}
}
