/*
 * Helper routines that read words out of SemanticTreeNode subtrees by their Type strings: the verb
 * of a verb phrase and the preposition of a prepositional phrase.
 */
using System;
using Telvenex.Mind;

namespace Semantics.Base.SemanticWeb
{
    public class CommonFunction
    {
        public static string GetVPVerb(SemanticTreeNode vp)
        {
            // Scans the children of the current node in order. The first "vp" child makes it
            // descend into that child and scan again, while a "v" met before any "vp" is returned
            // at once. If a node has neither, it returns null.
            SemanticTreeNode curNode = vp;
            bool bFound = true;
            while (bFound)
            {
                bFound = false;
                foreach (SemanticTreeNode induced in curNode.ChildNodes)
                {
                    if (induced.Type == "vp")
                    {
                        curNode = induced;
                        bFound = true;
                        break;
                    }
                    else if (induced.Type == "v")
                        return induced.Value;
                }
            }
            return null;
        }

        public static string GetPPPreposition(SemanticTreeNode node)
        {
            // Only the first child is inspected, so the node must have at least one child, and
            // that child must be of type "p", or an exception is thrown.
            if (node.ChildNodes[0].Type == "p")
                return node.ChildNodes[0].Value;
            else
                throw new Exception("Unhandled");
        }
    }

}
