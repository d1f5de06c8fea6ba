/*
 * Turns a known word into a SemanticNode whose value is the word's text. Node words take their
 * class directly. Function words marked by a leading punctuation character are built from their
 * text. All other words are built from their conception string. Each string-based path ensures the
 * conception hierarchy ends up non-empty.
 */
using System;
using System.Collections.Generic;
using Semantics.Base;
using Semantics.Base.Numeral;
using Semantics.KnowledgeBase.SemRelations;
using KnowledgeBase;

namespace Semantics.WordSegment
{
    class Dictionary
    {

        #region dogmatic Knowledge
        /// <summary>creates semantic node based on word</summary>
        /// <param name="KnowledgeSet">contextual knowledge</param>
        /// <param name="word">necesseraly known</param>
        /// <param name="singlePOS">single part of speech mode (for function words)</param>
        /// <returns>semantic node</returns>
        static public SemanticNode MakeSemanticNode(global::KnowledgeBase.KnowledgeSet KnowledgeSet, Word word, bool singlePOS)
        {
            SemanticNode semNode = new SemanticNode();
            semNode.Value = word.Text;
            semNode.Type = SliceType.KonceptualIndex;
            // This check runs before the Node branch, so even Node words need a non-null
            // Conception.
            if (word.Conception == null) throw new Exception("Unexpected!");

            // new semantic node format
            if (word is Node)
            {
                // This returns early, so the final Text assignment and any hierarchy building are
                // skipped for Node words.
                semNode.Class = (Node)word;
                semNode.Conception = new Conception(semNode.Class);
                return semNode;
            }

            // old semantic node format initialization
            try
            {
                // Only in single-POS mode: the conception comes from the word's text, and
                // word.Conception serves only as a fallback parent.
                if (singlePOS && Utility.GetCharType(word.Conception[0]) == SliceType.Punctuation)
                {
                    // only one part of speech
                    semNode.Conception = new Conception(semNode.Value);
                    semNode.ConceptionHierarchy = KnowledgeSet.MakeConceptionHierarchy(semNode.Conception);
                    if (semNode.ConceptionHierarchy.Count == 0)
                    {
                        // When the text alone yields no hierarchy, word.Conception becomes a
                        // parent linked in both directions, and the hierarchy is rebuilt from it.
                        semNode.Conception.Parent = new Conception(word.Conception);
                        semNode.Conception.SuperConceptions.Add(semNode.Conception.Parent);
                        semNode.Conception.Parent.SubConceptions.Add(semNode.Conception);
                        semNode.ConceptionHierarchy = KnowledgeSet.MakeConceptionHierarchy(semNode.Conception.Parent);

                        if (semNode.ConceptionHierarchy.Count == 0)
                        {
                            // An id-0 node under the parent's value keeps the hierarchy non-empty.
                            semNode.Conception.Parent.Node = new Node(0, semNode.Conception.Parent.Value);
                            semNode.ConceptionHierarchy.Add(semNode.Conception.Parent.Node.Value,
                                semNode.Conception.Parent.Node);
                        }

                        // The ontology lookup may return null, so the node is added only when it
                        // resolves.
                        semNode.Conception.Node = global::KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode(semNode.Conception.Value);

                        if(semNode.Conception.Node != null)
                            semNode.ConceptionHierarchy.Add(semNode.Conception.Node.Value,
                            semNode.Conception.Node);
                    }
                }
                else
                {
                    // normal behaviors
                    semNode.Conception = new Conception(word.Conception);
                    semNode.Conception.Text = word.Text;
                    // A word that carries its own Node builds the hierarchy from that node instead
                    // of from the copied conception.
                    if (word.Node == null)
                        semNode.ConceptionHierarchy = KnowledgeSet.MakeConceptionHierarchy(semNode.Conception);
                    else
                        semNode.ConceptionHierarchy = KnowledgeSet.MakeConceptionHierarchy(word.Node);
                    if (semNode.ConceptionHierarchy.Count == 0)
                    {
                        semNode.Conception.Node = new Node(0, semNode.Conception.Value);
                        semNode.ConceptionHierarchy.Add(semNode.Conception.Node.Value,
                            semNode.Conception.Node);
                    }

                }
            }
            catch (Exception e)
            {
                throw e;
            }
            // This is set again because the function-word path built its conception from Value and
            // never set Text.
            semNode.Conception.Text = word.Text;
            return semNode;
        }

        #endregion
    }
}
