namespace Semantics.Base
{
	public interface ISemantizer
	{
		/// <summary>
		/// Turns a parse node into a graph.
		/// </summary>
		Graph Semantize(SemanticNode semanticnode);
	}
}
