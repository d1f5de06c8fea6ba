using System;
using System.Drawing;
using System.Windows.Forms;
using Pyramid;

namespace KnowledgeBase
{
    /// <summary>
    /// Shows one node: its value, text and class, its edges, and a text and an HTML explanation
    /// that the window sets. Edge changes are raised as events and left to the window, which owns
    /// the graph and the store; the control itself changes nothing but the edge ends it connects.
    /// </summary>
    public class NodeRichControl : UserControl
    {
        public class AddEdgeEventArgs : EventArgs
        {
            public Edge Edge;
            public AddEdgeEventArgs(Edge edge) { Edge = edge; }
        }
        public class DeleteEdgeEventArgs : EventArgs
        {
            public Edge Edge;
            public DeleteEdgeEventArgs(Edge edge) { Edge = edge; }
        }
        public class AcceptEdgeEventArgs : EventArgs
        {
            public Edge Edge;
            public AcceptEdgeEventArgs(Edge edge) { Edge = edge; }
        }
        public delegate void AddEdgeEventHandler(NodeRichControl sender, AddEdgeEventArgs e);
        public delegate void DeleteEdgeEventHandler(NodeRichControl sender, DeleteEdgeEventArgs e);
        public delegate void AcceptEdgeEventHandler(NodeRichControl sender, AcceptEdgeEventArgs e);

        public event AddEdgeEventHandler AddEdgeEvent;
        public event DeleteEdgeEventHandler DeleteEdgeEvent;
        public event AcceptEdgeEventHandler AcceptEdgeEvent;

        private Node Node;
        private Label labelNode = new Label();
        private ListView listViewEdges = new ListView();
        private ToolStrip toolStripAdd = new ToolStrip();
        private ToolStripTextBox toolStripTextBoxRelation = new ToolStripTextBox();
        private ToolStripTextBox toolStripTextBoxPeer = new ToolStripTextBox();
        private ToolStripButton toolStripButtonAddEdge = new ToolStripButton("添加边");
        private ContextMenuStrip contextMenuStripEdges = new ContextMenuStrip();
        private TabControl tabControl = new TabControl();
        private TextBox textBoxText = new TextBox();
        private TextBox textBoxHtml = new TextBox();

        public NodeRichControl()
        {
            labelNode.Dock = DockStyle.Top;
            labelNode.AutoSize = true;

            toolStripTextBoxRelation.ToolTipText = "关系";
            toolStripTextBoxPeer.ToolTipText = "节点";
            toolStripButtonAddEdge.Click += toolStripButtonAddEdge_Click;
            toolStripAdd.Items.AddRange(new ToolStripItem[] { toolStripTextBoxRelation, toolStripTextBoxPeer, toolStripButtonAddEdge });
            toolStripAdd.Dock = DockStyle.Top;

            contextMenuStripEdges.Items.Add("删除边", null, toolStripMenuItemDeleteEdge_Click);
            contextMenuStripEdges.Items.Add("接受边", null, toolStripMenuItemAcceptEdge_Click);

            listViewEdges.View = View.Details;
            listViewEdges.FullRowSelect = true;
            listViewEdges.Dock = DockStyle.Fill;
            listViewEdges.Columns.Add("Outgoing", 100);
            listViewEdges.Columns.Add("Relation", 80);
            listViewEdges.Columns.Add("Incoming", 100);
            listViewEdges.Columns.Add("Accepted", 60);
            listViewEdges.ContextMenuStrip = contextMenuStripEdges;

            textBoxText.Multiline = textBoxHtml.Multiline = true;
            textBoxText.ReadOnly = textBoxHtml.ReadOnly = true;
            textBoxText.ScrollBars = textBoxHtml.ScrollBars = ScrollBars.Vertical;
            textBoxText.Dock = textBoxHtml.Dock = DockStyle.Fill;
            textBoxText.Name = "textBoxText";
            textBoxHtml.Name = "textBoxHtml";
            TabPage pageEdges = new TabPage("关系");
            pageEdges.Controls.Add(listViewEdges);
            pageEdges.Controls.Add(toolStripAdd);
            TabPage pageText = new TabPage("文本");
            pageText.Controls.Add(textBoxText);
            TabPage pageHtml = new TabPage("HTML");
            pageHtml.Controls.Add(textBoxHtml);
            tabControl.TabPages.AddRange(new TabPage[] { pageEdges, pageText, pageHtml });
            tabControl.Dock = DockStyle.Fill;

            Controls.Add(tabControl);
            Controls.Add(labelNode);
        }

        /// <summary>
        /// A read-only control offers no edge changes.
        /// </summary>
        public bool ReadOnly
        {
            get { return !toolStripAdd.Visible; }
            set
            {
                toolStripAdd.Visible = !value;
                listViewEdges.ContextMenuStrip = value ? null : contextMenuStripEdges;
            }
        }

        public void ShowNode(Node node)
        {
            Node = node;
            labelNode.Text = node.Id + ": " + node.Value + (node.Text == null ? "" : "(" + node.Text + ")")
                + (node.Ego == null ? "" : " " + node.Ego.Value);
            listViewEdges.Items.Clear();
            foreach (Edge edge in node.OutEdges)
                ShowEdge(edge);
            foreach (Edge edge in node.InEdges)
                ShowEdge(edge);
        }

        private void ShowEdge(Edge edge)
        {
            ListViewItem item = listViewEdges.Items.Add(edge.Outgoing.ToString());
            item.SubItems.Add(edge.Value);
            item.SubItems.Add(edge.Incoming.ToString());
            item.SubItems.Add(edge.IsAccepted.ToString());
            item.Tag = edge;
        }

        public void ShowNodeText(string text)
        {
            textBoxText.Text = text;
        }

        public void ShowNodeHtml(string html)
        {
            textBoxHtml.Text = html;
        }

        private void toolStripMenuItemDeleteEdge_Click(object sender, EventArgs e)
        {
            if (listViewEdges.SelectedItems.Count == 0 || DeleteEdgeEvent == null)
                return;
            DeleteEdgeEvent(this, new DeleteEdgeEventArgs((Edge)listViewEdges.SelectedItems[0].Tag));
            ShowNode(Node);
        }

        private void toolStripMenuItemAcceptEdge_Click(object sender, EventArgs e)
        {
            if (listViewEdges.SelectedItems.Count == 0 || AcceptEdgeEvent == null)
                return;
            AcceptEdgeEvent(this, new AcceptEdgeEventArgs((Edge)listViewEdges.SelectedItems[0].Tag));
            ShowNode(Node);
        }

        /// <summary>
        /// The new edge goes out of the shown node; the relation and the other end are found by
        /// value in the loaded ontology.
        /// </summary>
        private void toolStripButtonAddEdge_Click(object sender, EventArgs e)
        {
            if (Node == null)
                return;
            Graph ontology = Reference.KnowledgeSet == null ? null : Reference.KnowledgeSet.Ontology;
            Node relation = ontology == null ? null : ontology.ResolveNode(toolStripTextBoxRelation.Text.Trim());
            Node peer = ontology == null ? null : ontology.ResolveNode(toolStripTextBoxPeer.Text.Trim());
            if (relation == null || peer == null)
            {
                MessageBox.Show(this, "找不到关系或节点!");
                return;
            }
            Edge edge = Edge.ConnectNode(Node, relation, peer);
            if (AddEdgeEvent != null)
                AddEdgeEvent(this, new AddEdgeEventArgs(edge));
            ShowNode(Node);
        }
    }
}
