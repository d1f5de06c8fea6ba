using System.Collections.Generic;
using Pyramid;
using Telvenex.Mind;

namespace Semantics.Base
{
    /// <summary>
    /// A cell of a TELRARATree: the span of the sentence from column Row to column Column, with
    /// the words and the semantic nodes found for it.
    /// </summary>
    public class SemanticPosition : NodeBase
    {
        public TELRARATree Pyramid;
        public SemanticPosition ParentPosition;
        public SliceType Type;
        public bool IsVacuum;
        public WordSlice Words;
        public Telvenex.Mind.SemanticNodeCollection SemanticNodes = new Telvenex.Mind.SemanticNodeCollection();
        public List<LangNode> LanguageNodes = new List<LangNode>();
        public List<ChartNode> ChartNodes = new List<ChartNode>();

        public SemanticPosition()
        {
        }

        public SemanticPosition(int row, int column)
        {
            Row = row;
            Column = column;
        }

        /// <summary>
        /// The first character of the position's value.
        /// </summary>
        public char Character
        {
            get { return Value[0]; }
        }

        public void AddSemanticNode(Telvenex.Mind.SemanticNode semanticnode)
        {
            SemanticNodes.Add(semanticnode);
            semanticnode.Position = this;
        }

        public void AddLanguageNode(LangNode langnode)
        {
            LanguageNodes.Add(langnode);
            langnode.Position = this;
        }

        public override string ToString()
        {
            return "(" + Row + "," + Column + ")" + Value;
        }
    }
}
