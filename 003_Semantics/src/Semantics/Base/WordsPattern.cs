/*
 * Describes a word pattern as an ordered list of roles, each holding a role type (initial,
 * repeater, functional or end) and a functor string.
 */
using System.Collections.Generic;

namespace Semantics.Base
{
    /// <summary>
    /// Summary description for WordsPattern.
    /// </summary>
    public class WordsPattern
    {
        public enum WordRoleType { Initial = 0, Repeater = 1, Functional = 2, End = 3 }

        public class WordRole
        {
            public WordRoleType WordRoleType;
            public string Functor;
        }

        public List<WordRole> Words = new List<WordRole>();
    }
}
