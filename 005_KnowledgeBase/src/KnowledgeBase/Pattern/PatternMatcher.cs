/*
 * Finds the semantic patterns whose per-position categories fit a node list by walking
 * PatternSet.PatternTree one level per list position. At each position the node and each of its
 * ancestors through Parent are tried as keys, so a pattern written for a broader category also
 * matches a more specific node. MatchMode decides whether patterns are collected at every matched
 * depth or only at the last position.
 */
using System;
using System.Collections.Generic;
using Pyramid;
using Telvenex.Mind;
using Telvenex.Mind.Pattern;

namespace KnowledgeBase.Pattern
{
	/// <summary>
	/// PatternMatcher 模式匹配器的摘要说明。
	/// </summary>
	public class PatternMatcher
	{
		public enum MatchMode
		{
			/// <summary> 部分匹配 </summary>
			PartMatch,
			/// <summary> 完全匹配 </summary>
			FullMatch,
			/// <summary>
			/// These aliases share the values of PartMatch and FullMatch.
			/// </summary>
			Begin = PartMatch,
			Exact = FullMatch
		}
		private SemanticPatternSet PatternSet;
		public PatternMatcher(SemanticPatternSet patternset)
		{
			PatternSet = patternset;
		}

		/// <summary>
		/// 逐个匹配节点类别
		/// </summary>
		/// <param name="nodelist"></param>
		/// <returns></returns>
		public List<SemanticPattern> Match(INodeList nodelist, MatchMode matchmode)
		{
			List<SemanticPattern> matchedpatterns = new List<SemanticPattern>();
			Node node = nodelist[0];
			if(node == null) throw new ArgumentNullException("A node in NodeList is null!");
			while(node != null)
			{
				// Root keys of the pattern tree are matched against the first node and its
				// ancestors; deeper positions start at index 1.
				if(PatternSet.PatternTree.ContainsKey(node.Id))
				{
					PatternTreeNode patternTreeNode = PatternSet.PatternTree[node.Id];
					Match(matchedpatterns,patternTreeNode,nodelist,1, matchmode);
				}
				node = node.Parent;
			}
			return matchedpatterns;
		}

		/// <summary>
		/// 匹配节点类别
		/// </summary>
		/// <param name="matchedpatterns"></param>
		/// <param name="parentTreeNode"></param>
		/// <param name="nodelist"></param>
		/// <param name="role"></param>
		private void Match(List<SemanticPattern> matchedpatterns, PatternTreeNode parentTreeNode, INodeList nodelist,int role, MatchMode matchmode)
		{
			for(Node node = nodelist[role]; node != null; node = node.Parent)
			{
				if(parentTreeNode.Children.ContainsKey(node.Id))
				{
					PatternTreeNode childTreeNode = parentTreeNode.Children[node.Id];
					// Example with three nodes: PartMatch collects at positions 1 and 2, FullMatch
					// only at position 2. With EnableAmbiguity every ambiguous pattern of the tree
					// node is added, otherwise only its single Pattern when one is set, and there
					// is no duplicate check.
					if(role == nodelist.Count - 1 || matchmode == MatchMode.PartMatch)
					{
						if(PatternSet.EnableAmbiguity) matchedpatterns.AddRange(childTreeNode.AmbiguousPatterns);
						else 
						{
							if(childTreeNode.Pattern != null) matchedpatterns.Add(childTreeNode.Pattern);
						}
					}
					if(childTreeNode.Children.Count > 0 && role < nodelist.Count - 1)
					{
						Match(matchedpatterns,childTreeNode,nodelist,role + 1, matchmode);
					}
				}
			}
		}
	}
}
