/*
 * Finds where a pattern graph occurs in a target graph. The pattern is first turned into a linear
 * search path of steps, each an edge from a pattern node to a next node, and MatchStep follows
 * that path depth first, recursing once per step and trying every matching target edge.
 * PatternCorrespondents is the shared binding from pattern node ids to target nodes for the branch
 * being explored: InstantiateState adds bindings, RevokeState removes them on backtracking, and
 * InstantiateMatchedGraph snapshots them when the last step matches. Source visibility filtering
 * applies only with a nonzero SourceId.
 */
using System.Collections.Generic;
using Semantics;

namespace Pyramid.Graphs
{
    class GraphExplorer : Semantics.Base.MindObject,IGraphMatcher
    {
        /// <summary>
        /// Consulted only when SourceId is nonzero; the parameterless constructor leaves it null
        /// with SourceId 0, and the short-circuit checks then never call it.
        /// </summary>
        ISourceControl SourceControl;

        /// <summary>
        /// Only One changes behaviour; the default None and All both keep collecting every match.
        /// </summary>
        public GraphExplorer.MatchOneOrAllType MatchOneOrAll;

        public GraphExplorer(ISourceControl sourceControl, int sourceid)
        {
            this.SourceControl = sourceControl;
            this.SourceId = sourceid;
        }

        public GraphExplorer()
        {
        }
        /// <summary>
        /// 指定信源编号
        /// </summary>
        private int SourceId =  0;


        /// <summary>
        /// Carries the pattern node that had no counterpart in the target graph; it is raised
        /// through the base Warn.
        /// </summary>
        public class NodeNotFoundWarning : Warning
        {
            public Node Node;

            public NodeNotFoundWarning(string message, Node node)
                : base(message)
            {
                this.Node = node;
            }
        }

        /// <summary>
        /// Its FindMatchedEdges decides which target edges fit a pattern relation, checked against
        /// the ontology read when the explorer is constructed.
        /// </summary>
        Matcher Matcher = new Matcher(KnowledgeBase.Reference.KnowledgeSet.Ontology);

        public enum MatchOneOrAllType 
        {
            None = 0,
            One = 1,
            All = 2
        }
        /// <summary>
        /// 比照状态
        /// </summary>
        public System.Collections.Hashtable PatternCorrespondents = new System.Collections.Hashtable();
        /// <summary>
        /// Every MatchGraph call on this instance appends here, and both overloads return this same
        /// list object.
        /// </summary>
        List<MatchedResult> MatchedResults = new List<MatchedResult>();
        /// <summary> 
        /// 在图targetsn上进行模式匹配。将模式匹配的结果放到MatchedResults中。
        /// </summary>
        public List<MatchedResult> MatchGraph(Graph targetsn, Graph patternsn, Node startNode, List<Node> matchedRootNodes)
        {
            GraphNavigator gnb = new GraphNavigator();
            // Turns the pattern into an ordered list of steps starting at startNode; that order
            // decides which pattern nodes are already bound when a later step begins.
            List<SearchStep> spath2 = gnb.Navigate(patternsn, startNode);
            this.MatchGraph(targetsn, spath2, true, matchedRootNodes);
            return this.MatchedResults;
        }

        public List<MatchedResult> MatchGraph(Graph targetsn, List<SearchStep> searchpath, bool updown,List<Node> matchedRootNodes)
        {
            // searchpath needs at least one step; an empty list throws here.
            SearchStep firstStep = searchpath[0];

            // 查找起始的匹配节点
            List<Node> firstNodes = targetsn.FindNode(firstStep.StepNode,false);


            #region 各个起始节点的匹配
            for (int j = 0; j < firstNodes.Count; j++)
            {
                #region 信源是否已经授权
                // A start node is skipped only when filtering is on, it is not accepted, and the
                // source control reports it as invisible for this source.
                if (this.SourceId != 0 && 
                    firstNodes[j].IsAccepted == false && 
                    this.SourceControl.IsNodeVisible(firstNodes[j].Id, this.SourceId) == false) continue;
                #endregion

                SearchState state = new SearchState();
                state.Node = firstNodes[j];

                // Binds the first pattern node before descending, so later steps that start back
                // at it can look it up; removing it afterwards leaves no binding behind for the
                // next start node.
                this.PatternCorrespondents.Add(firstStep.StepNode.Id, state.Node);
                MatchStep(targetsn, searchpath, 0, state);
                this.PatternCorrespondents.Remove(firstStep.StepNode.Id);
            }
            #endregion

            return this.MatchedResults;
        }

