/*
 * Opens a fixed-size 420 by 300 window titled with the node's ToString, filled by a read-only
 * NodeRichControl that shows the node.
 */
using System.Windows.Forms;

namespace Pyramid.SN
{
    /// <summary>
    /// Shows one node and its edges, read only.
    /// </summary>
    public class NodeInfoForm : Form
    {
        public NodeInfoForm(Node node)
        {
            Text = node.ToString();
            ClientSize = new System.Drawing.Size(420, 300);
            KnowledgeBase.NodeRichControl control = new KnowledgeBase.NodeRichControl();
            control.Dock = DockStyle.Fill;
            control.ReadOnly = true;
            control.ShowNode(node);
            Controls.Add(control);
        }
    }
}
