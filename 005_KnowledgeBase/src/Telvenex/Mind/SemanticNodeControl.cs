using Pyramid.TELRARA;

namespace Telvenex.Mind
{
	/// <summary>
	/// The semantic-node tree of the pattern control (a pattern's corpus instances and their
	/// sentences): the same tree view as the parser's SemanticTreeUserControl.
	/// </summary>
	public class SemanticNodeControl : SemanticTreeUserControl
	{
	}
}
