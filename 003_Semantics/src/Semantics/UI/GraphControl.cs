/*
 * A user control that lists a Graph's nodes and edges in two list views. Assigning Graph clears
 * both lists and, for a non-null graph, calls ShowGraph, which adds one row per node through
 * ShowNode and one per edge through ShowEdge. Each row's Tag keeps its Node or Edge, and the
 * delete handlers read that Tag to remove the object from the graph before removing the row.
 * EdgeItemsHashtable maps edge Id to its row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Pyramid;

namespace Semantics.UI
{
    public partial class GraphControl : UserControl
    {
        public GraphControl()
        {
            InitializeComponent();
        }
        public Graph Graph
        {
            get
            {
                return this.graph;
            }
            set
            {
                // Lists are cleared before assignment, so setting null leaves both views empty.
                this.listViewNodes.Items.Clear();
                this.listViewEdges.Items.Clear();
                this.graph = value;
                if (this.graph != null)
                    this.ShowGraph();
            }
        }
        Graph graph = null;
        /// <summary>
        /// Hashtable.Add throws on a repeated key, so ShowGraph clears this map before each refill.
        /// </summary>
        Hashtable EdgeItemsHashtable = new Hashtable();
        void ShowGraph()
        {
            this.listViewNodes.Items.Clear();
            this.listViewEdges.Items.Clear();
            this.EdgeItemsHashtable.Clear();
            this.listViewNodes.SuspendLayout();
            this.listViewEdges.SuspendLayout();
            // An exception from any node or edge is shown in a message box and ends the fill,
            // keeping the rows already added.
            try
            {
                for (int i = 0; i < this.Graph.Nodes.Count; i++)
                {
                    Node n = this.Graph.Nodes[i];
                    this.ShowNode(n);
                }

                // Edges is walked as an enumerator, so Reset is needed first or a previous pass
                // would leave it already at the end.
                this.Graph.Edges.Reset();
                while (this.Graph.Edges.MoveNext())
                {
                    this.ShowEdge(this.Graph.Edges.Current);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return;
            }
            this.listViewNodes.ResumeLayout();
            this.listViewEdges.ResumeLayout();
        }

        /// <summary>
        /// Members follow the order of the sub-items ShowNode adds; EGO is the column that holds
        /// Class.
        /// </summary>
        enum NodeColumn
        {
            ID,
            TEXT,
            EGO,
            ISACCEPTED,
            SOURCEID,
        };
        void ShowNode(Node conception)
        {
            ListViewItem item = this.listViewNodes.Items.Add(conception.Id.ToString());
            ListViewItem.ListViewSubItem sub = item.SubItems.Add(conception.ToString("%T(%V)"));
            // The Tag text is appended directly to the formatted text, with no separator.
            if (null != conception.Tag)
                sub.Text += conception.Tag;
            if (null != conception.Class)
                item.SubItems.Add(conception.Class.ToString());
            else
                item.SubItems.Add("");
            item.SubItems.Add(conception.IsAccepted.ToString());
            item.SubItems.Add(conception.SourceId.ToString());

            item.Tag = (Node)conception;
        }
        enum EdgeColumn
        {
            ID,
            OUTGOING,
            RELATION,
            INCOMING,
            ISACCEPTED,
            SOURCEID,
        };
        void ShowEdge(Edge connection)
        {
            // Edges with Id 0 get no row and no map entry.
            if (connection.Id == 0)
                return;
            ListViewItem item = this.listViewEdges.Items.Add(connection.Id.ToString());
            // The endpoint's Id is appended with no separator, so an endpoint with Id 7 shows its
            // formatted text followed by "7".
            item.SubItems.Add(connection.Outgoing.ToString("%T(%V)") + connection.Outgoing.Id);
            item.SubItems.Add(connection.Class.Value);
            item.SubItems.Add(connection.Incoming.ToString("%T(%V)") + connection.Incoming.Id);
            item.SubItems.Add(connection.IsAccepted.ToString());
            item.SubItems.Add(connection.SourceId.ToString());
            item.Tag = (Edge)connection;
            try
            {
                // A duplicate edge Id makes Add throw; the rethrow reaches ShowGraph's catch.
                this.EdgeItemsHashtable.Add(connection.Id, item);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private void toolStripMenuItemAddNode_Click(object sender, EventArgs e)
        {
        }

        private void ToolStripMenuItemDeleteNode_Click(object sender, EventArgs e)
        {
            if (this.listViewNodes.SelectedIndices.Count == 0)
                return;
            try
            {
                // The node is removed from Graph.Nodes before its row, so if removal throws, the
                // row stays listed.
                Node node = (Node)this.listViewNodes.SelectedItems[0].Tag;

                this.Graph.Nodes.Remove(node);
                this.listViewNodes.Items.RemoveAt(this.listViewNodes.SelectedIndices[0]);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.ToString());
            }
        }
        private void toolStripMenuItemDeleteEdge_Click(object sender, EventArgs e)
        {
            // The list view is the control that opened the context menu that owns the clicked
            // item.
            ListView listView = (ListView)((ContextMenuStrip)((ToolStripMenuItem)sender).Owner).SourceControl;
            if (listView.SelectedIndices.Count == 0)
                return;

            try
            {
                Edge connection = (Edge)listView.SelectedItems[0].Tag;
                // Graph, map and row are updated in that order; a failure in RemoveEdge leaves
                // both the map entry and the row in place.
                this.graph.RemoveEdge(connection);
                this.EdgeItemsHashtable.Remove(connection.Id);
                listView.Items.RemoveAt(listView.SelectedIndices[0]);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.ToString());
            }
        }
    }
}
