using System;
using System.Drawing;
using System.Windows.Forms;

namespace KnowledgeBase.UI
{
	/// <summary>
	/// A node's fields in a dialog of their own (EdgeDialog opens one for each end of its edge).
	/// </summary>
	public class NodeDialog : Form
	{
		private Pyramid.NodeControl nodeControl1;

		public NodeDialog(Pyramid.Node node)
		{
			this.nodeControl1 = new Pyramid.NodeControl();
			this.nodeControl1.Dock = DockStyle.Fill;
			this.nodeControl1.Node = node;
			this.ClientSize = new Size(200, 130);
			this.Controls.Add(this.nodeControl1);
			this.Name = "NodeDialog";
			this.Text = node == null ? "" : node.Value;
		}
	}
}
