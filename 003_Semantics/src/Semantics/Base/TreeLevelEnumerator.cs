/*
 * Walks a SemanticTree level by level, breadth first, through the non-generic IEnumerator
 * interface, which is implemented explicitly and so is reachable only through an IEnumerator
 * reference. The constructor copies the tree's top-level nodes into the current level. Each
 * MoveNext returns the next node on that level and appends its children to the next level. When
 * the current level runs out, the next level takes its place. For example, roots A and B, where A
 * has children C and D, yield A, B, C, D.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Telvenex.Mind;

namespace Semantics.Base
{
    public class TreeLevelEnumerator : IEnumerator
    {
        ////按照层次遍历Structrued TreeNode的方法,BFS。
        private SemanticTree Structure;
        private ArrayList CurrentLevel = new ArrayList();
        /// <summary>
        /// Starts at -1, so the first MoveNext advances to index 0.
        /// </summary>
        private int CurrentIndex;
        private ArrayList LowerLevel;
        /// <summary>
        /// The node returned by the last successful MoveNext, and null once the walk is exhausted.
        /// </summary>
        private SemanticTreeNode current ;

        public TreeLevelEnumerator(SemanticTree structure)
        {
            Structure = structure;

            for (int i = 0; i < Structure.Nodes.Count; i++)
            {
                CurrentLevel.Add(Structure.Nodes[i]);
            }

            CurrentIndex = -1;
        }

        bool IEnumerator.MoveNext()
        {
            if (Structure == null)
                throw new Exception("空的！");
            // An empty tree reports no elements without touching the level lists.
            if (Structure.Nodes.Count == 0)
                return false;
            else
            {
                current = HierachyNext();

                if (current != null)
                    return true;
                else
                    return false;
            }
        }

        private SemanticTreeNode HierachyNext()
        {
            if (CurrentIndex < CurrentLevel.Count - 1)
            {
                CurrentIndex++;
            }
            else
            {
                // The gathered children become the current level. LowerLevel is cleared so that a
                // fresh list collects the children of the new level.
                CurrentLevel = LowerLevel;
                LowerLevel = null;

                // An empty next level means every node has been visited, and the walk ends.
                if (CurrentLevel.Count == 0)
                    return null;

                CurrentIndex = 0;
            }

            SemanticTreeNode segment = (SemanticTreeNode)CurrentLevel[CurrentIndex];

            //加载到lowerlevel里面。
            if (LowerLevel == null)
                LowerLevel = new ArrayList();
            // Children are gathered as each node is returned, so by the time a level is finished,
            // the next level already holds all of its children in order.
            for (int i = 0; i < segment.ChildNodes.Count; i++)
            {
                LowerLevel.Add(segment.ChildNodes[i]);
            }

            return segment;
        }

        ////这是先序遍历法。
        private SemanticTreeNode LeftNext(SemanticTreeNode curnode)
        {
            if (curnode.ChildNodes.Count > 0)
                return curnode.ChildNodes[0];
            else if (curnode.NextSibling != null)
                return curnode.NextSibling;
            else
            {
                SemanticTreeNode nextNode = curnode.ParentNode;
                while (nextNode != null)
                {
                    if (nextNode.NextSibling == null)
                        nextNode = nextNode.ParentNode;
                    else
                        return nextNode.NextSibling;
                }
                return null;
            }
        }

        //返回current。
        object IEnumerator.Current
        {
            get { return current; }
        }

        /// <summary>
        /// Reset does nothing, so the position is not rewound and a fresh enumerator is needed to
        /// walk the tree again.
        /// </summary>
        void IEnumerator.Reset()
        {
        }

    }
}
