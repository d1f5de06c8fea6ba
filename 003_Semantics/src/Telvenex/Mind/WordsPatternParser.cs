/*
 * Defines the TraceParse symbol and the data shapes for word patterns: a chart node that ties a
 * language node to its parent chart node and to a pattern tree node, and a pattern as an ordered
 * list of word roles, each with a role type and functor text.
 */
#define TraceParse
using System.Collections.Generic;
using Semantics.Base;

namespace Telvenex.Mind
{
    #region Helper Classes
    public class WordsPatternChartNode
    {
        public LangNode LangNode;
        public WordsPatternChartNode Parent;
        public WordsPatternTreeNode PatternNode;

        /// <summary>
        /// PatternNode is left null here and has to be set separately.
        /// </summary>
        public WordsPatternChartNode(LangNode langnode, WordsPatternChartNode parent)
        {
            LangNode = langnode;
            Parent = parent;
        }
    }

    public class WordsPattern
    {
        public enum WordRoleType
        {
            Initial = 0,
            Repeater = 1,
            Functional = 2,
            End = 3,
        }
        public class WordRole
        {
            public WordRoleType WordRoleType;
            public string Functor;//all literal for [动销]，constant for {繁}
        };

        public List<WordRole> Words = new List<WordRole>();
    }

    #endregion

    /// <summary>
    /// Used to generate words for root node;
    /// </summary>
    class WordProcessor
    {
        public WordProcessor()
        {
        }
    }
}
