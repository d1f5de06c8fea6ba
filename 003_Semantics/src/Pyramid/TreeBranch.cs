/*
 * Branch of a tree with parent and untyped children list, tying a graph node and edge to a step
 * and last-step flag.
 */
using System.Collections;
using Telvenex.Mind;
namespace Pyramid
{
	public class TreeBranch
	{
		public TreeBranch Parent;
		public ArrayList Children=new ArrayList();
		public Node Node;
		public Edge Edge;
		public SearchStep Step;
		public bool IsLastStep;
		public override string ToString()
		{
			return ((object)Node).ToString()+Edge;
		}

    }
}
