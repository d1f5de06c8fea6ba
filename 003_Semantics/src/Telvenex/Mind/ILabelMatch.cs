/*
 * Declares a test of whether label sub falls under the broader label super.
 */
namespace Telvenex.Mind
{
	public interface ILabelMatch
	{
		bool MatchLabel(string sub, string super);
	}

}
