using System.Windows.Forms;
using Semantics.Base;

namespace Semantics.FENSALIX
{
	/// <summary>
	/// A cell of the chart: its elements, each with the rule that made it and its children.
	/// </summary>
	public class PositionDialog : Form
	{
		public PositionDialog(Position position)
		{
			Text = "(" + position.Row + "," + position.Column + ")";
			TreeView tree = new TreeView();
			tree.Dock = DockStyle.Fill;
			foreach (Element element in position.Elements)
				Show(element, tree.Nodes);
			tree.ExpandAll();
			Controls.Add(tree);
		}

		private static void Show(Element element, TreeNodeCollection nodes)
		{
			TreeNode node = nodes.Add(element + (element.Rule == null ? "" : "  " + element.Rule));
			node.Tag = element;
			foreach (Element child in element.Children)
				Show(child, node.Nodes);
		}
	}
}
