/*
 * This TreeView shows a concept and each of its ancestors as root nodes. Under each root,
 * attribute names appear as children, and each attribute value is expanded below its name along
 * with its own ancestor chain; set members are expanded the same way. Concept nodes keep their
 * Conception in Tag, and IsOnPath compares those tags up the branch so a concept already shown
 * above is not expanded again. Image index 1 marks concept nodes and index 2 marks attribute
 * nodes.
 */
using System.Windows.Forms;
using System.Drawing;
using Semantics.Base;
using System.ComponentModel;
using Semantics.Data;

namespace Semantics.TELRARA
{
    public class ConceptionUserControl : TreeView
    {
        private ImageList imageList1;
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose(); 
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConceptionUserControl));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "GRAPH14.ICO");
            this.imageList1.Images.SetKeyName(1, "NOTE04.ICO");
            this.imageList1.Images.SetKeyName(2, "TaskType.gif");
            // 
            // ConceptionUserControl
            // 
            this.ImageIndex = 0;
            this.ImageList = this.imageList1;
            this.SelectedImageIndex = 0;
            this.ResumeLayout(false);
        }

        public ConceptionUserControl()
        {
            this.InitializeComponent();
        }

        public void ShowConception(Conception conception)
        {
            // Clearing first means each call replaces the whole tree instead of appending to it.
            this.Nodes.Clear();

            // Walks the Parent links, so a concept with two ancestors gives three sibling root
            // nodes.
            for (Conception c = conception; c != null; c = c.Parent)
            {
                this.ShowConception(c, this.Nodes);
            }

        }
        private void ShowConception(Conception c, TreeNodeCollection parenttreenodes)
        {

            TreeNode treenode = parenttreenodes.Add(c.ToString());
            treenode.Tag = c;
            treenode.ImageIndex = 1;
            foreach (ConceptionAttribute attribute in c.Attributes)
            {
                TreeNode childnode = treenode.Nodes.Add(attribute.Name);
                // This Tag holds the attribute node itself, not a Conception, so IsOnPath can only
                // stop on concept nodes.
                childnode.Tag = childnode;
                childnode.ImageIndex = 2;
                // An attribute value and every ancestor of it are expanded recursively, except a
                // concept already shown on the path to this node.
                for (Conception c1 = attribute.Value; c1 != null; c1 = c1.Parent)
                {
                    if (!IsOnPath(treenode, c1))
                    {
                        this.ShowConception(c1, childnode.Nodes);
                    }
                }
            }

            // Each member gets its own "[Member]" node, and the member and its ancestors are
            // expanded under it. No IsOnPath check is made here.
            if (c is ConceptionSet)
            {
                for (int n = 0; n < ((ConceptionSet)c).Members.Count; n++)
                {
                    TreeNode membernode = treenode.Nodes.Add("[Member]");
                    for (Conception c1 = ((ConceptionSet)c).Members[n]; c1 != null; c1 = c1.Parent)
                    {
                        this.ShowConception(c1, membernode.Nodes);
                    }
                }
            }

            treenode.ExpandAll();
        }

        /// <summary>
        /// Climbs from the given node to the root, comparing each Tag to the concept by reference.
        /// It returns false once it passes the root.
        /// </summary>
        private static bool IsOnPath(TreeNode node, Conception c)
        {
            for (TreeNode n = node; n != null; n = n.Parent)
            {
                if (object.ReferenceEquals(n.Tag, c))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
