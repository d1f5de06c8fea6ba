/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
namespace Semantics.Dialogue
{
    class Pragmat
    {
        public Pragmat()
        {
        }

    }
}