        /// <summary>
        /// Copies a state's node and edge into sn, binding the pattern counterpart only the first
        /// time it is seen so an earlier binding is not overwritten.
        /// </summary>
        private void EnrollState(Graph sn, SearchState state)
        {
            if (PatternCorrespondents[state.Step.NextNode.Id] == null)
            {
                sn.EnrollNode(state.Node);
                PatternCorrespondents[state.Step.NextNode.Id] = state.Node;
            }
            if (state.Edge != null)
                sn.EnrollEdge(state.Edge);
        }

        private SearchState InstantiateState(SearchState parentState, Node stepBeginNode, SearchStep step, Edge targetEdge)
        {
            SearchState state = new SearchState();
            // Parent lets InstantiateMatchedGraph and RevokeState walk back up the chain, and
            // Children records the branch under its parent.
            state.Parent = parentState;
            state.Edge = targetEdge;
            state.Node = targetEdge.GetOtherEnd(stepBeginNode);
            state.Step = step;

            parentState.Children.Add(state);

            // Only the first binding for a pattern node counts; RevokeState later removes the
            // entry only if no earlier step bound it.
            if (PatternCorrespondents[step.NextNode.Id] == null)
                PatternCorrespondents[step.NextNode.Id] = state.Node;
            return state;
        }

