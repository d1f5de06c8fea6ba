/*
 * Represents a star: a center node with edges around it, a semantic pattern, and local and
 * accumulated scores. A star counts as valid until another star is stored in DefeatedBy. The
 * nested SemanticEdge views an edge's outgoing, class and incoming ends as subjective, predictive
 * and objective semantic nodes.
 */
using System.Collections.Generic;
using Semantics.Base;

namespace Semantics
{
    /// <summary>
    /// Summary description for SemanticStar.
    /// </summary>
    public class SemanticStar : Node
    {
        public SemanticNode CenterChild;
        public Node Center;
        public SemanticPattern Pattern;
        public SemanticStar DefeatedBy = null;
        public double LocalScore = 0.0f;
        public double AccumulatedScore = 0.0f;

        public List<SemanticEdge> SemanticEdges = new List<SemanticEdge>();
        public List<Edge> Edges = new List<Edge>();

        public bool IsValid
        {
            get { return DefeatedBy == null; }
        }

        /// <summary>
        /// Rebuilds Text on each call from the center followed by one Edges entry per line,
        /// overwriting any earlier Text. SemanticEdges are not included.
        /// </summary>
        public override string ToString()
        {
            Text = "Center:" + Center + "\r\n";
            for (int i = 0; i < Edges.Count; i++)
            {
                Text += Edges[i] + "\r\n";
            }
            return Text;
        }

        public class SemanticEdge : Edge
        {
            /// <summary>
            /// These getters cast, so they throw InvalidCastException when the underlying end holds
            /// a Node that is not a SemanticNode.
            /// </summary>
            public SemanticNode Subjective
            {
                get
                {
                    return (SemanticNode)Outgoing;
                }
                set
                {
                    Outgoing = value;
                }
            }

            public SemanticNode Predictive
            {
                get
                {
                    return (SemanticNode)Class;
                }
                set
                {
                    Class = value;
                }
            }

            public SemanticNode Objective
            {
                get
                {
                    return (SemanticNode)Incoming;
                }
                set
                {
                    Incoming = value;
                }
            }

            public GraphGrammar.EdgeConstructor Pattern;
            public double Score;
        }
    }
}
