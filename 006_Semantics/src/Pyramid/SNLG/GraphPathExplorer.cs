/*
 * Builds a graph of links between semantic stars and enumerates paths through node graphs.
 * MakePatternGraph tries every ordered pair of stars and asks SearchPatternLink for a chain of one
 * or two role links between their patterns, then records that chain as graph edges. SearchPath
 * walks outgoing RelationNodeConstrain edges depth-first from an origin node. It returns one
 * SearchState per path end, each linked back to the origin through its ParentState chain.
 */
using System.Collections.Generic;
using Telvenex.Mind;
using Semantics;

namespace Pyramid.SNLG
{
    /// <summary>
    /// One step of a path walk; the whole path from the origin is recovered by following
    /// ParentState until it is null.
    /// </summary>
    class SearchState
    {
        public int StepIndex;

        /// <summary>
        /// Null only for the origin state created by SearchPath(Node).
        /// </summary>
        public SearchState ParentState;

        public Edge StepEdge;

        public Node StepNode;

        public SearchState(int stepindex, SearchState parentstate, Edge stepedge, Node stepnode)
        {
            this.StepIndex = stepindex;
            this.ParentState = parentstate;
            this.StepEdge = stepedge;
            this.StepNode = stepnode;
        }

        /// <summary>
        /// Checks this step and then each ancestor in turn, so the cost grows with path length;
        /// SearchPath uses it to stop at cycles.
        /// </summary>
        public bool IsNodeVisited(Node node)
        {
            if (StepNode == node)
                return true;

            if (this.ParentState == null)
                return false;
            return ParentState.IsNodeVisited(node);
        }
    }

    /// <summary>
    /// A role-based link between two stars, with Lower stored as the edge's Outgoing end and Upper
    /// as its Incoming end.
    /// </summary>
    class PatterndStarLink : Edge
    {
        public Semantics.Base.SemanticRole SemanticRole;

        public Telvenex.Mind.SemanticStar Lower
        {
            get { return (SemanticStar)Outgoing; }
            set { this.Outgoing = value; }
        }

        public Telvenex.Mind.SemanticStar Upper
        {
            get { return (SemanticStar)Incoming; }
            set { this.Incoming = value; }
        }

        public PatterndStarLink(Telvenex.Mind.SemanticStar outgoing, Semantics.Base.SemanticRole semanticrole, Telvenex.Mind.SemanticStar incoming)
        {
            // Every link uses the RelationNodeConstrain node as its relation, the same kind
            // SearchPatternLink follows.
            this.Ego = Context.SpecialNodes.RelationNodeConstrain;
            this.Lower = outgoing;
            this.Upper = incoming;
            this.SemanticRole = semanticrole;
        }
    }

    class GraphPathExplorer
    {
        /// <summary>
        /// Nodes are enrolled first in list order, so pg.Nodes[i] is taken to be the node for
        /// patternedStars[i]; nodes added later for intermediate stars come after them.
        /// </summary>
        public static Graph MakePatternGraph(List<Telvenex.Mind.SemanticStar> patternedStars)
        {
            Graph pg = new Graph();

            for (int idStar = 0; idStar < patternedStars.Count; idStar++)
            {
                Node nd = new Node();
                nd.Tag = patternedStars[idStar];
                pg.EnrollNode(nd);
            }

            for (int idxs = 0; idxs < patternedStars.Count; idxs++)
            {
                Telvenex.Mind.SemanticStar sourcestar = patternedStars[idxs];

                for (int idxl = 0; idxl < patternedStars.Count; idxl++)
                {
                    // A star is never linked to itself, but both directions of each pair are
                    // searched separately.
                    if (idxl == idxs)
                        continue;

                    SemanticStar laststar = patternedStars[idxl];

                    //search path
                    List<PatterndStarLink> pathes = SearchPatternLink(sourcestar, laststar, 1, 2);
                    if(pathes== null)
                        continue;

                    if (pathes.Count == 1)
                    {
                        Edge lnk0 = Edge.ConnectNode(pg.Nodes[idxs], Context.SpecialNodes.RelationNodeConstrain, pg.Nodes[idxl]);
                        lnk0.Tag = pathes[0];
                        pg.EnrollEdge(lnk0);
                    }
                    else if (pathes.Count == 2)
                    {
                        // The first link's Upper is the intermediate star built during the search,
                        // so each two-step result gets its own new node between the pair.
                        Telvenex.Mind.SemanticStar sx = (Telvenex.Mind.SemanticStar)pathes[0].Incoming;
                        Node nd = new Node();
                        nd.Tag = sx;
                        pg.EnrollNode(nd);

                        Edge lnk0 = Edge.ConnectNode(pg.Nodes[idxs], Context.SpecialNodes.RelationNodeConstrain, nd);
                        lnk0.Tag = pathes[0];
                        pg.EnrollEdge(lnk0);

                        Edge lnk1 = Edge.ConnectNode(nd, Context.SpecialNodes.RelationNodeConstrain, pg.Nodes[idxl]);
                        lnk1.Tag = pathes[1];
                        pg.EnrollEdge(lnk1);
                    }
                }
            }
            return pg;
        }

