using System.Message;
namespace Semantics.Base
{
	/// <summary>
	/// All syntactic parsers must inherit from IParser
	/// </summary>
	public interface ISemanticParser: IParser
	{
		/// <summary>
		/// One result per reading of the input.
		/// </summary>
		System.Collections.Generic.List<Telvenex.Mind.SemanticNode> SemanticParse(string words);
	}
}
