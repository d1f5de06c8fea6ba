using System.Collections.Generic;
using Semantics;
using Telvenex.Mind;
using KnowledgeBase;

namespace Pyramid.SNLG
{
    /// <summary>
    /// Turns the network around a node into descriptions for the Traveler to read out. Each is a
    /// semantic node whose children are words standing for network nodes (their Ego), in order:
    /// one for every path GraphPathExplorer finds from the node along the co-occurrence links,
    /// naming the path's nodes in walking order, then one for every other edge of the node,
    /// naming its outgoing end, its relation and its incoming end.
    /// </summary>
    public class Serializer
    {
        /// <summary>
        /// The knowledge set is the one whose ontology gave the co-occurrence relation
        /// (Context.SpecialNodes, resolved when the set loads); nothing else is read from it.
        /// </summary>
        public Serializer(KnowledgeSet knowledgeset)
        {
        }

        public List<SemanticNode> Serialize(Node node)
        {
            List<SemanticNode> descriptions = new List<SemanticNode>();
            Node constrain = Context.SpecialNodes.RelationNodeConstrain;
            if (constrain != null)
            {
                foreach (SearchState end in GraphPathExplorer.SearchPath(node))
                {
                    if (end.StepIndex == 0)
                        continue;
                    List<Node> path = new List<Node>();
                    for (SearchState state = end; state != null; state = state.ParentState)
                        path.Insert(0, state.StepNode);
                    descriptions.Add(Describe(path));
                }
            }
            List<Edge> edges = new List<Edge>(node.OutEdges);
            edges.AddRange(node.InEdges);
            foreach (Edge edge in edges)
            {
                if (constrain == null || edge.Ego != constrain)
                    descriptions.Add(Describe(new List<Node>(new Node[] { edge.Outgoing, edge.Ego, edge.Incoming })));
            }
            return descriptions;
        }

        /// <summary>
        /// A node is read out by its text (the word) where it has one, else by its value.
        /// </summary>
        private SemanticNode Describe(List<Node> nodes)
        {
            SemanticNode description = new SemanticNode();
            foreach (Node node in nodes)
            {
                SemanticNode word = new SemanticNode();
                word.Value = node.Text ?? node.Value;
                word.Ego = node;
                description.AddChildNode(word);
            }
            return description;
        }
    }
}
