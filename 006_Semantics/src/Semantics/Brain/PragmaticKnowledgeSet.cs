using System;
using Semantics.KnowledgeBase;
using Semantics.Brain;
using Semantics.Brain.PragmaticProcessor;

namespace Semantics.Brain
{
    /// <summary>
    /// 语用知识库
    /// </summary>
    public class PragmaticKnowledgeSet
    {
        /// <summary>
        /// 语用知识库
        /// </summary>
        private KnowledgeSet KnowledgeSet;
        /// <summary>
        /// 语用知识模式库
        /// </summary>
        private PragmaticPattern[] PragmaticPatterns = new PragmaticPattern []{
            new PragmaticPattern("请 行为",null)
        };

        /// <summary>
        /// 语用知识库
        /// </summary>
        /// <param name="knowledgeset">语用知识库</param>
        public PragmaticKnowledgeSet(KnowledgeSet knowledgeset)
        {
            this.KnowledgeSet = knowledgeset;

            // This has to come after the assignment above. Every Structuralizer created while
            // learning is built from KnowledgeSet, which would otherwise still be null.
            this.LearnPragmaticPatterns();
        }
        /// <summary>
        /// 学习全部语用规则
        /// </summary>
        private void LearnPragmaticPatterns()
        {
            for (int n = 0; n < PragmaticPatterns.Length; n++)
            {
                this.LearnPragmaticPattern(this.PragmaticPatterns[n]);
            }

            // Each rule pairs a longer token text with a shorter one, and both sides get their own
            // graph. The array lives only for this call.
            PragmaticTransformation[] transforms = new PragmaticTransformation[] {
                new PragmaticTransformation("请 帮 我 行为","请 行为")
            };
            for (int n = 0; n < transforms.Length; n++)
            {
                LearnTransformation(transforms[n]);
            }
        }
        /// <summary>
        /// 分析一个语用模式对象，得到语用模板图
        /// </summary>
        /// <param name="pattern">语用模式对象</param>
        private void LearnPragmaticPattern(PragmaticPattern pattern)
        {
            Structuralizer structer = new Structuralizer(this.KnowledgeSet);
            // Tokens are separated by single spaces, so "请 行为" reaches Structuralize as a
            // two-element array.
            pattern.PatternGraph = structer.Structuralize(pattern.Text.Split(' '));
        }
        /// <summary>
        /// 学习一个变换规则
        /// </summary>
        /// <param name="transform">变换对象</param>
        private void LearnTransformation(PragmaticTransformation transform)
        { 
            Structuralizer structer = new Structuralizer(this.KnowledgeSet);
            transform.LeftGraph = structer.Structuralize(transform.LeftText.Split(' '));
            transform.RightGraph = structer.Structuralize(transform.RightText.Split(' '));
        }
    }
}
