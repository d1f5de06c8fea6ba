using System.Collections.Generic;
using System.Collections;
using Semantics.Base;
using Semantics.Graphs;

namespace Semantics.Graphs {
    class GraphNavigator : MindObject {
        public class NodeNotFoundWarning : MindObject.Warning {
            public Node Node;
            public NodeNotFoundWarning(string message,Node node) : base(message) {
                Node=node;
            }
        }


        /// <summary>
        /// Returns the steps in depth-first order; the list is empty when no edge from the start
        /// node reaches an unvisited node.
        /// </summary>
        public List<SearchStep> Navigate(Graph sn, Node startnode) {
            List<SearchStep> retvalue = new List<SearchStep>();
            Hashtable vistedNodes = new Hashtable();

            this.Navigate(sn, 
                            vistedNodes, 
                            startnode, 
                            retvalue,
                            0);
            return retvalue;
        }

        private void Navigate(Graph sn, 
                               Hashtable vistedNodes,
                               Node startnode,
                               List<SearchStep> searchPath,
                               int deepth) {
            // Nodes are compared by Id, so a node reached through several edges is expanded only
            // once.
            if (vistedNodes[startnode.Id] != null) {
                return;
            }

            // The node is marked before its edges are walked, so a cycle leading back here stops
            // at the check above.
            vistedNodes.Add(startnode.Id, startnode);

            int count=0;

            IEnumerator<Edge> edges=new GraphNodeEdgesEnumerator(sn,startnode);
            while(edges.MoveNext()) {
                SearchStep parentStep=null;
                // After backtracking, the last recorded step may belong to an earlier branch, not
                // to this node.
                if (searchPath.Count>0)
                    parentStep=searchPath[searchPath.Count-1];

                SearchStep enrolledstep=this.GetEdgeEnrolledStep(parentStep,edges.Current);
                if (enrolledstep!=null) {
                    continue;
                }

                SearchStep step=new SearchStep();
                step.StepEdge=edges.Current;
                step.StepNode=startnode;
                step.NextNode=step.StepEdge.GetOtherEnd(startnode);

                // This is to prevent adding two different search path for one single node.
                if (vistedNodes[step.NextNode.Id]==null) {
                    // StepIndex matches the step's position in the list, so the first step is 0,
                    // the next 1, and so on.
                    step.StepIndex=searchPath.Count;
                    searchPath.Add(step);

                    this.Navigate(sn, 
                                  vistedNodes, 
                                  step.NextNode,
                                  searchPath,
                                  deepth+1);
                }
                count++;
            }
        }

        private SearchStep GetEdgeEnrolledStep(SearchStep parentstep,Edge edge) {
            SearchStep curstep=parentstep;

            while(curstep!=null) {
                if (curstep.StepEdge==edge) {
                    return curstep;
                }
                curstep=curstep.ParentStep;
            }

            return null;
        }

        /// <summary>
        /// This method is not applicable for GraphNavigator objects.
        /// </summary>
        public void Reset() {
            // Do nothing.
        }

    }
}
