using System.Windows.Forms;
using Semantics.Base;

namespace Pyramid.TELRARA
{
	/// <summary>
	/// Shows a position of the chart: its span and words, and its semantic nodes.
	/// </summary>
	public class SemanticPositionDialog : Form
	{
		public SemanticPositionDialog(SemanticPosition position)
		{
			Text = position.ToString();
			SemanticTreeUserControl tree = new SemanticTreeUserControl();
			tree.Dock = DockStyle.Fill;
			foreach (Telvenex.Mind.SemanticNode node in position.SemanticNodes)
				tree.ShowSemanticNode(node, tree.Nodes, 0);
			Controls.Add(tree);
		}
	}
}