        /// <summary>
        /// Builds one root state per visible pair of start node and first-step edge, each with a
        /// single child for the edge's other end. It uses the target graph's own FindEdges, not the
        /// Matcher, and binds nothing in PatternCorrespondents.
        /// </summary>
        private List<SearchState> MatchFirstStep(Graph targetGraph, List<SearchStep> searchpath)
        {
            List<SearchState> bs = new List<SearchState>();

            SearchStep firstStep = searchpath[0];

            // 查找起始的匹配节点
            List<Node> firstNodes = targetGraph.FindNode(firstStep.StepNode,false);

            // The warning is the only sign of a missing start node; the method still returns an
            // empty list.
            if (firstNodes.Count == 0)
            {
                base.Warn(new NodeNotFoundWarning("找不到节点'" + firstStep.StepNode.Text + "'相关的信息!", firstStep.StepNode));
            }

            #region 各个起始节点的匹配
            for (int j = 0; j < firstNodes.Count; j++)
            {
                #region 信源是否已经授权
                if (this.SourceId != 0 &&
                    firstNodes[j].IsAccepted == false &&
                    this.SourceControl.IsNodeVisible(firstNodes[j].Id, this.SourceId) == false) continue;
                #endregion


                #region 查找匹配的边
                List<Edge> stepedges = targetGraph.FindEdges(firstNodes[j], firstStep.StepEdge.Value,
                    firstStep.StepEdge.IsIncoming(firstStep.StepNode), firstStep.NextNode,
                    false);

                #endregion

                #region 顺次对每个边进行处理
                for (int k = 0; k < stepedges.Count; k++)
                {
                    #region 信源是否已经授权
                    if (this.SourceId != 0 &&
                        stepedges[k].IsAccepted == false &&
                        this.SourceControl.IsEdgeVisible(stepedges[k].Id, this.SourceId) == false) continue;
                    #endregion


                    SearchState parentBranch = new SearchState();
                    parentBranch.Node = firstNodes[j];

                    Graph sngraph = new Graph();
                    Node edgeOtherEnd = stepedges[k].GetOtherEnd(firstNodes[j]);

                    SearchState state = new SearchState();
                    state.Step = firstStep;
                    state.Node = edgeOtherEnd;
                    state.Edge = stepedges[k];
                    parentBranch.Children.Add(state);

                    bs.Add(parentBranch);
                }
                #endregion
            }

            #endregion

            return bs;
        }
        /// <summary>
        /// 匹配一个步骤
        /// </summary>
        private bool MatchStep(Graph targetGraph, List<SearchStep> searchpath, int stepIndex,SearchState parentBranch)
        {
            SearchStep step = searchpath[stepIndex];

            // Direction is read relative to the step node: if the pattern edge points into
            // StepNode, target edges must point into the begin node too.
            Edge.EdgeDirection stepDirection = step.StepEdge.IsIncoming(step.StepNode)?Edge.EdgeDirection.Incoming:Edge.EdgeDirection.Outgoing;
            
            Node stepBeginNode = null;

            // Example: for the path A-r->B, B-s->C, A-t->D, step 1 starts at B, the previous
            // NextNode, so the parent's node is used. Step 2 starts at A, which differs from C, so
            // A's bound target is looked up in PatternCorrespondents.
            if (stepIndex >= 1)
            {
                SearchStep prevStep = searchpath[stepIndex - 1];

                if (step.StepNode == prevStep.NextNode)
                {
                    stepBeginNode = parentBranch.Node;
                }
                else
                {
                    stepBeginNode = (Node)PatternCorrespondents[step.StepNode.Id];
                }
            }
            else stepBeginNode = parentBranch.Node;

            List<Edge> StepEdges = this.Matcher.FindMatchedEdges(stepBeginNode, step.StepEdge.Ego, stepDirection, step.NextNode,false);

            #region k.d节点支持

            // 自反操作
            List<Edge> symetricInstanceEdges = step.StepEdge.Ego.GetEdges(Context.SpecialNodes.RelationNodeSymmetrical, Edge.EdgeDirection.Outgoing, false);
            // The pattern relation's outgoing edges to RelationNodeSymmetrical are read; for each,
            // target edges for its Incoming node are searched in the reversed direction and added
            // to the candidates.
            if (symetricInstanceEdges != null)
            {
                Edge.EdgeDirection invstepDirection = step.StepEdge.IsIncoming(step.StepNode) ? Edge.EdgeDirection.Outgoing : Edge.EdgeDirection.Incoming;

                for (int j = 0; j < symetricInstanceEdges.Count; j++)
                {
                    Node sym = symetricInstanceEdges[j].Incoming;
                    List<Edge> symInstances = this.Matcher.FindMatchedEdges(stepBeginNode, symetricInstanceEdges[j].Incoming, invstepDirection, step.NextNode, false);
                    StepEdges.AddRange(symInstances);
                }
            }
            #endregion

            bool areAnyMatched = false;
            
            #region 顺次处理与当前模式步骤匹配的边



            for (int k = 0; k < StepEdges.Count; k++)
            {
                #region 信源是否已经授权
                // Target edges whose SourceId is 0 are never filtered here, unlike the start-node
                // check in MatchGraph.
                if (SourceId != 0 &&
                    StepEdges[k].SourceId != 0 &&
                    StepEdges[k].IsAccepted == false &&
                    this.SourceControl.IsEdgeVisible(StepEdges[k].Id, SourceId) == false) continue;
                #endregion

                Edge targetEdge = StepEdges[k];

                Node boundNode = (Node)PatternCorrespondents[step.NextNode.Id];
                // If the next pattern node is already bound, for a cycle or a node reached by an
                // earlier step, only an edge ending at that same target is accepted: with a
                // binding to node 12, an edge ending at node 15 is skipped.
                if (boundNode != null && !boundNode.Id.Equals(targetEdge.GetOtherEnd(stepBeginNode).Id)) continue;

                #region 实例化模式匹配状态
                SearchState childState = InstantiateState(parentBranch, stepBeginNode, step, targetEdge);
                #endregion

                #region 匹配处理

                #region 正常匹配到路径的最后一步,应当记录
                // On the last step the whole chain is a match, so the current bindings and edge
                // chain are snapshotted into a result.
                if (stepIndex == searchpath.Count - 1)
                {
                    MatchedResult mgraph = InstantiateMatchedGraph(childState);                    
                    this.MatchedResults.Add(mgraph);

                    // In One mode the loop stops at the first full match, and each caller level
                    // then breaks as well, leaving at most one result per start node.
                    if (MatchOneOrAll == MatchOneOrAllType.One)
                    {
                        areAnyMatched = true;
                        RevokeState(childState);
                        break;
                    }
                }
                #endregion
                #region 未到达模式中的最后一步
                else
                {
                    #region 更进一步进行匹配
                    // Recursion depth equals the path length; a false return means no counted
                    // match through this edge, and the next candidate edge is tried.
                    bool areAnyNextMatched = MatchStep(targetGraph, searchpath, stepIndex + 1, childState);
                    #endregion

                   
                    if (areAnyNextMatched) areAnyMatched = true;
                    // The binding from this step is revoked before breaking here, so it does not
                    // stay in PatternCorrespondents.
                    if (MatchOneOrAll == MatchOneOrAllType.One && areAnyMatched) { RevokeState(childState); break; }
                }
                #endregion

                
                #endregion

                // Undoes this edge's binding before the next candidate, so it cannot constrain
                // sibling edges.
                RevokeState(childState);

            }
            #endregion

            // At the last step the flag is set only in One mode; in the other modes a match is
            // recorded in MatchedResults while the return value stays false.
            return areAnyMatched;
        }

