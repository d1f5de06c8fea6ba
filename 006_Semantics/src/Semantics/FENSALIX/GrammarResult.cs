/*
 * Data holder pairing an untyped list of result trees with an int.
 */
using System.Collections;
using Semantics.Base;

namespace Semantics.FENSALIX
{
    public class GrammarResult
    {
        public ArrayList ResultTrees;
        public int ResultElement;
    }

}
