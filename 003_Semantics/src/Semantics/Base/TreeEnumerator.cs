/*
 * Walks a SemanticTree in depth-first pre-order, starting at its first root node and moving
 * through ChildNodes[0], NextSibling and ParentNode links. MoveNext goes into a node's children
 * before its siblings, and climbs through ancestors when a branch runs out. MoveNextBranch does
 * the same climb but skips the current node's children. Both methods share the current node, which
 * becomes null once the walk passes the last node.
 */
using System.Collections;
using System.Collections.Generic;
using Telvenex.Mind;

namespace Semantics.Base
{
    public class TreeEnumerator : IEnumerator
    {
        private SemanticTree Structure;
        private SemanticTreeNode current;
        // The first MoveNext stands on the first root node.
        private bool started = false;

        public TreeEnumerator(SemanticTree tree)
        {
            Structure = tree;
            if (Structure.Nodes.Count > 0)
                current = Structure.Nodes[0];
        }

        //这个遍历的顺序应该是：自上而下，从左到右沿着孩子的方向深入到maximum；再自右而左沿着父亲的方向向上返回，直到当前node的parent为root或null，也就是Structure；再向左进入parent的兄弟中，继续深入。
        public bool MoveNext()
        {
            if (!started)
            {
                started = true;
                return current != null;
            }
            if (current == null)
                return false;
            if (current.ChildNodes.Count > 0)
            {
                current = current.ChildNodes[0];
                return true;
            }
            else if (current.NextSibling != null)
            {
                current = current.NextSibling;
                return true;
            }
            else
            {
                // Climbs until an ancestor has a next sibling. For example, with A over B and C,
                // and B over D, leaving D lands on C. Leaving C ends the walk if A has no next
                // sibling.
                for (SemanticTreeNode segment = current.ParentNode; segment != null; segment = segment.ParentNode)
                {
                    if (segment.NextSibling != null)
                    {
                        current = segment.NextSibling;
                        return true;
                    }
                }
                current = null;
                return false;
            }
        }

        /// <summary>
        /// Moves past the whole subtree under the current node, so none of its children are
        /// visited.
        /// </summary>
        public bool MoveNextBranch()
        {
            if (current.NextSibling != null)
            {
                current = current.NextSibling;
                return true;
            }
            else
            {
                for (SemanticTreeNode segment = current.ParentNode; segment != null; segment = segment.ParentNode)
                {
                    if (segment.NextSibling != null)
                    {
                        current = segment.NextSibling;
                        return true;
                    }
                }
                current = null;
                return false;
            }
        }

        public object Current
        {
            // Yields null for an empty tree or after the walk ends, instead of throwing.
            get { return current; }
        }

        public SemanticTreeNode CurrentSemanticTreeNode
        {
            get
            { return current; }
        }


        public void Reset()
        {
            // Clearing started makes the next MoveNext report the first root again rather than
            // move past it.
            started = false;
            if (Structure.Nodes.Count > 0)
                current = Structure.Nodes[0];
            else
                current = null;
        }
    }
}
