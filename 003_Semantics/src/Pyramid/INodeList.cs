namespace Pyramid
{
	/// <summary>
	/// A read-only, indexed list of nodes.
	/// </summary>
	public interface INodeList
	{
		int Count { get; }
		Node this[int index] { get; }
	}
}
