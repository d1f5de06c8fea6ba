using System.Collections.Generic;
using System.Windows.Forms;
using Telvenex.Mind;
using Telvenex.Mind.Pattern;

namespace KnowledgeBase.Pattern
{
	/// <summary>
	/// The search tree of a pattern set (SemanticPatternSet.PatternTree): one tree node per role
	/// node, each labelled with its node and the pattern that ends there; each Tag holds its
	/// PatternTreeNode. The tree follows the set's inserts and removals.
	/// </summary>
	public class PatternTreeControl : TreeView
	{
		private SemanticPatternSet patternSet;

		public SemanticPatternSet PatternSet
		{
			get { return patternSet; }
			set
			{
				if (patternSet != null)
					patternSet.PatternTreeNodeEvent -= new PatternTreeNode.PatternTreeNodeEventHandler(patternSet_PatternTreeNodeEvent);
				patternSet = value;
				if (patternSet != null)
					patternSet.PatternTreeNodeEvent += new PatternTreeNode.PatternTreeNodeEventHandler(patternSet_PatternTreeNodeEvent);
				ShowPatternTree();
			}
		}

		private void ShowPatternTree()
		{
			Nodes.Clear();
			if (patternSet == null) return;
			BeginUpdate();
			foreach (PatternTreeNode node in patternSet.PatternTree.Values)
				ShowPatternTreeNode(node, Nodes);
			EndUpdate();
		}

		private void ShowPatternTreeNode(PatternTreeNode node, TreeNodeCollection treenodes)
		{
			string text = node.Node.ToString();
			if (node.Pattern != null)
				text += ":" + node.Pattern.ToString();
			else if (node.AmbiguousPatterns.Count > 0)
				text += " (" + node.AmbiguousPatterns.Count + ")";
			TreeNode treenode = treenodes.Add(text);
			treenode.Tag = node;
			foreach (PatternTreeNode child in node.Children.Values)
				ShowPatternTreeNode(child, treenode.Nodes);
		}

		private void patternSet_PatternTreeNodeEvent(object sender, PatternTreeNode patternTreeNode, PatternTreeNode.PatternTreeNodeEventType eventType)
		{
			ShowPatternTree();
		}
	}
}
