/*
 * Walks a Graph depth-first from a start node and records every edge that leads to an unvisited
 * node as a SearchStep, in visiting order. Visited nodes are kept in a Hashtable keyed by node Id
 * and shared across the recursion, so each node is expanded at most once. SearchState describes a
 * tree of states with parent and child links and is not used by the walk itself.
 * NodeNotFoundWarning carries the node that a lookup failed to find.
 */
using System.Collections.Generic;
using System.Collections;
using Telvenex.Mind;
using MindObject = Semantics.Base.MindObject;

namespace Pyramid.Graphs
{
	class SearchState
	{
		public SearchState Parent;
		public Node Node;
		public Edge Edge;
		public SearchStep Step;
		public bool IsLastStep=false;
		public List<SearchState> Children=new List<SearchState>();
	}

	/// <summary>
	///概念浏览器，从指定概念出发在语义网络中进行深度优先搜索
	/// </summary>
	class GraphNavigator:MindObject
	{
		/// <summary>
		/// 搜索全部概念树
		/// </summary>
		/// <param name="startnode">指定的初始概念</param>
		public List<SearchStep> Navigate(Graph sn,Node startnode)
		{
			List<SearchStep> searchResult=new List<SearchStep>();
			//在搜索树中已经访问过的概念
			Hashtable vistedNodes=new Hashtable();
			Navigate(sn,vistedNodes,startnode,searchResult,0);
			return searchResult;
		}
	
		private void Navigate(Graph sn,Hashtable vistedNodes,Node startnode,List<SearchStep> searchPath, int deepth)
		{
			// Returning on a visited Id is what ends recursion on cyclic graphs.
			if(vistedNodes[startnode.Id]!=null)
				return;
			vistedNodes.Add(startnode.Id,startnode);
			IEnumerator<Edge> edges=new GraphNodeEdgesEnumerator(sn,startnode);
			while(edges.MoveNext())
			{
				SearchStep step=null;
				if(searchPath.Count>0)
				{
					step=searchPath[searchPath.Count-1];
					// Skips an edge already used by the last recorded step or by any step reached
					// through its ParentStep chain.
					SearchStep enrolledStep=GetEdgeEnrolledStep(step,edges.Current);
					if(enrolledStep!=null)
					{
						continue;
					}
				}
				SearchStep newstep=new SearchStep();
				newstep.StepEdge=edges.Current;
				newstep.StepNode=startnode;
				newstep.NextNode=newstep.StepEdge.GetOtherEnd(startnode);
				// A step is recorded and followed only when the far end has not been visited, so
				// StepIndex equals the step's position in the list.
				if(vistedNodes[newstep.NextNode.Id]==null)
				{
					newstep.StepIndex=searchPath.Count;
					searchPath.Add(newstep);
					Navigate(sn,vistedNodes,newstep.NextNode,searchPath,deepth+1);

				}
			}
		}

		private SearchStep GetEdgeEnrolledStep(SearchStep parentstep,Edge edge)
		{
			SearchStep step=parentstep;
			while(step!=null)
			{
				if(step.StepEdge==edge)
				{
					return step;
				}
				step=step.ParentStep;
			}
			return null;
		}
		public void Reset()
		{
		}
		public class NodeNotFoundWarning:Warning
		{
			public Node Node;
			public NodeNotFoundWarning(string message,Node node):base(message)
			{
				Node=node;
			}
		}
	}
}
