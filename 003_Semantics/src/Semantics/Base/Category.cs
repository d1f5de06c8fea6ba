/*
 * Pairs a Node with a margin flag and an example string; ToString prints the node followed by the
 * example in parentheses.
 */
using System;
using Pyramid;

namespace Semantics.Base
{
    [Serializable]
    public class Category
    {
        public Node Node;
        public bool IsMargin;
        public string Example;

        public override string ToString()
        {
            return Node.ToString() + "(" + Example + ")";
        }
    }
}
