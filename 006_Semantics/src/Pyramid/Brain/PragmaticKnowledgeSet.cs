using System;

namespace Pyramid.Brain
{
    public class PragmaticKnowledgeSet
    {
        private KnowledgeBase.KnowledgeSet KnowledgeSet;
        /// <summary>
        /// The field initializer runs before the constructor body, so this array is already filled
        /// when LearnPragmaticPatterns walks it. The pattern has no handler.
        /// </summary>
        private PragmaticPattern[] PragmaticPatterns =
    {
        new PragmaticPattern("请 行为", null),

    };

        public PragmaticKnowledgeSet(KnowledgeBase.KnowledgeSet knowledgeset)
        {
            // This must be assigned before learning starts, because every Structuralizer is built
            // from it.
            KnowledgeSet = knowledgeset;

            LearnPragmaticPatterns();
        }

        private void LearnPragmaticPatterns()
        {
            for (int i = 0; i < PragmaticPatterns.Length; i++)
            {
                LearnPragmaticPattern(PragmaticPatterns[i]);
            }
            PragmaticTransformation[] transformations = new PragmaticTransformation[]
            {
                new PragmaticTransformation("请 帮 我 行为" , "请 行为" ),
            };
            for (int i = 0; i < transformations.Length; i++)
            {
                LearnTransformation(transformations[i]);
            }
        }

        private void LearnPragmaticPattern(PragmaticPattern pattern)
        {
            Structuralizer engine = new Structuralizer(KnowledgeSet);
            // The text is split on single spaces, so a double space produces an empty token.
            pattern.PatternGraph = engine.Structuralize(pattern.Text.Split(' '));
        }

        private void LearnTransformation(PragmaticTransformation transform)
        {
            Structuralizer engine = new Structuralizer(KnowledgeSet);
            transform.LeftGraph = engine.Structuralize(transform.LeftText.Split(' '));
            transform.RightGraph = engine.Structuralize(transform.RightText.Split(' '));
        }
    }
}
