/*
 * Shows a Graph of nodes and edges in two list views, a semantic tree tab and a network drawing
 * tab, and lets the user add, delete, accept and search entries. ShowGraph fills both lists from
 * Graph and records each edge row in EdgeItemsHashtable by edge Id, which DeleteEdge later uses to
 * find the row to drop. When Memory is set, new nodes and edges are stored there first, so they
 * carry the stored Id before being enrolled in Graph and listed. Choosing an ontology in the
 * toolbar replaces Graph, clears the drawn flag and refills the lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Semantics.Chunk;
using Semantics.Brain;


using Semantics.Base;
using Semantics.Knowledge;
using Semantics.TELRARA;
using Semantics;
using KnowledgeBase;
using KnowledgeBase.Pattern;
using Semantics.Middle;

namespace Semantics.SN
{
    public partial class SemanticNetworkForm : Form
    {
        /// <summary>
        /// The network on display; the ontology combo box replaces it, so handlers read the field
        /// each time rather than keeping a copy.
        /// </summary>
        private Graph Graph;
        /// <summary>
        /// When set before Load, ShowGraph makes it the semantic tree root and shows its Conception
        /// in the side panel; left null, that tab stays as the designer set it.
        /// </summary>
        public SemanticNode SemanticNode;
        /// <summary>
        /// Row matched by the last search, so repeating the same search continues from the row
        /// after it.
        /// </summary>
        ListViewItem SearchedItem;
        /// <summary>
        /// Optional store; the one-argument constructor leaves it null, and then new items get no
        /// stored Id and both accept menu items return at once.
        /// </summary>
        private Memory Memory;

        /// <summary>
        /// Same order as ShowConception adds sub-items, so ISACCEPTED is sub-item 3, the index the
        /// node accept handler writes.
        /// </summary>
        private enum NodeColumn
        {
            ID,
            TEXT,
            EGO,
            ISACCEPTED,
            SOURCEID,
        }

        /// <summary>
        /// Same order as ShowConnection adds sub-items, so ISACCEPTED is sub-item 4, the index the
        /// edge accept handler writes.
        /// </summary>
        private enum EdgeColumn
        {
            ID,
            OUTGOING,
            RELATION,
            INCOMING,
            ISACCEPTED,
            SOURCEID,
        }



        /// <summary>
        /// Edge Id to list row. Hashtable.Add throws on a repeated key, so two edges sharing an Id
        /// cannot both be listed; ShowGraph clears it before refilling.
        /// </summary>
        private Hashtable EdgeItemsHashtable = new Hashtable();

        public SemanticNetworkForm(Graph sn)
        {
            InitializeComponent();
            Graph = sn;

        }

        public SemanticNetworkForm(Graph sn, Memory memory)
        {
            InitializeComponent();
            Graph = sn;
            Memory = memory;

        }

       
        /// <summary>
        /// Fills the lists once when the form first loads.
        /// </summary>
        private void RetrieveForm_Load(object sender, EventArgs e)
        {
            ShowGraph();
        }

        /// <summary>
        /// Clears the lists and the row map first, so it can be rerun after Graph is replaced. The
        /// edge loop relies on Graph.Edges handing back the same enumerator each time; Reset
        /// rewinds it from any earlier pass.
        /// </summary>
        private void ShowGraph()
        {
            listViewConceptions.Items.Clear();
            listViewEdges.Items.Clear();
            EdgeItemsHashtable.Clear();
            //Update the view of nodes and edges
            listViewConceptions.SuspendLayout();
            listViewEdges.SuspendLayout();
            try
            {
                for (int i = 0; i < Graph.Nodes.Count; i++)
                {
                    Node node = Graph.Nodes[i];
                    ShowConception(node);
                }
                Graph.Edges.Reset();
                while (Graph.Edges.MoveNext())
                {
                    ShowConnection(Graph.Edges.Current);
                }

                if (SemanticNode != null)
                {
                    semanticTreeUserControl2.RootNode = SemanticNode;
                    semanticNodeUserControl1.ShowConception(SemanticNode.Conception);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
                return;
            }
            listViewConceptions.ResumeLayout();
            listViewEdges.ResumeLayout();
        }
        /// <summary>
        /// Cleared when the ontology changes, so the next visit to the network tab draws the new
        /// Graph.
        /// </summary>
        bool Visaulized = false;
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The network is drawn on the first selection of tab index 2 after Graph is set.
                // Later visits reuse that drawing.
                if (tabControl1.SelectedIndex == 2 && !Visaulized)
                {
                    semanticWebVisualControl1.ShowSemanticNetwork(Graph);
                    Visaulized = true;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
            }
        }

        /// <summary>
        /// Adds one row: Id, display text with the node's Tag appended, class, accepted flag and
        /// source Id. The row's Tag keeps the Node so handlers can get back from a selected row to
        /// the node.
        /// </summary>
        private void ShowConception(Node conception)
        {
            ListViewItem item = listViewConceptions.Items.Add(conception.Id.ToString());
            ListViewItem.ListViewSubItem subItem = item.SubItems.Add(conception.ToString("%T(%V)"));
            if (conception.Tag  != null) subItem.Text += conception.Tag;

            // An empty sub-item when there is no class keeps the accepted and source values in
            // their own columns.
            if (conception.Class != null )
                item.SubItems.Add(conception.Class.ToString()); 
            else
                item.SubItems.Add("");

            item.SubItems.Add(conception.IsAccepted.ToString());
            item.SubItems.Add(conception.SourceId.ToString());
            item.Tag = conception;
        }

        /// <summary>
        /// Edge properties are read through a Node cast. Edges with Id 0 are skipped, so they get
        /// no row and no entry in EdgeItemsHashtable.
        /// </summary>
        private void ShowConnection(Edge connection)
        {
            if (((Node)connection).Id == 0) return;

            ListViewItem item = listViewEdges.Items.Add(((Node)connection).Id.ToString());
            // The endpoint's Id is appended directly after its text, with no separator.
            item.SubItems.Add(connection.Outgoing.ToString("%T(%V)") + connection.Outgoing.Id);

            item.SubItems.Add(((Node)connection).Class.Value);
            item.SubItems.Add(connection.Incoming.ToString("%T(%V)") + connection.Incoming.Id);
            item.SubItems.Add(((Node)connection).IsAccepted.ToString());
            item.SubItems.Add(((Node)connection).SourceId.ToString());
            item.Tag = connection;

            try
            {
                // A repeated Id makes Add throw; the exception goes on to the caller, which in
                // ShowGraph lands in its message box.
                EdgeItemsHashtable.Add(((Node)connection).Id, item);
            }
            catch ( Exception err)
            {
                throw err;
            }


        }


        /// <summary>
        /// Stores the node before enrolling and listing it, so the row shows the Id returned by
        /// Memory rather than the dialog's.
        /// </summary>
        private void toolStripButtonNewNode_Click(object sender, EventArgs e)
        {
            try
            {
                SNNodeForm sNNodeForm = new SNNodeForm(this.Graph);

                if ( sNNodeForm.ShowDialog () == DialogResult.OK )
                {
                    if ( Memory != null )
                        sNNodeForm.Node.Id = Memory.StoreNode( sNNodeForm.Node, -1);

                    this.Graph.EnrollNode(sNNodeForm.Node);

                    ShowConception(sNNodeForm.Node);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(this, err.ToString());
            }

        }

        /// <summary>
        /// Needs exactly two selected nodes; SelectedItems[0] becomes the outgoing end and
        /// SelectedItems[1] the incoming end.
        /// </summary>
        private void toolStripButtonNewEdge_Click(object sender, EventArgs e)
        {
            if (listViewConceptions.SelectedItems.Count != 2)
            {
                MessageBox.Show("请选择关系的两个节点!");
                return;
            }

            Node sourceConception = (Node)listViewConceptions.SelectedItems[0].Tag;
            Node destConception = (Node)listViewConceptions.SelectedItems[1].Tag;

            Semantics.SNEdgeForm sNEdgeForm = new Semantics.SNEdgeForm(sourceConception, destConception);


            if (sNEdgeForm.ShowDialog() == DialogResult.OK)
            {
                if (Memory != null)
                    ((Node)sNEdgeForm.Edge).Id = Memory.StoreRelation(sNEdgeForm.Edge , 1);

                // The graph gets a new edge built by ConnectNode. It takes the stored Id and is the
                // edge the list row carries.
                Edge edge = Semantics.Edge.ConnectNode(sNEdgeForm.Edge.Outgoing, ((Node)sNEdgeForm.Edge).Class, sNEdgeForm.Edge.Incoming);
                ((Node)edge).Id = ((Node)sNEdgeForm.Edge).Id;
                this.Graph.EnrollEdge(edge);

                ShowConnection(edge);
            }

        }

        /// <summary>
        /// Passes the form's Text as the first argument together with the current Graph.
        /// </summary>
        private void toolStripButtonSaveAsPattern_Click(object sender, EventArgs e)
        {
            try
            {
                KnowledgeBase.Pattern.CoSNPattern coSNPattern = new CoSNPattern();
                coSNPattern.SaveSNPattern(Text, this.Graph);

            }
            catch ( Exception err)
            {
                MessageBox.Show(this, err.ToString());
            }
        }



        private void listViewConceptions_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowCurrentConception();
        }

        /// <summary>
        /// Only the first selected row is shown; errors from the node control or the explanation
        /// appear in a message box instead of escaping the selection event.
        /// </summary>
        private void ShowCurrentConception()
        {

            if (listViewConceptions.SelectedItems.Count == 0) return;

            Node conception = (Node)listViewConceptions.SelectedItems[0].Tag;
            try
            {
                nodeControl1.ShowNode(conception);
                ExplainNode(conception);
            }
            catch (Exception err)
            {
                MessageBox.Show(this, err.ToString());
            }
        }

        /// <summary>
        /// Both panes are blanked first, so if serializing or traveling throws, the previous node's
        /// text does not stay on screen. The node is serialized into root semantic nodes using the
        /// shared KnowledgeSet, then a Traveler over this Graph renders them as plain text and as
        /// HTML.
        /// </summary>
        private void ExplainNode(Node node)
        {
            nodeControl1.ShowNodeText("");
            nodeControl1.ShowNodeHtml("");
            Semantics.SNLG.Serializer serializer = new Semantics.SNLG.Serializer ( KnowledgeBase.Reference.KnowledgeSet  );
            List<SemanticNode> RootNodes = serializer.Serialize(node);

            Traveler traveler = new Traveler( this.Graph );
            nodeControl1.ShowNodeText(traveler.Travel (RootNodes  ));
            nodeControl1.ShowNodeHtml(traveler.MakeHtml( RootNodes ));
        }

        /// <summary>
        /// Finds rows whose node Value equals the trimmed text exactly. With matches at rows 1 and
        /// 3 of five, clicks select row 1, then row 3; a third click scans row 4, finds nothing and
        /// selects row 3 again.
        /// </summary>
        private void toolStripButtonSearch_Click(object sender, EventArgs e)
        {

            toolStripTextBoxSearch.Text = toolStripTextBoxSearch.Text.Trim();

            if (toolStripTextBoxSearch.Text.Length == 0) return;

            int i = 0;
            if (SearchedItem != null)
            {
                // A changed search text drops the last hit, so the scan restarts at row 0.
                if (((Node)SearchedItem.Tag).Value != toolStripTextBoxSearch.Text)
                {
                    SearchedItem = null;
                }
                else
                {
                    i = SearchedItem.Index + 1;
                }
            }

            for (; i < listViewConceptions.Items.Count; i++  )
            {
                ListViewItem item = listViewConceptions.Items[i];
                Node conception = (Node)item.Tag;
                if (conception.Value == toolStripTextBoxSearch.Text)
                {
                    item.Selected = true;
                    listViewConceptions.EnsureVisible(item.Index);
                    SearchedItem = item;
                    return;
                }
            }

            // The loop ends with i equal to the row count whenever no match was returned, so this
            // keeps the last hit selected and in view.
            if (i == listViewConceptions.Items.Count && SearchedItem != null )
            {
                SearchedItem.Selected = true;
                listViewConceptions.EnsureVisible(SearchedItem.Index);
            }
        }

        /// <summary>
        /// Opens a modal info dialog for the first selected node.
        /// </summary>
        private void listViewConceptions_DoubleClick(object sender, EventArgs e)
        {
            if (listViewConceptions.SelectedItems.Count == 0) return;


            Node conception = (Node)listViewConceptions.SelectedItems[0].Tag;

            NodeInfoForm nodeInfoForm = new NodeInfoForm(conception);
            nodeInfoForm.ShowDialog(this);
        }

        private void ToolStripMenuItemOpenNode_Click(object sender, EventArgs e)
        {

        }

        private void toolStripMenuItemAddNode_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Deletes the first selected node's row from the Nodes table through a new Memory
        /// instance, whether or not the Memory field is set, then removes it from Graph and the
        /// list. The edge list is not refreshed here.
        /// </summary>
        private void ToolStripMenuItemDeleteNode_Click(object sender, EventArgs e)
        {
            if (listViewConceptions.SelectedIndices.Count == 0 ) return;
            try
            {
                Node node = (Node)listViewConceptions.SelectedItems[0].Tag;

                Memory memory = new Memory();

                memory.ExecuteSql("DELETE FROM [Knowledge].[Nodes] WHERE NodeId=" + node.Id);
               
                
                this.Graph.Nodes.Remove(node);
                listViewConceptions.Items.RemoveAt(listViewConceptions.SelectedIndices[0]);

            }
            catch ( Exception err)
            {
                MessageBox.Show(this, err.ToString());
            }
        }

        private void toolStripMenuItemOpenEdge_Click(object sender, EventArgs e)
        {

        }

        private void toolStripMenuItemAddEdge_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The list is taken from the context menu's SourceControl rather than by name; only the
        /// first selected edge is deleted.
        /// </summary>
        private void toolStripMenuItemDeleteEdge_Click(object sender, EventArgs e)
        {
            ListView listView = (ListView)((ContextMenuStrip)((ToolStripMenuItem)sender).Owner).SourceControl;

            if (listView.SelectedIndices.Count == 0 ) return ;
            try
            {
                Edge edge = (Edge)listView.SelectedItems[0].Tag;

                DeleteEdge(edge);
            }
            catch ( Exception err)
            {
                MessageBox.Show(this, err.ToString());
            }
        }

        /// <summary>
        /// Shared by the context menu and the node control's delete event. The row is looked up by
        /// edge Id in EdgeItemsHashtable, so the edge passed in must carry the Id it was listed
        /// under.
        /// </summary>
        private void DeleteEdge(Edge edge)
        {
            if (Memory != null)
                Memory.ExecuteSql("DELETE FROM [Knowledge].[Edges] WHERE EdgeId=" + ((Node)edge).Id);
            this.Graph.RemoveEdge(edge );

            ListViewItem item = (ListViewItem)EdgeItemsHashtable[((Node)edge).Id] ;
            listViewEdges.Items.Remove(item);
        }

        private void nodeControl1_DeleteEdgeEvent(NodeRichControl sender, NodeRichControl.DeleteEdgeEventArgs e)
        {
            DeleteEdge(e.Edge );
        }

        private void listViewEdges_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Marks every selected edge accepted in Memory and sets sub-item 4 (ISACCEPTED) to "true".
        /// </summary>
        private void ToolStripMenuItemAcceptEdge_Click(object sender, EventArgs e)
        {
            if (Memory == null) return;
            foreach (ListViewItem item in listViewEdges.SelectedItems)
            {
                Memory.AcceptEdge((Edge)item.Tag, true);
                item.SubItems[4].Text = "true";
            }
        }

        /// <summary>
        /// Marks every selected node accepted in Memory and sets sub-item 3 (ISACCEPTED) to "true".
        /// </summary>
        private void ToolStripMenuItemAcceptNode_Click(object sender, EventArgs e)
        {


            if (Memory == null) return;
            foreach (ListViewItem item in listViewConceptions.SelectedItems)
            {
                Memory.AcceptNode((Node)item.Tag, true);
                item.SubItems[3].Text = "true";
            }
        }

        private void nodeControl1_AcceptEdgeEvent(NodeRichControl sender, NodeRichControl.AcceptEdgeEventArgs e)
        {

        }

        /// <summary>
        /// The event's edge is stored, enrolled in Graph and listed as it is.
        /// </summary>
        private void nodeControl1_AddEdgeEvent(NodeRichControl sender, NodeRichControl.AddEdgeEventArgs e)
        {
            if (Memory != null)
                ((Node)e.Edge).Id = Memory.StoreRelation(e.Edge, 1);

            Graph.EnrollEdge(e.Edge);

            ShowConnection(e.Edge);
        }

        /// <summary>
        /// SelectedIndex is -1 when nothing is chosen. The ontology is fetched by name from
        /// OntologyPool; SemanticNode is left unchanged.
        /// </summary>
        private void toolStripComboBoxOntologys_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (toolStripComboBoxOntologys.SelectedIndex == -1) return;

            try
            {
                Graph = KnowledgeBase.Reference.OntologyPool.GetOntology((string)toolStripComboBoxOntologys.SelectedItem );
                Visaulized = false;
                ShowGraph();
            }
            catch ( Exception err)
            {
                MessageBox.Show( this , err.ToString() );
            }
        }


    }
}
