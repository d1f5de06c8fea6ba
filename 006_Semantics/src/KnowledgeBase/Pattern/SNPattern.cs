using System;
using Semantics.Base;
using Telvenex.Mind;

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
        public Pyramid.Node StartNode;
        public Pyramid.Node AttachPoint;
        public Pyramid.Graph Graph;

    }
}
