/*
 * Parses text with a fresh OmniController per call. It then filters the tree's position at row 0,
 * column Dimension - 1 down to nodes passing IsValidNode. Parse and GetValidResults are meant to
 * be chained, with the tree from one passed to the other.
 */
using System;
using System.Collections.Generic;

using Semantics.Learn;
using Semantics.Omni;
using Semantics.Corpora.TreeBank;
using Semantics.Data;
using Semantics.Display;
using Semantics.Output;
using Tk;
using Semantics.Base;
using Semantics.Koala;


namespace Semantics
{
    public class PyramidParser
    {
        public TELRARATree Parse(String words)
        {
            OmniController omni = new OmniController();
            TELRARATree tree = omni.Process(words);
            return tree;
        }

        /// <summary>
        /// Keeps every valid node, in the position's order, instead of requiring a single match. An
        /// empty list means none was valid.
        /// </summary>
        public List<SemanticNode> GetValidResults(TELRARATree tree)
        {
            List<SemanticNode> results = new List<SemanticNode>();
            SemanticPosition pos = tree[0, tree.Dimension - 1];
            foreach (SemanticNode node in pos.SemanticNodes)
            {
                if (node.IsValidNode())
                {
                    results.Add(node);
                }
            }
            return results;
        }
    }
}
