using System;
using System.Windows.Forms;
using Telvenex.Mind;
using Semantics.Base;
using SemanticNode = Telvenex.Mind.SemanticNode;
using SemanticNodeCollection = Telvenex.Mind.SemanticNodeCollection;

namespace Pyramid.TELRARA
{
	/// <summary>
	/// The phrases of a parse that no node groups yet, in sentence order: the valid nodes of the
	/// widest positions that cover the sentence from left to right. Checking neighbouring phrases
	/// and choosing "组合" composes them into a new node (CompositeSemanticNodeDlg), which is put
	/// into the position they span (NodeComposistedEvent).
	/// </summary>
	public class SemanticTreeEditControl : SemanticTreeUserControl
	{
		public class NodeComposistedEventArg : EventArgs
		{
			public SemanticNode CompositeNode;
			public SemanticPosition CompositePosition;
			public NodeComposistedEventArg(SemanticNode compositenode, SemanticPosition compositeposition)
			{
				CompositeNode = compositenode;
				CompositePosition = compositeposition;
			}
		}
		public delegate void NodeComposistedEventHandler(SemanticTreeEditControl sender, NodeComposistedEventArg e);
		public event NodeComposistedEventHandler NodeComposistedEvent;

		private TELRARATree Tree;

		public SemanticTreeEditControl()
		{
			ContextMenuStrip = new ContextMenuStrip();
			ContextMenuStrip.Items.Add("组合").Click += new EventHandler(CompositeCheckedNodes);
		}

		public void AnalyzeUngroupedPhrase(TELRARATree tree)
		{
			Tree = tree;
			Nodes.Clear();
			for (int row = 0; row < tree.Dimension; )
			{
				int column = tree.Dimension - 1;
				while (column > row && !HasValidNode(tree[row, column]))
					column--;
				foreach (SemanticNode node in tree[row, column].SemanticNodes)
				{
					if (node.IsValidNode())
						ShowSemanticNode(node, Nodes, 0);
				}
				row = column + 1;
			}
		}

		private static bool HasValidNode(SemanticPosition position)
		{
			if (position == null)
				return false;
			foreach (SemanticNode node in position.SemanticNodes)
				if (node.IsValidNode())
					return true;
			return false;
		}

		private void CompositeCheckedNodes(object sender, EventArgs e)
		{
			SemanticNodeCollection children = new SemanticNodeCollection();
			foreach (TreeNode treenode in Nodes)
			{
				if (treenode.Checked)
					children.Add((SemanticNode)treenode.Tag);
			}
			if (children.Count < 2 || Tree == null)
				return;
			CompositeSemanticNodeDlg dialog = new CompositeSemanticNodeDlg(children);
			if (dialog.ShowDialog(this) != DialogResult.OK)
				return;
			SemanticPosition position = Tree[children[0].Position.Row, children[children.Count - 1].Position.Column];
			position.AddSemanticNode(dialog.CompositeNode);
			ShowSemanticNode(dialog.CompositeNode, Nodes, 0);
			if (NodeComposistedEvent != null)
				NodeComposistedEvent(this, new NodeComposistedEventArg(dialog.CompositeNode, position));
		}
	}
}
