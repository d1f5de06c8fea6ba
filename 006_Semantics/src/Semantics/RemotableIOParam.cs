/*
 * Holds one question's input, output, outcome and counts as public fields of a serializable
 * object; only Success, the two counters and the string and array fields have explicit defaults.
 */
using System;

namespace Semantics
{
	[Serializable]
	public class RemotableIOParam
	{
		public int QId;
		public int CId;
		public int[] HitNodes = null;
		public Semantics.Base.PragmaticType PragmaticType;
        public string PragmaticTypeText = null;
		public Semantics.Base.Question.QuestionType QuestionType;
		public bool Success	=	false;
		public int TotalScore;
		public int NewNodeNumber = 0;
		public int NewEdgeNumber = 0;
		public string Input = null;
		public string Output = null;
		public string Hint = null;
		public string ExceptionType = null;


		public RemotableIOParam()
		{
		}
	}
}
