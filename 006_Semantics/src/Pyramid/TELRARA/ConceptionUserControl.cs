/*
 * Displays a Conception and its chain of parents as a tree. Each concept becomes a node that
 * carries the concept in its Tag, with child nodes for its attributes and, for sets, for its
 * members. Attribute values and members are each shown together with their parents, recursing into
 * each one, and an attribute value already tagged on the path above is skipped.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telvenex.Mind;

namespace Pyramid.TELRARA
{
	public class ConceptionUserControl : TreeView
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ImageList imageList1;

		#region Public Methods

		public ConceptionUserControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public void ShowConception(Conception conception)
		{
			Nodes.Clear();
			// Each concept in the parent chain becomes a separate root node, starting with the
			// given one.
			for (Conception c = conception; c != null; c = c.Parent)
				ShowConception(c, Nodes);
		}

		#endregion

		#region Private Methods

		private void ShowConception(Conception c, TreeNodeCollection parenttreenodes)
		{
			TreeNode treenode = parenttreenodes.Add(c.ToString());
			treenode.Tag = c;
			// Index 1 selects the second image in imageList1, and attribute nodes use index 2.
			treenode.ImageIndex = 1;
			foreach (ConceptionAttribute ca in c.Attributes)
			{
				TreeNode attrnode = treenode.Nodes.Add(ca.Name);
				attrnode.Tag = attrnode;
				attrnode.ImageIndex = 2;
				for (Conception vc = ca.Value; vc != null; vc = vc.Parent)
				{
					// A concept already shown on the path to this node is not expanded again.
					if (!IsOnPath(treenode, vc))
						ShowConception(vc, attrnode.Nodes);
				}
			}
			if (c is ConceptionSet)
			{
				for (int i = 0; i < ((ConceptionSet) c).Members.Count; i++)
				{
					TreeNode membernode = treenode.Nodes.Add("[Member]");
					for (Conception mc = ((ConceptionSet) c).Members[i]; mc != null; mc = mc.Parent)
					{
						ShowConception(mc, membernode.Nodes);
					}
				}
			}
			// Expands this node and every node beneath it.
			treenode.ExpandAll();
		}

		private static bool IsOnPath(TreeNode node, Conception c)
		{
			// Walks up from the node to the root, comparing Tags by reference, so an equal but
			// distinct concept does not count.
			for (TreeNode n = node; n != null; n = n.Parent)
			{
				if (object.ReferenceEquals(n.Tag, c))
					return true;
			}
			return false;
		}

		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConceptionUserControl));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer) (resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "GRAPH14.ICO");
			this.imageList1.Images.SetKeyName(1, "NOTE04.ICO");
			this.imageList1.Images.SetKeyName(2, "TaskType.gif");
			this.ImageIndex = 0;
			this.ImageList = this.imageList1;
			this.SelectedImageIndex = 0;
			this.ResumeLayout(false);
		}

		#endregion
	}
}
