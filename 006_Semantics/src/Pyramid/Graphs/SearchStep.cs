namespace Pyramid.Graphs
{
	using System.Collections.Generic;

	/// <summary>
	/// 搜索步骤类,用于在搜索路径时记录搜索途径和步骤。
	/// </summary>
	public sealed class SearchStep
	{
		/// <summary>
		/// 步骤所使用的边
		/// </summary>
		public Edge StepEdge;

		/// <summary>
		/// 步骤使用了边所关联的当前节点
		/// </summary>
		public Node StepNode;

		/// <summary>
		/// 步骤使用了边后所达到的关联的下一个节点
		/// </summary>
		public Node NextNode;

		/// <summary>
		/// 起始步骤为-1
		/// </summary>
		public int StepIndex;

		/// <summary>
		/// 指向下一个搜索步骤
		/// </summary>
		public SearchStep NextStep;

		/// <summary>
		/// 指向上一个搜索步骤
		/// </summary>
		public SearchStep ParentStep;

		/// <summary>
		/// 子搜索步骤的索引
		/// </summary>
		public List<SearchStep> ChildStep;

		/// <summary>
		/// 包含该步骤的路径是否搜索成功
		/// </summary>
		public bool IsSucceed;

		/// <summary>
		/// 模式下的入点或出点
		/// </summary>
		public bool InOut;
	}
}
