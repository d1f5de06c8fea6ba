using System.Drawing;
using System.Windows.Forms;
using Pyramid.TELRARA;

namespace Semantics.TELRARA
{
	/// <summary>
	/// Shows a semantic node with its subtree, read-only (the bridge's ShowSemanticNodeDialog).
	/// </summary>
	public class SemanticNodeDlg : Form
	{
		public SemanticNodeDlg(Telvenex.Mind.SemanticNode semanticnode)
		{
			Text = semanticnode.ToString();
			ClientSize = new Size(400, 300);
			SemanticTreeUserControl tree = new SemanticTreeUserControl();
			tree.Dock = DockStyle.Fill;
			tree.ReadOnly = true;
			tree.RootNode = semanticnode;
			Controls.Add(tree);
		}
	}
}
