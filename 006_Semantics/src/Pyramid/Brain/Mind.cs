/*
 * Lazily creates one shared Brain on first access, and builds QA on that same Brain, so reading QA
 * first also creates the Brain.
 */
namespace Pyramid.Brain
{
	/// <summary>
	/// 机器人大脑类,负责机器人思考,应对提问,学习和记忆
	/// </summary>
	public class Mind
	{
        public static Brain Brain
        {
            get
            {
                if (Mind.brain == null) Mind.brain = new Brain();
                return Mind.brain;
            }
        }

        private static Brain brain;

        public static QuestionAnswer QA
        {
            get { if (Mind.qa == null) Mind.qa = new QuestionAnswer(Mind.Brain); return Mind.qa; }
        }

        private static QuestionAnswer qa;
	}
}
