/*
 * Declares a single yes/no check of one label string against another.
 */
namespace Semantics.Base
{
    public interface ILabelMatch
    {
        bool MatchLabel(string sub, string super);
    }
}
