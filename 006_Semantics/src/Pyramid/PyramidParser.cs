/*
 * Parse runs a fresh OmniController over the words and returns its tree. GetValidResults reads
 * tree position [0, Dimension - 1] and keeps only the nodes there whose IsValidNode holds.
 */
using System.Collections.Generic;

using Telvenex.Mind;
using Semantics.Base;
using SemanticNode = Telvenex.Mind.SemanticNode;

namespace Pyramid
{
    public class PyramidParser
    {
        public PyramidParser()
        {
        }

        public TELRARATree Parse(string words)
        {
            Omni.OmniController omni = new Omni.OmniController();
            TELRARATree tree = omni.Process(words);

            return tree;
        }

        public List<SemanticNode> GetValidResults(TELRARATree tree)
        {
            List<SemanticNode> roots = new List<SemanticNode>();

            // Dimension must be at least 1 for this position to exist.
            SemanticPosition roop = tree[0, tree.Dimension - 1];
            foreach (SemanticNode node in roop.SemanticNodes)
            {
                if (node.IsValidNode())
                {
                    roots.Add(node);
                }
            }

            return roots;
        }

    }
}
