using System;
using KnowledgeBase.Pattern;

namespace Semantics.Base
{
	public class PragmaticUnit
	{
		public int CorrespondentId;
		public int WordsId = 0;
		private PragmaticType pragtype;
		public PragmaticType PragmaticType 
		{ 
			get{ return pragtype; }
			set{ pragtype = value; }
		}
		public static PragmaticType PragmaticTypeFromString(string type)
		{
			switch(type)
			{
				case "None":
					return Base.PragmaticType.None;
				case "Narrative":
					return Base.PragmaticType.Narrative;
				case "Question":
					return Base.PragmaticType.Question;
				case "Soliciting":
					return Base.PragmaticType.Soliciting;
				case "Acknowledge":
					return Base.PragmaticType.Acknowledge;
				case "Greeting":
					return Base.PragmaticType.Greeting;
				default:
					// Matching is exact and case-sensitive, so "question", an empty string or null
					// all land here. The message quotes the rejected text.
					throw new Exception("invalid PragmaticType'" + type + "'");
			}
		}
		
		public string Text;  // 用户输入
		public string Response;  // 系统回答
		public Semantics.Node RootNode;
		public Semantics.Graph SN;
		public Semantics.Base.SemanticNode SemanticNode;
		public KnowledgeBase.Pattern.SNPattern Pattern;
		public System.Collections.Hashtable PatternCorrespondents;
	}
}
