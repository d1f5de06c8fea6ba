/*
 * Runs a fixed three-step pipeline over a TELRARATree sized by the input length: two WordSegmentor
 * steps followed by a TELRARAProcessor built with no pattern set. Each step receives the tree
 * returned by the step before it. The tree each step returns is kept in that step's StepTree
 * before being passed on.
 */
using Pyramid.TELRARA;
using Semantics.Base;

namespace Telvenex.Mind.TELRARA
{
    class TELRARAProcessController
    {
        private class TELRARAProcedure
        {
            private string Name;
            public TELRARATree StepTree; 
            public ProcessorBase Processor = null;

            public TELRARAProcedure(string name, ProcessorBase processor)
            {
                Name = name;
                Processor = processor;
            }
        }
        private TELRARAProcedure[] Procedures = new TELRARAProcedure[] {
            new TELRARAProcedure("分词", new Semantics.Base.WordSegment.WordSegmentor()),
            new TELRARAProcedure("找出语句分隔符(。？！)", new Semantics.Base.WordSegment.WordSegmentor()),
            new TELRARAProcedure("句法分析", new TELRARAProcessor((Pattern.SemanticPatternSet)null))};

        public TELRARATree Process(string symbols)
        {
            TELRARATree Tree = new TELRARATree(symbols.Length);
            for (int i = 0; i < Procedures.Length; i++)
            {
                Tree = Procedures[i].Processor.Process(Tree);
                Procedures[i].StepTree = Tree;
            }
            return Tree;
        }
    }
}
