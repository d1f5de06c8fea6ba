namespace Pyramid
{
	/// <summary>
	/// Source interface
	/// </summary>
	public interface ISourceControl
	{
		/// <summary>
		/// Is it visible under this source
		/// </summary>
		bool IsEdgeVisible(int edgeid,int sourceid);

		/// <summary>
		/// Is it visible under this source
		/// </summary>
		bool IsNodeVisible(int nodeid,int sourceid);
	}
}
