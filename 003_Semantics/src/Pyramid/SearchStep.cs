/*
 * Links one path step to the next: edge crossed, nodes on each side, position; ToString shows node
 * ids.
 */
using Telvenex.Mind;
namespace Pyramid
{
	public class SearchStep
	{
		public Edge StepEdge;
		public Node StepNode;
		public Node NextNode;
		public int StepIndex;
		public SearchStep NextStep;
		public override string ToString()
		{
			return StepNode.Id+"->"+StepEdge+"->"+NextNode.Id;
		}
	}
}
