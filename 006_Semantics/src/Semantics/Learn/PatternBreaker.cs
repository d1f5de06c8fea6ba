/*
 * Restructures semantic nodes by grouping their children according to patterns. The constructor
 * takes a fixed list of core patterns from the given pattern set. BreakDownCascade walks the tree
 * children first and sends each node with three or more children to BreakDownSingleLevel. That
 * method tries core patterns at each start position among the children. It then matches the full
 * set exactly against a list that also holds the core match and its conception node. Each core
 * match and the outer pattern chosen for it go to the inherited SplitNode.
 */
using System.Collections.Generic;

using Telvenex.Mind.Pattern;

using KnowledgeBase.Pattern;

using Semantics.Base;
using Pyramid;
using Pyramid.Learn;
using Telvenex.Mind;
using SemanticNode = Telvenex.Mind.SemanticNode;

namespace Semantics.Learn
{
	/// <summary>
	/// Summary description for PatternBreaker.
	/// </summary>
	internal class PatternBreaker : PatternSplitter
	{
		private SemanticPatternSet PatternSet;
		private SemanticPatternSet CorePatternSet;
		
		public PatternBreaker(SemanticPatternSet patternset): base(patternset)
		{
			PatternSet = patternset;
			CorePatternSet = LoadCorePatternSet();
		}

		private SemanticPatternSet LoadCorePatternSet()
		{
			SemanticPatternSet ret = new SemanticPatternSet();
			// Pairs of conception and pattern text passed to GetPattern; every pair must exist in
			// the supplied set, which the debug assertion checks.
			string[][] patternTypes = new string[][]{	new string[]{"[行为]", "[属性]-[行为]"},
													new string[]{"[行为]", "[行为]-[时态助词]"},
													new string[]{"事件", "区域-事件"},
													new string[]{"[事物]", "[属性]-[事物]"},
													new string[]{"[事物]", "ADJP-[事物]"},
													new string[]{"IP", "[事物]-[行为]"},
													new string[]{"[行为]", "PP_LOC-[行为]"},
													new string[]{"[行为]", "[行为]-[副词]"},
													new string[]{"[行为]", "PP_BNF-[行为]"},
													new string[]{"[行为]", "PP_DIR-[行为]"},
													new string[]{"[行为]", "PP_MNR-[行为]"},
													new string[]{"[行为]", "PP_PRP-[行为]"}};
			for (int i = 0; i < patternTypes.GetLength(0); i++)
			{
				SemanticPattern pat = PatternSet.GetPattern(patternTypes[i][0], patternTypes[i][1]);
				System.Diagnostics.Debug.Assert(pat != null);
				ret.EnrollPattern(pat);	
			}

			return ret;
		}

		public void BreakDownCascade(SemanticNode original)
		{
			// Children are broken down before their parent, so the parent's split sees subtrees
			// that have already been restructured.
			foreach (SemanticConnection conn in original.Children)
			{
				if (conn.Child.Children.Count > 0)
					BreakDownCascade(conn.Child);
			}

			// Nodes with fewer than three children are left as they are.
			if (original.Children.Count >= 3)
				BreakDownSingleLevel(original);
		}

		public void BreakDownSingleLevel(SemanticNode original)
		{
			PatternMatcher corepatmatcher = new PatternMatcher(CorePatternSet);
			PatternMatcher patmatcher = new PatternMatcher(PatternSet);

			INodeList children = new SemanticChildNodeList(original);

			// The last child is never used as a start position.
			for (int subnodestart = 0; subnodestart < children.Count - 1; subnodestart ++)			
			{
				INodeList subnodelist = new SubNodeList(children, subnodestart);

				List<SemanticPattern> coremats = corepatmatcher.Match(subnodelist, PatternMatcher.MatchMode.Begin);

				for (int j = 0; j < coremats.Count; j ++)
				{
					SemanticPattern mat = coremats[j];		

					// Built from the children, the start position, the number of roles in the core
					// match and the core pattern's conception node; the full pattern set must
					// match this list exactly.
					INodeList omittedsublist = new NodeOmitter(children, subnodestart, mat.Roles.Length, mat.ConceptionNode);

					List<SemanticPattern> mats = patmatcher.Match(omittedsublist, PatternMatcher.MatchMode.Exact);

					SemanticPattern highpat = null;
					// When several patterns match, the last one that has instances (instance-pattern
					// edges coming in from its instances) wins; highpat stays null if none has one.
					for (int i = 0; i < mats.Count; i++)
					{
						List<Edge> es = ((Node)mats[i]).GetEdges(Context.SpecialNodes.RelationNodeInstance_Pattern, Edge.EdgeDirection.FromTail, false);
						if (es != null && es.Count > 0)
						{
							highpat = mats[i];
						}
					}
					// SplitNode is called once for every core match, even when highpat is null;
					// Role holds the start position of the match.
					PatternCollocation col = new PatternCollocation();
					col.Role = subnodestart;
					col.PatternHigh = highpat;
					col.PatternLow = mat;
					SplitNode(original, col);
				}
			}
		}
	}
}
