using Pyramid;
namespace Semantics.Base
{
	/// <summary>
	/// The nodes of a list from a start on.
	/// </summary>
	public class SubNodeList : INodeList
	{
		private INodeList NodeList;
		private int Start;

		public SubNodeList(INodeList nodelist, int start)
		{
			NodeList = nodelist;
			Start = start;
		}

		int INodeList.Count
		{
			get { return NodeList.Count - Start; }
		}

		Node INodeList.this[int index]
		{
			get { return NodeList[Start + index]; }
		}
	}
}
