/*
 * A graph transform rule that also keeps its two source texts; setting LeftGraph fills the
 * inherited BaseGraph.
 */
using Pyramid.Graphs;

namespace Pyramid.Brain
{
    public class PragmaticTransformation : GraphTransformRule
    {
        public string LeftText;
        public string RightText;

        public PragmaticTransformation(string left, string right)
        {
            LeftText = left;
            RightText = right;
        }
    }
}
