using System.Collections.Generic;
using KnowledgeBase;
using KnowledgeBase.Pattern;
using Pyramid;
using Telvenex.Mind;
using Semantics.Base;
using SemanticNode = Telvenex.Mind.SemanticNode;

namespace KnowledgeBase.Pattern
{
	class Calibrator
	{
		private KnowledgeSet KnowledgeSet;
		
		public Calibrator (KnowledgeSet knowledgeset)
		{
			this.KnowledgeSet = knowledgeset;
		}

		/* Semantic calibration */
		private void CalibrateInstance (SemanticNode instance)
		{
			// Depth-first: each child's subtree is calibrated before the connection leading to it.
			foreach (SemanticConnection child_con in instance.Children)
			{
				// Calibrate child. 
				CalibrateInstance (child_con.Child);
				// Calibrate child connection. 
				CalibrateSemanticConnection (child_con);
			}
		}

		#region Calibration assistance
		/// <summary>
		/// Look up the semantic role that the child connection plays in its parent's pattern. 
		/// </summary>
		/// <param name="childcon"></param>
		private void CalibrateSemanticConnection (SemanticConnection childcon)
		{
			SemanticRole semRole = childcon.Parent.Pattern.Roles[childcon.Role];
		}

		#endregion
		
		private void Chart (SemanticNode instance, Node node)
		{
			// Nodes with no semantic roles registered are skipped without charting.
			if (this.KnowledgeSet.PatternSet.NodeSemanticRoles.ContainsKey (node.Id))
			{
				SortedList<long, SemanticRole> semRoles = this.KnowledgeSet.PatternSet.NodeSemanticRoles [node.Id];
				foreach (System.Collections.Generic.KeyValuePair<long, SemanticRole> kvp in semRoles)
				{
					SemanticRole role = kvp.Value;
					Chart (instance, role);
				}
			}
		}
		
		private void Chart (SemanticNode instance, SemanticRole role)
		{
			// 分析顺序模式里的先后关系。 
			List<SemanticNode> prevSemNodes = GetPreviousNodes (instance);
			
		}
		
		/// <summary>
		/// Get all nodes in sn patterns previous to the semantic node, to whom have direct relations 
		/// from their parent nodes. 
		/// </summary>
		/// <param name="semanticnode"></param>
		/// <returns></returns>
		private List<SemanticNode> GetPreviousNodes (SemanticNode semanticnode)
		{
			List<SemanticNode> prevNodeList = new List<SemanticNode> ();
			
			// Only the first parent is considered, so the node must have at least one parent.
			SemanticConnection semcon = semanticnode.Parents[0];
			// Role 0 is the first child position, which has no preceding sibling, so the list
			// stays empty.
			if (semcon.Role == 0)
				return prevNodeList;
			
			// Role is used as the child's index among its parent's children; the sibling just
			// before it is the starting node.
			SemanticNode prevnode = semcon.Parent.Children[semcon.Role - 1].Child;
			prevNodeList.Add (prevnode);
			
			// Get the sn nodes lead by the previous nodes. 
			while (prevnode.Children.Count > 0)
			{
				// Descends through the last child each time, so the list runs from the preceding
				// sibling down to a leaf.
				prevnode = prevnode.Children[prevnode.Children.Count - 1].Child;
				prevNodeList.Add(prevnode);
			}
			
			return prevNodeList;
		}
}
}
