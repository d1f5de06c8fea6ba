namespace Telvenex.Mind
{
    /// <summary>
    /// A step of the chart parser: a semantic node matched at a node of a pattern tree, under the
    /// step it continues.
    /// </summary>
    public class ChartNode
    {
        public ChartNode Parent;
        public PatternTreeNode PatternNode;
        public SemanticNode SemanticNode;

        public ChartNode(ChartNode parent, PatternTreeNode patternnode, SemanticNode semanticnode)
        {
            Parent = parent;
            PatternNode = patternnode;
            SemanticNode = semanticnode;
        }
    }
}
