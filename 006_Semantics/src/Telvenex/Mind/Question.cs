namespace Telvenex.Mind
{
	/// <summary>
	/// A unit asking a question: QuestionPattern is the network the answer must fit, Type what
	/// its question word asks for.
	/// </summary>
	public class Question : PragmaticUnit
	{
		public enum QuestionType
		{
			None,
			What,
			Who,
			Where,
			HowMany,
			How,
			Why,
			YesNo
		}

		public QuestionType Type;
		public Pyramid.Graph QuestionPattern;

		public Question()
		{
			PragmaticType = PragmaticType.Question;
		}
	}
}
