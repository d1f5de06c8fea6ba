using System.Windows.Forms;
using Telvenex.Mind;

namespace Pyramid.TELRARA
{
    /// <summary>
    /// Shows a semantic tree: each node with its value and conception, its children below it.
    /// </summary>
    public class SemanticTreeUserControl : TreeView
    {
        private SemanticNode rootNode;
        public int SentenceId = -1;
        public bool ReadOnly = true;
        /// <summary>
        /// Lets a tree node be dragged out of the control, carrying its semantic node.
        /// </summary>
        public bool AllowDragAway = false;

        public SemanticNode RootNode
        {
            get { return rootNode; }
            set
            {
                rootNode = value;
                Nodes.Clear();
                if (value != null)
                    ShowSemanticNode(value, Nodes, 0);
                ExpandAll();
            }
        }

        public void ShowSemanticNode(SemanticNode node, TreeNodeCollection nodes, int depth)
        {
            TreeNode item = nodes.Add(node.Value + (node.Conception == null ? "" : "/" + node.Conception.Value));
            item.Tag = node;
            foreach (SemanticConnection child in node.Children)
                ShowSemanticNode(child.Child, item.Nodes, depth + 1);
        }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);
            if (AllowDragAway)
                DoDragDrop(((TreeNode)e.Item).Tag, DragDropEffects.Copy);
        }
    }
}
