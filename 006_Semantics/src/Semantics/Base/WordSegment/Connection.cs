namespace Semantics.Base.WordSegment
{
	/// <summary>
	/// 两个Node之间的连接
	/// </summary>
	public class Connection
	{
		public Node Parent;
		public Node Child;
	}
}
