/*
 * Mind holds one shared Brain and one QuestionAnswer for the whole process, each created lazily on
 * first access.
 */
using Semantics;
using Semantics.Base;
using Semantics.Rule;

using KnowledgeBase;



namespace Semantics.Brain
{
    public class Mind
    {
        static Semantics.Brain.Brain brain;

        static QuestionAnswer qa;

        public static Semantics.Brain.Brain Brain
        {
            get
            {
                if (brain == null) brain = new Semantics.Brain.Brain();
                return brain;
            }
        }

        public static QuestionAnswer QA
        {
            get
            {
                // Reading QA first also creates the brain, because the answerer is built from the
                // Brain property.
                if (qa == null) qa = new QuestionAnswer(Brain);
                return qa;
            }
        }
    }
}
