using System;
using System.Drawing;
using System.Windows.Forms;

namespace KnowledgeBase
{
	/// <summary>
	/// Shows one node of a graph: its value, relation (Ego), text and edges, and a text and an HTML
	/// page that describe it. Adding, deleting and accepting an edge are raised as events: the
	/// window that holds the control stores, enrolls or removes the edge. An added edge is already
	/// connected to its two nodes; a deleted one is left connected for the handler to take off.
	/// </summary>
	public class NodeRichControl : UserControl
	{
		public class AddEdgeEventArgs : EventArgs
		{
			public Pyramid.Edge Edge;
			public AddEdgeEventArgs(Pyramid.Edge edge) { Edge = edge; }
		}
		public class DeleteEdgeEventArgs : EventArgs
		{
			public Pyramid.Edge Edge;
			public DeleteEdgeEventArgs(Pyramid.Edge edge) { Edge = edge; }
		}
		public class AcceptEdgeEventArgs : EventArgs
		{
			public Pyramid.Edge Edge;
			public AcceptEdgeEventArgs(Pyramid.Edge edge) { Edge = edge; }
		}
		public delegate void AddEdgeEventHandler(NodeRichControl sender, AddEdgeEventArgs e);
		public delegate void DeleteEdgeEventHandler(NodeRichControl sender, DeleteEdgeEventArgs e);
		public delegate void AcceptEdgeEventHandler(NodeRichControl sender, AcceptEdgeEventArgs e);
		public event AddEdgeEventHandler AddEdgeEvent;
		public event DeleteEdgeEventHandler DeleteEdgeEvent;
		public event AcceptEdgeEventHandler AcceptEdgeEvent;

		private Pyramid.Node Node;
		private bool readOnly;
		private Label labelNode;
		private ToolStrip toolStrip1;
		private ToolStripButton toolStripButtonAdd;
		private ToolStripButton toolStripButtonDelete;
		private ToolStripButton toolStripButtonAccept;
		private TabControl tabControl1;
		private ListView listViewEdges;
		private TextBox textBoxText;
		private TextBox textBoxHtml;

		public NodeRichControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// A read-only control shows the node but offers no edge buttons.
		/// </summary>
		public bool ReadOnly
		{
			get { return readOnly; }
			set
			{
				readOnly = value;
				toolStripButtonAdd.Enabled = toolStripButtonDelete.Enabled = toolStripButtonAccept.Enabled = !value;
			}
		}

		/// <summary>
		/// Lists the node's outgoing edges ("出", to the edge's Incoming node) and then its incoming
		/// ones ("入", from the edge's Outgoing node); a null node clears the control.
		/// </summary>
		public void ShowNode(Pyramid.Node node)
		{
			Node = node;
			listViewEdges.Items.Clear();
			if (node == null)
			{
				labelNode.Text = "";
				return;
			}
			labelNode.Text = node.Value + "  [" + node.Id + "]  " + (node.Ego == null ? "" : node.Ego.Value + "  ") + node.Text;
			foreach (Pyramid.Edge edge in node.OutEdges)
				AddEdgeItem("出", edge, edge.Incoming);
			foreach (Pyramid.Edge edge in node.InEdges)
				AddEdgeItem("入", edge, edge.Outgoing);
		}

		private void AddEdgeItem(string direction, Pyramid.Edge edge, Pyramid.Node peer)
		{
			ListViewItem item = listViewEdges.Items.Add(direction);
			item.SubItems.Add(edge.Value);
			item.SubItems.Add(peer == null ? "" : peer.ToString("H"));
			item.SubItems.Add(edge.IsAccepted.ToString());
			item.Tag = edge;
		}

		public void ShowNodeText(string text)
		{
			textBoxText.Text = text;
		}

		/// <summary>
		/// The HTML is shown as its source.
		/// </summary>
		public void ShowNodeHtml(string html)
		{
			textBoxHtml.Text = html;
		}

