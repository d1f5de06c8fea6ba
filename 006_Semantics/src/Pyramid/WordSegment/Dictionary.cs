/*
 * Builds the SemanticNode for one dictionary Word and fills its conception and conception
 * hierarchy from the knowledge set. A Word that is itself a Node becomes the node's Ego directly.
 * A single-part-of-speech word whose first conception item is a character gets a new conception
 * from its text. If the knowledge set knows nothing of it, a parent conception built from the
 * word's conception is used instead. Other words copy the word's conception. On both of these
 * paths, an empty hierarchy gets a placeholder Node with id 0, so the hierarchy never ends up
 * empty.
 */
using System;
using System.Collections.Generic;
using Telvenex.Mind;
using KnowledgeBase;
using Utility = Semantics.Base.Utility;
namespace Pyramid.WordSegment
{
    class Dictionary
    {
        public static SemanticNode MakeSemanticNode(KnowledgeSet KnowledgeSet, Word word, bool singlePOS)
        {
            SemanticNode node = new SemanticNode();
            node.Value = word.Text;
            node.Type = SliceType.SequenceToSearch;
            
            if( word.Conception == null )
                throw new Exception("Unexpected!");         

            // This path returns before the Text assignment at the end and leaves
            // ConceptionHierarchy unset.
            if (word is Node)
            {
                node.Ego = (Node)(object)word;
                node.Conception = new Conception(node.Ego);
                return node;
            }

            try
            {
                if (singlePOS && Utility.GetCharType(word.Conception[0]) == SliceType.Char)
                {
                    node.Conception = new Conception(node.Value);
                    node.ConceptionHierarchy = KnowledgeSet.MakeConceptionHierarchy(node.Conception);
                    if (node.ConceptionHierarchy.Count == 0)
                    {
                        // The new parent and the child are linked both ways, the parent as a super
                        // conception and the child as a sub conception, before the parent's own
                        // hierarchy is looked up.
                        node.Conception.Parent = new Conception(word.Conception);

                        node.Conception.SuperConceptions.Add(node.Conception.Parent);
                        node.Conception.Parent.SubConceptions.Add(node.Conception);

                        node.ConceptionHierarchy = KnowledgeSet.MakeConceptionHierarchy(node.Conception.Parent);
                        if (node.ConceptionHierarchy.Count == 0)
                        {
                            node.Conception.Parent.Node = new Node(0, node.Conception.Parent.Value);
                            node.ConceptionHierarchy.Add(node.Conception.Parent.Node.Value, node.Conception.Parent.Node);
                        }

                        // This lookup uses the shared ontology, not the KnowledgeSet argument. It
                        // runs whether or not the parent's hierarchy was empty.
                        node.Conception.Node = KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode(node.Conception.Value);
                        if (node.Conception.Node != null)
                            node.ConceptionHierarchy.Add(node.Conception.Node.Value, node.Conception.Node);
                    }
                }
                else
                {
                    node.Conception = new Conception(word.Conception);
                    node.Conception.Text = word.Text;
                    // A word already tied to an ontology node builds its hierarchy from that node
                    // instead of from the copied conception.
                    if (word.Node == null)
                        node.ConceptionHierarchy = KnowledgeSet.MakeConceptionHierarchy(node.Conception);
                    else
                        node.ConceptionHierarchy = KnowledgeSet.MakeConceptionHierarchy(word.Node);
                    // The node's grammar node (Ego) is the ontology node the word stands for.
                    node.Ego = word.Node ?? node.Conception.Node;

                    if (node.ConceptionHierarchy.Count == 0)
                    {
                        node.Conception.Node = new Node(0, node.Conception.Value);
                        node.ConceptionHierarchy.Add(node.Conception.Node.Value, node.Conception.Node);
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            node.Conception.Text = word.Text;

            return node;

        }
    }
}
