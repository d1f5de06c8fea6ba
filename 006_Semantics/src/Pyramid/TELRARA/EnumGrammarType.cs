namespace Pyramid.TELRARA
{
	/// <summary>
	/// How a chart builder scores a new semantic node: PCFG adds the probabilities of the pattern
	/// and its children; the PCSG grammars also take the pattern collocations into account, and
	/// PCSGMinus lets the new node compete with its rivals (PK).
	/// </summary>
	public enum EnumGrammarType
	{
		PCFG,
		PCSG,
		PCSGPlus,
		PCSGMinus
	}
}
