using System.Collections.Generic;
using Semantics.Base;

namespace Telvenex.Mind
{
    /// <summary>
    /// A node of the language chain of a sentence: a character, or a word over its characters
    /// (Children, and Parents the other way), linked to its neighbours by Next and Previous.
    /// </summary>
    public class LangNode : Semantics.LanguageNode
    {
        public int SN;
        public SliceType Type;
        public LangNode Next;
        public LangNode Previous;
        public SemanticPosition Position;
        public List<LangNode> Parents = new List<LangNode>();
        public List<SemanticNode> SemanticNodes = new List<SemanticNode>();

        /// <summary>
        /// The first character under this node.
        /// </summary>
        public LangNode LeafHead
        {
            get
            {
                LangNode node = this;
                while (node.Children.Count > 0)
                    node = (LangNode)node.Children[0];
                return node;
            }
        }
    }
}