        /// <summary>
        /// Depth-first and first-match: the first outgoing role whose owner pattern equals
        /// dest.Pattern wins, otherwise the first role whose pattern leads on to dest. For example,
        /// if A's pattern has role r1 owned by pattern P, and P has role r2 owned by dest's
        /// pattern, the result is [A→X, X→dest] where X is a new star for P.
        /// </summary>
        private static List<PatterndStarLink> SearchPatternLink(Telvenex.Mind.SemanticStar source, Telvenex.Mind.SemanticStar dest, int distance, int maxdistance)
        {
            List<PatterndStarLink> pathes = new List<PatterndStarLink>();

            List<Edge> nextnodes = source.Pattern.GetEdges(Context.SpecialNodes.RelationNodeConstrain, Edge.EdgeDirection.Outgoing, false);
            // Both a null edge list and an empty one end in a null result.
            if (nextnodes == null)
                return null;

            for (int idn = 0; idn < nextnodes.Count; idn++)
            {
                Semantics.Base.SemanticRole semanticrole = (Semantics.Base.SemanticRole)nextnodes[idn].Incoming;

                if (semanticrole.OnwerPattern == dest.Pattern)
                {
                    PatterndStarLink ll = new PatterndStarLink(source, semanticrole, dest);
                    pathes.Add(ll);
                    return pathes;
                }
                else if (distance < maxdistance)
                {
                    // A fresh star is made just to carry the pattern into the recursive call.
                    SemanticStar nextstar = new SemanticStar();
                    nextstar.Pattern = semanticrole.OnwerPattern;
                    List<PatterndStarLink> tmpl = SearchPatternLink(nextstar, dest, distance + 1, maxdistance);
                    if (tmpl != null)
                    {
                        PatterndStarLink ll = new PatterndStarLink(source, semanticrole, nextstar);
                        pathes.Add(ll);
                        pathes.AddRange(tmpl);
                        return pathes;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The origin state has step index 0 and no edge.
        /// </summary>
        public static List<SearchState> SearchPath(Node origin)
        {
            List<SearchState> searchstates = new List<SearchState>();

            SearchState ss = new SearchState(0, null, null, origin);
            SearchPath(ss, searchstates);
            return searchstates;
        }

        static void SearchPath(SearchState parentstate, List<SearchState> leafStates)
        {
            List<Edge> nextnodes = parentstate.StepNode.GetEdges(
                                Context.SpecialNodes.RelationNodeConstrain, Edge.EdgeDirection.Outgoing, false);
            // A node with no outgoing edge list ends the path here.
            if (nextnodes == null)
            {
                leafStates.Add(parentstate);
                return;
            }
            else
            {
                int leafcount = 0;
                int nonleafcount = 0;

                for (int idn = 0; idn < nextnodes.Count; idn++)
                {
                    SearchState ss = new SearchState(parentstate.StepIndex + 1, parentstate, nextnodes[idn], nextnodes[idn].Incoming);

                    // An edge back into the current path ends that branch at the parent, so the
                    // parent can be added once for each such edge.
                    if (parentstate.IsNodeVisited(nextnodes[idn].Incoming))
                    {
                        leafStates.Add(parentstate);
                        leafcount++;
                    }
                    else
                    {
                        SearchPath(ss, leafStates);
                        nonleafcount++;
                    }
                }

                // Covers an empty edge list, which the null check above does not catch.
                if (leafcount == 0 && nonleafcount == 0)
                {
                    leafStates.Add(parentstate);
                }
            }
        }    
    }
}
