/*
 * Exposes a SemanticNode's children as an INodeList view. Count and the indexer read the parent's
 * live Children list, and each item is the child's GrammarNode.
 */
using Pyramid;
namespace Semantics.Base
{
	/// <summary>
	/// Summary description for SemanticChildNodeList.
	/// </summary>
	public class SemanticChildNodeList : INodeList
	{
		private Telvenex.Mind.SemanticNode ParentSemanticNode;

		public SemanticChildNodeList(Telvenex.Mind.SemanticNode parentnode)
		{
			ParentSemanticNode = parentnode;
		}

		#region INodeList Members

		int INodeList.Count
		{
			get
			{
				return ParentSemanticNode.Children.Count;
			}
		}

		Node INodeList.this[int index]
		{
			get
			{
				return ParentSemanticNode.Children[index].Child.GrammarNode;
			}
		}

		#endregion
	}
}
