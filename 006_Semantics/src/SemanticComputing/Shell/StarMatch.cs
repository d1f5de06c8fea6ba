/*
 * Finds the nodes of a hierarchy that satisfy every edge of a semantic star pattern.
 * MatchSemanticStar walks the subtree under each child of the star's center depth first through
 * MatchChild. At each node, MatchFirstEdge and MatchNextEdge bind the pattern edges in order, each
 * to a different edge of that node, and backtrack through a chain of MatchState records. A node is
 * appended to results once every pattern edge is bound. The results field is replaced at the start
 * of each MatchSemanticStar call and filled by the recursive helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Semantics;
using KnowledgeBase;
using Pyramid;
using Telvenex.Mind;

namespace SemanticComputing.Shell
{
	/// <summary>
	/// One step of a partial match: PatternEdge is bound to TargetEdge, and ParentState links back
	/// to the earlier bindings. Level counts the pattern edges bound so far, so it is also the
	/// index of the next pattern edge to try.
	/// </summary>
	internal class MatchState
	{
		public Edge PatternEdge;
		public Edge TargetEdge;
		public int Level;
		public MatchState ParentState;
		public MatchState(Edge patternedge)
		{
			PatternEdge = patternedge;
		}
		/// <summary>
		/// Walks the whole ParentState chain, so a node edge already bound to an earlier pattern
		/// edge is not reused.
		/// </summary>
		public bool IsEdgeComsumed(Edge edge)
		{
			for (MatchState ms = this; ms != null; ms = ms.ParentState)
			{
				if (ms.TargetEdge == edge)
				{
					return true;
				}
			}
			return false;
		}
	}
	public class StarMatch
	{
		private KnowledgeSet KnowledgeSet;
		private Matcher Matcher;
		private List<Node> results;
		public StarMatch(KnowledgeSet knowledgeset)
		{
			KnowledgeSet = knowledgeset;
			// The Matcher is built once from the knowledge set's ontology and is used for
			// transitive edge classes.
			Matcher = new Matcher(KnowledgeSet.Ontology);
		}
		/// <summary>
		/// Returns the nodes that matched; the list is created anew on each call.
		/// </summary>
		public List<Node> MatchSemanticStar(SemanticStar star)
		{
			results = new List<Node>();
			for (int i = 0; i < star.Center.Children.Count; i++)
			{
				MatchChild(star, star.Center.Children[i].Outgoing);
			}
			return results;
		}
		private List<Node> MeetFirstCondition(SemanticStar conditions)
		{
			Edge firstitem = conditions.Edges[0];
			Edge.EdgeDirection direction = firstitem.GetEdgeDirection(conditions.Center);
			List<Node> candidatenodes = new List<Node>();
			// Collects the outgoing ends of the incoming edges of the first condition's class at
			// that condition's Incoming node.
			List<Edge> firstedges = firstitem.Incoming.GetEdges(firstitem.Class, Edge.EdgeDirection.Incoming, false);
			for (int i = 0; i < firstedges.Count; i++)
			{
				candidatenodes.Add(firstedges[i].Outgoing);
			}
			return candidatenodes;
		}
		private void MatchNextEdge(List<Node> candidateNodes, SemanticStar conditions, int conditionIndex)
		{
			Edge curItem = conditions.Edges[conditionIndex];
			Edge.EdgeDirection direc = curItem.GetEdgeDirection(conditions.Center);
			// Walks backwards so that RemoveAt does not shift entries not yet checked.
			for (int index = candidateNodes.Count - 1; index >= 0; index--)
			{
				if (!MeetCondition(candidateNodes[index], curItem, direc))
				{
					candidateNodes.RemoveAt(index);
					continue;
				}
			}
			// Recursion stops after the last condition or as soon as no candidates remain.
			if (conditionIndex == conditions.Edges.Count - 1)
				return;
			if (candidateNodes.Count > 0)
				MatchNextEdge(candidateNodes, conditions, conditionIndex + 1);
		}
		private bool MeetCondition(Node candidate, Edge condition, Edge.EdgeDirection direction)
		{
			// For a transitive class, any edge of that class in the given direction that passes
			// MatchTransitive is enough. A null edge list fails.
			if (KnowledgeSet.Ontology.IsTransitive(condition))
			{
				List<Edge> edges = candidate.GetEdges(condition.Class, direction, false);
				if (edges == null)
					return false;
				for (int i = 0; i < edges.Count; i++)
				{
					Hashtable ignoreedges = new Hashtable();
					if (Matcher.MatchTransitive(edges[i], condition))
					{
						return true;
					}
				}
				return false;
			}
			else
			{
				return candidate.GetEdge(condition.Class, direction, condition.Incoming) != null;
			}
		}

		private bool MatchFirstEdge(SemanticStar star, Node current)
		{
			MatchState firststate = new MatchState(star.Edges[0]);
			// The direction comes from whether the pattern edge enters the star's center.
			Edge.EdgeDirection direction = (firststate.PatternEdge.IsIncoming(star.Center)) ? Edge.EdgeDirection.Incoming : Edge.EdgeDirection.Outgoing;
			List<Edge> candidateedges = current.GetEdges(firststate.PatternEdge.Class, direction, false);
			if (candidateedges == null)
				return false;
			for (int k = 0; k < candidateedges.Count; k++)
			{
				Edge candidateedge = candidateedges[k];
				if (MatchEdge(candidateedge, firststate.PatternEdge))
				{//Match One Condition
					firststate.TargetEdge = candidateedge;
					firststate.Level = 1;
					// A one-edge pattern is complete right after its first binding.
					if (star.Edges.Count > 1)
					{
						if (MatchNextEdge(star, current, firststate))
							return true;
					}
					else
					{
						this.results.Add(current);
						return true;
					}
				}
			}
			return false;
		}
		private bool MatchNextEdge(
			SemanticStar star,
			Node targetnode,
			MatchState parentstate)
		{
			// The parent's Level selects the next pattern edge. For example, a parent at Level 1
			// tries star.Edges[1], and the new state becomes Level 2, which completes a two-edge
			// pattern.
			MatchState currentstate = new MatchState(star.Edges[parentstate.Level]);
			Edge.EdgeDirection direction = (currentstate.PatternEdge.IsIncoming(star.Center)) ? Edge.EdgeDirection.Incoming : Edge.EdgeDirection.Outgoing;
			List<Edge> candidateedges = targetnode.GetEdges(currentstate.PatternEdge.Class, direction, false);
			if (candidateedges == null)
				return false;
			for (int i = 0; i < candidateedges.Count; i++)
			{
				Edge candidatedge = candidateedges[i];
				if (parentstate.IsEdgeComsumed(candidatedge))
				{
					continue;
				}
				if (MatchEdge(candidatedge, currentstate.PatternEdge))
				{
					currentstate.TargetEdge = candidatedge;
					currentstate.Level = parentstate.Level + 1;
					currentstate.ParentState = parentstate;
					// It returns on the first complete binding, so each call adds targetnode at
					// most once.
					if (currentstate.Level == star.Edges.Count)
					{
						this.results.Add(targetnode);
						return true;
					}
					//Continue
					if (MatchNextEdge(star, targetnode, currentstate))
						return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Tries the pattern on this node first, then on each descendant reached through Children.
		/// </summary>
		private void MatchChild(SemanticStar star, Node current)
		{
			MatchFirstEdge(star, current);
			if (current.Children != null)
			{
				for (int i = 0; i < current.Children.Count; i++)
				{
					MatchChild(star, current.Children[i].Outgoing);
				}
			}
		}
		/// <summary>
		/// The candidate's Outgoing end and its class must be subsumed by the pattern's through Is.
		/// After that, transitive classes defer to the Matcher, and other classes need the Incoming
		/// end to be subsumed too.
		/// </summary>
		private bool MatchEdge(Edge candidateEdge, Edge patternEdge)
		{
			if (!candidateEdge.Outgoing.Is(patternEdge.Outgoing))
				return false;
			if (!candidateEdge.Class.Is(patternEdge.Class))
				return false;
			if (KnowledgeSet.Ontology.IsTransitive(patternEdge.Class))
			{
				return Matcher.MatchTransitive(candidateEdge, patternEdge);
			}
			else
			{
				return candidateEdge.Incoming.Is(patternEdge.Incoming);
			}
		}
	}


}
