/*
 * Adds left and right text strings to a GraphTransformRule; the constructor stores them but builds
 * none of the rule's graphs.
 */
namespace Semantics.Brain
{
    public class PragmaticTransformation : Semantics.Graphs.GraphTransformRule
    {
        public string LeftText;
        public string RightText;

        public PragmaticTransformation(string left, string right)
        {
            this.LeftText = left;
            this.RightText = right;
        }
    }

}
