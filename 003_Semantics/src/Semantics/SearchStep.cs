namespace Semantics
{
	/// <summary> 表示检索过程中的一个步骤
	/// </summary>
	public class SearchStep
	{
		public SearchStep()
		{
		}

		public Edge StepEdge;	//步骤所含的连接
		public Node StepNode;	//步骤所指示的节点
		public Node NextNode;	//下一个节点
		public int StepIndex;	//步骤顺序
		public SearchStep NextStep;	//下一步骤
		public SearchStep ParentStep;	//上一步骤

		public override string ToString()
		{
			// StepNode and NextNode must be non-null here; a null StepEdge only adds an empty
			// string.
			return this.StepNode.Id +  "->" + this.StepEdge  + "->" + this.NextNode.Id ;
		}
	}

	/// <summary> 分叉
	/// </summary>
	public class TreeBranch
	{
		public TreeBranch Parent;	//分叉的父节点
		public Node Node;	//被分支到的节点
		public Edge Edge;	//用于分叉的连接
		/// <summary>
		/// Holds the TreeBranch children of this branch; a new branch starts with an empty list.
		/// </summary>
		public System.Collections.ArrayList Children=new System.Collections.ArrayList();	//children of this node
		public SearchStep Step;	//对应的Step
		public bool IsLastStep;	//是否是最后一个Step
		public override string ToString()
		{
			// Requires Node to be set; Edge may be null.
			return this.Node.ToString()+ this.Edge;
		}
	}
}