        /// <summary>
        /// 实例化匹配到的图对象
        /// </summary>
        private MatchedResult InstantiateMatchedGraph(SearchState childstate)
        {
            MatchedResult mgraph = new MatchedResult();
            SearchState gs = childstate;

            // Every current binding becomes a matched node keyed by its pattern id, so bindings A
            // to 12 and B to 15 give two entries, A and B.
            System.Collections.IEnumerator em = this.PatternCorrespondents.GetEnumerator();

            while (em.MoveNext())
            {
                System.Collections.DictionaryEntry dickv = (System.Collections.DictionaryEntry)em.Current;

                mgraph.Subgraph.EnrollNode((Node)dickv.Value);
                mgraph.MatchedNodes.Add(dickv.Key, dickv.Value);
            }

            // Walks from the leaf to the root state, whose Edge is null, collecting one target
            // edge per step keyed by its pattern edge id.
            while (gs.Edge != null)
            {
                // The same target edge may appear twice in one chain, so it is stored by key.
                mgraph.Subgraph.edgesHash[gs.Edge.Id] = gs.Edge;
                mgraph.MatchedEdges.Add(gs.Step.StepEdge.Id, gs.Edge);
                gs = gs.Parent;
            }

            return mgraph;
        }

        


        /// <summary>
        /// Removes the binding this state's step introduced, after checking whether any ancestor
        /// step already owns that pattern node.
        /// </summary>
        private void RevokeState(SearchState state)
        {
            System.Diagnostics.Debug.Assert(state.Step.NextNode != null);
            // Keep a binding made by an earlier step or belonging to this step's begin node.
            if (state.Step.StepNode.Id.Equals(state.Step.NextNode.Id)) return;
            // The walk stops at the root state, which has no Step; the first pattern node is kept
            // through the first step's StepNode and is released by MatchGraph.
            for (SearchState p = state.Parent; p != null && p.Step != null; p = p.Parent)
                if (p.Step.NextNode.Id.Equals(state.Step.NextNode.Id) || p.Step.StepNode.Id.Equals(state.Step.NextNode.Id)) return;
            PatternCorrespondents.Remove(state.Step.NextNode.Id);
        }
    }
}
