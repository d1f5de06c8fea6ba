/*
 * Lets the user pick one of several candidate SemanticNodes. Each candidate is drawn as a
 * top-level tree, and selecting any tree node shows its details alongside. OK accepts only a root
 * node, storing its Tag in SelectedNode with DialogResult.OK. Candidates is set in the
 * constructor, before Load reads it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Semantics.Base;
using SemanticNode = Telvenex.Mind.SemanticNode;

namespace Semantics.UI
{
    public partial class SelectSemanticNodeDlg : Form
    {
        public SelectSemanticNodeDlg(List<SemanticNode> candidates)
        {
            Candidates = candidates;
            InitializeComponent();
        }

        public SemanticNode SelectedNode;
        public List<SemanticNode> Candidates;

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void SelectSemanticNodeDlg_Load(object sender, EventArgs e)
        {
            for (int i = 0; i < Candidates.Count; i++ )
            {
                // Each candidate is added at the top level with level argument 0, so the roots are
                // exactly the candidates.
                semanticTreeEditControl1.ShowSemanticNode(Candidates[i], semanticTreeEditControl1.Nodes, 0);
            }
            semanticTreeEditControl1.ExpandAll();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (semanticTreeEditControl1.SelectedNode == null)
            {
                MessageBox.Show(this, "请选择！");
                return;
            }

            // A child node is refused, so SelectedNode is always one of the candidate roots.
            if (semanticTreeEditControl1.SelectedNode.Parent != null)
            {
                MessageBox.Show(this, "请选择根节点！");
                return;
            }

            SelectedNode = (SemanticNode)semanticTreeEditControl1.SelectedNode.Tag;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void semanticTreeEditControl1_DoubleClick(object sender, EventArgs e)
        {
        }

        private void semanticTreeEditControl1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Casts the selected tree node's Tag straight to SemanticNode for the detail panel.
            semanticNodeDetailControl1.SemanticNode = (SemanticNode)semanticTreeEditControl1.SelectedNode.Tag;
        }
    }
}
