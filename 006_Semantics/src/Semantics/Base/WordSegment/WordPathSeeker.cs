/*
 * Links nodes in a DynamicMatrix, indexed by start row and end column, to the smaller nodes that
 * tile their span. SeekPath walks each column and takes the nodes ending there at that column or
 * one row above as the last piece. FindPath recurses leftwards through cells that end just before
 * the current piece, until a node starts at the target's row. Each node on a complete chain is
 * linked once as a child of the target.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using Semantics.UI;
using Semantics.Omni;

namespace Semantics.Base.WordSegment
{
    public class WordPathSeeker
    {
        public WordPathSeeker()
        {
        }


        public void SeekPath(DynamicMatrix matrix)
        {
            for (int column = 2; column < matrix.Dimension; column++)// 从第2列开始(因为跨度至少为2)
            {
                // The last pieces that may close a chain. The diagonal cell is added without a
                // check, so FindPath expects it to hold a node.
                ArrayList rootlist = new ArrayList();
                rootlist.Add(matrix[column, column]);//预存当前词
                if (matrix[column - 1, column] != null)//预存前一词
                    rootlist.Add(matrix[column - 1, column]);
                for (int row = column - 2; row >= 0; row--)//由当前节点逐行向上搜索
                {
                    Node node = matrix[row, column];
                    if (node == null)//如果没有当前Node则跳过
                        continue;
                    for (int n = 0; n < rootlist.Count; n++)// 对每个预存的词寻找路径
                    {
                        Node rootnode = (Node)rootlist[n];
                        Path path = new Path();
                        path.Children.Add(rootnode);//将词加入路径
                        // Example: column 3, row 0, root [3,3]. FindPath tries [2,2], [1,2] and
                        // [0,2]. [0,2] starts at row 0 and gives {[3,3],[0,2]}. [1,2] recurses to
                        // [0,0] and gives {[3,3],[1,2],[0,0]}.
                        ArrayList alist = FindPath(matrix, node, rootnode, path);// 在当前节点向左搜索路径
                        for (int i = 0; i < alist.Count; i++)
                        {
                            Path p = (Path)alist[i];
                            for (int j = 0; j < p.Children.Count; j++)
                            {
                                Node cnode = (Node)p.Children[j];
                                // A node that several chains share is linked once.
                                if (node.Children.Contains(cnode))
                                    continue;
                                Connection connection = new Connection();
                                connection.Child = cnode;
                                connection.Parent = node;
                                cnode.Parents.Add(node);
                                node.Children.Add(cnode);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Tries each non-null cell ending at column endingChildNode.Row - 1 and starting between
        /// that column and wordNode.Row. Each branch works on its own copy of the path. A cell
        /// starting at wordNode.Row completes a chain; any other cell recurses with itself as the
        /// new ending child. An empty list means no tiling.
        /// </summary>
        public ArrayList FindPath(DynamicMatrix matrix, Node wordNode, Node endingChildNode, Path possiblePath)//endingChildNode将是前一个Node
        {
            ArrayList arrayList = new ArrayList();
            int topRow = endingChildNode.Row - 1;
            for (int i = topRow; i >= wordNode.Row; i--)//由endingChildNode的上一行逐行向上搜索
            {
                Node node = matrix[i, topRow];
                if (node == null)//如果结点不存在，则跳过
                    continue;
                Path newPath = possiblePath.Copy();
                newPath.Children.Add(node);//将结点加入路径
                if (node.Row == wordNode.Row)//如果结点就是需要寻找的词,添加到列表
                {
                    arrayList.Add(newPath);
                }
                else { //否则继续向前寻找
                    ArrayList childList = FindPath(matrix, wordNode, node, newPath);
                    arrayList.AddRange(childList);
                }
            }
            return arrayList;
        }
    }

    public class Path
    {
        public ArrayList Children = new ArrayList();

        /// <summary>
        /// Shallow: the copy holds the same node references, and only later Add calls are
        /// independent.
        /// </summary>
        public Path Copy()
        {
            Path p = new Path();
            p.Children.AddRange(this.Children);
            return p;
        }
    }
}
