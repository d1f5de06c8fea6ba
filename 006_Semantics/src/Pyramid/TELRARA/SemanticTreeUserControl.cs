using System;
using System.Windows.Forms;
using Telvenex.Mind;

namespace Pyramid.TELRARA
{
	/// <summary>
	/// A tree view of semantic nodes: each node with its children under it, labelled by the role
	/// they take. Selecting a node raises NodeSelectedEvent, double-clicking a top node chooses it
	/// (SemanticNodeChosenEvent), and unless ReadOnly the context menu calibrates the selected node
	/// (SemanticNodeEvent).
	/// </summary>
	public class SemanticTreeUserControl : TreeView
	{
		public class NodeSelectedEventArgs : EventArgs
		{
			public SemanticNode SelectedNode;
			public NodeSelectedEventArgs(SemanticNode selectednode)
			{
				SelectedNode = selectednode;
			}
		}
		public delegate void NodeSelectedEventHandler(SemanticTreeUserControl sender, NodeSelectedEventArgs e);
		public event NodeSelectedEventHandler NodeSelectedEvent;

		public class SemanticNodeChosenEventArgs : EventArgs
		{
			public SemanticNode ChoseNode;
			public SemanticNodeChosenEventArgs(SemanticNode chosenode)
			{
				ChoseNode = chosenode;
			}
		}
		public delegate void SemanticNodeChosenEventHandler(SemanticTreeUserControl sender, SemanticNodeChosenEventArgs e);
		public event SemanticNodeChosenEventHandler SemanticNodeChosenEvent;

		public enum SemanticNodeEventType
		{
			Caliberate
		}
		public delegate void SemanticNodeEventHandler(SemanticNode semanticnode, SemanticNodeEventType eventtype);
		public event SemanticNodeEventHandler SemanticNodeEvent;

		public int SentenceId = -1;
		public bool AllowDragAway;
		private bool readOnly = true;
		private SemanticNode rootNode;
		private ContextMenuStrip contextMenu = new ContextMenuStrip();

		public SemanticTreeUserControl()
		{
			ToolStripItem caliberate = contextMenu.Items.Add("校准");
			caliberate.Click += new EventHandler(caliberate_Click);
		}

		private void caliberate_Click(object sender, EventArgs e)
		{
			if (SelectedNode != null && SelectedNode.Tag is SemanticNode && SemanticNodeEvent != null)
				SemanticNodeEvent((SemanticNode)SelectedNode.Tag, SemanticNodeEventType.Caliberate);
		}

		/// <summary>
		/// A read-only view has no context menu.
		/// </summary>
		public bool ReadOnly
		{
			get { return readOnly; }
			set
			{
				readOnly = value;
				ContextMenuStrip = value ? null : contextMenu;
			}
		}

		/// <summary>
		/// The tree shows this node (nothing for null).
		/// </summary>
		public SemanticNode RootNode
		{
			get { return rootNode; }
			set
			{
				rootNode = value;
				Nodes.Clear();
				if (value != null)
				{
					ShowSemanticNode(value, Nodes, 0);
					ExpandAll();
				}
			}
		}

		/// <summary>
		/// Adds the node (at the depth given) and its subtree to the tree nodes and gives back the
		/// node's tree node; the image tells the node's state (Reference.GetSemanticNodeImage).
		/// </summary>
		public TreeNode ShowSemanticNode(SemanticNode node, TreeNodeCollection treenodes, int depth)
		{
			return ShowSemanticNode(node, null, treenodes, depth);
		}

		private TreeNode ShowSemanticNode(SemanticNode node, SemanticConnection connection, TreeNodeCollection treenodes, int depth)
		{
			string text = node.Value + "/" + (node.Conception == null ? "" : node.Conception.Value);
			if (node.Pattern != null)
				text += " (" + node.Pattern.PatternId + ") " + node.Possibility;
			if (connection != null && connection.Attribute != null)
				text = connection.Attribute + ": " + text;
			TreeNode treenode = treenodes.Add(text);
			treenode.Tag = node;
			treenode.ImageIndex = treenode.SelectedImageIndex = Reference.GetSemanticNodeImage(node);
			foreach (SemanticConnection child in node.Children)
				ShowSemanticNode(child.Child, child, treenode.Nodes, depth + 1);
			return treenode;
		}

		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			base.OnAfterSelect(e);
			if (NodeSelectedEvent != null && e.Node.Tag is SemanticNode)
				NodeSelectedEvent(this, new NodeSelectedEventArgs((SemanticNode)e.Node.Tag));
		}

		protected override void OnNodeMouseDoubleClick(TreeNodeMouseClickEventArgs e)
		{
			base.OnNodeMouseDoubleClick(e);
			if (SemanticNodeChosenEvent != null && e.Node.Parent == null && e.Node.Tag is SemanticNode)
				SemanticNodeChosenEvent(this, new SemanticNodeChosenEventArgs((SemanticNode)e.Node.Tag));
		}

		protected override void OnItemDrag(ItemDragEventArgs e)
		{
			base.OnItemDrag(e);
			if (AllowDragAway && ((TreeNode)e.Item).Tag is SemanticNode)
				DoDragDrop(((TreeNode)e.Item).Tag, DragDropEffects.Copy);
		}
	}
}