		/// <summary>
		/// The relation and then the other node are picked in the concept chooser; the new edge
		/// goes from the shown node to that node.
		/// </summary>
		private void toolStripButtonAdd_Click(object sender, EventArgs e)
		{
			if (Node == null) return;
			try
			{
				IHierarchy chooser = new KnowledgeBase.ConceptionLattice.Ontology();
				Pyramid.Node relation = chooser.ChooseConception("关系");
				if (relation == null) return;
				Pyramid.Node peer = chooser.ChooseConception(Node);
				if (peer == null) return;
				Pyramid.Edge edge = Pyramid.Edge.ConnectNode(Node, relation, peer);
				if (AddEdgeEvent != null)
					AddEdgeEvent(this, new AddEdgeEventArgs(edge));
				ShowNode(Node);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.ToString());
			}
		}

		private void toolStripButtonDelete_Click(object sender, EventArgs e)
		{
			foreach (ListViewItem item in listViewEdges.SelectedItems)
			{
				if (DeleteEdgeEvent != null)
					DeleteEdgeEvent(this, new DeleteEdgeEventArgs((Pyramid.Edge)item.Tag));
			}
			ShowNode(Node);
		}

		private void toolStripButtonAccept_Click(object sender, EventArgs e)
		{
			foreach (ListViewItem item in listViewEdges.SelectedItems)
			{
				if (AcceptEdgeEvent != null)
					AcceptEdgeEvent(this, new AcceptEdgeEventArgs((Pyramid.Edge)item.Tag));
			}
			ShowNode(Node);
		}

		private void InitializeComponent()
		{
			this.labelNode = new Label();
			this.toolStrip1 = new ToolStrip();
			this.toolStripButtonAdd = new ToolStripButton();
			this.toolStripButtonDelete = new ToolStripButton();
			this.toolStripButtonAccept = new ToolStripButton();
			this.tabControl1 = new TabControl();
			this.listViewEdges = new ListView();
			this.textBoxText = new TextBox();
			this.textBoxHtml = new TextBox();
			TabPage tabPageEdges = new TabPage("边");
			TabPage tabPageText = new TabPage("文本");
			TabPage tabPageHtml = new TabPage("HTML");
			this.SuspendLayout();

			this.labelNode.Dock = DockStyle.Top;
			this.labelNode.Height = 20;
			this.labelNode.TextAlign = ContentAlignment.MiddleLeft;

			this.toolStripButtonAdd.Text = "增加边";
			this.toolStripButtonAdd.Click += new EventHandler(this.toolStripButtonAdd_Click);
			this.toolStripButtonDelete.Text = "删除边";
			this.toolStripButtonDelete.Click += new EventHandler(this.toolStripButtonDelete_Click);
			this.toolStripButtonAccept.Text = "接受边";
			this.toolStripButtonAccept.Click += new EventHandler(this.toolStripButtonAccept_Click);
			this.toolStrip1.Items.AddRange(new ToolStripItem[] { this.toolStripButtonAdd, this.toolStripButtonDelete, this.toolStripButtonAccept });

			this.listViewEdges.Dock = DockStyle.Fill;
			this.listViewEdges.View = View.Details;
			this.listViewEdges.FullRowSelect = true;
			this.listViewEdges.Columns.Add("方向", 40);
			this.listViewEdges.Columns.Add("关系", 80);
			this.listViewEdges.Columns.Add("节点", 200);
			this.listViewEdges.Columns.Add("接受", 50);
			tabPageEdges.Controls.Add(this.listViewEdges);

			this.textBoxText.Dock = DockStyle.Fill;
			this.textBoxText.Multiline = true;
			this.textBoxText.ReadOnly = true;
			this.textBoxText.ScrollBars = ScrollBars.Both;
			tabPageText.Controls.Add(this.textBoxText);
			this.textBoxHtml.Dock = DockStyle.Fill;
			this.textBoxHtml.Multiline = true;
			this.textBoxHtml.ReadOnly = true;
			this.textBoxHtml.ScrollBars = ScrollBars.Both;
			tabPageHtml.Controls.Add(this.textBoxHtml);

			this.tabControl1.Dock = DockStyle.Fill;
			this.tabControl1.TabPages.AddRange(new TabPage[] { tabPageEdges, tabPageText, tabPageHtml });

			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.labelNode);
			this.Name = "NodeRichControl";
			this.Size = new Size(400, 240);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
