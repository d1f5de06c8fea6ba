/*
 * Declares turning a parsed semantic node into a Pyramid graph.
 */
using Pyramid;
namespace Semantics.Base
{
	public interface ISemantizer
	{
		Graph Semantize(Telvenex.Mind.SemanticNode semanticnode);
	}
}
