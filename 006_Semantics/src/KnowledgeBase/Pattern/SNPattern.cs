using System;
using Semantics.Base;
using Semantics.Knowledge;
using Semantics.Brain;

namespace KnowledgeBase.Pattern
{
    public class SNPattern
    {
        public SNPattern() { }
        public SNPattern(String patterntext, PragmaticType pragmatictype)
        {
            PatternText = patterntext;
            PragmaticType = pragmatictype;
        }
        public SNPattern(int PatternId) { } 
        public String PatternText;
        public PragmaticType PragmaticType;
        public int PatternId;
        public String Label;
        public Semantics.Node StartNode;
        public Semantics.Node AttachPoint;
        public Semantics.Graph Graph;

    }
}
