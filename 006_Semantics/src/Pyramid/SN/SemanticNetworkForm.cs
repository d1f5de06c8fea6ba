/*
 * Shows a Pyramid.Graph in three tabs: a node list beside an edge list and a node detail control,
 * a semantic tree for an optional SemanticNode, and a drawn network. The Load event calls
 * ShowGraph, which fills both lists; each row's Tag holds its node or edge, and every handler
 * casts that Tag back to find what to act on. Edge rows are also indexed by edge id in
 * EdgeItemsHashtable, which is how DeleteEdge finds the row to remove. When Memory is set, adding
 * and accepting write to Memory first, then update Graph, then the list. Choosing an ontology
 * replaces Graph and rebuilds everything through ShowGraph.
 */
using Pyramid.TELRARA;
using Pyramid.SN;
using Pyramid.SNLG;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Pyramid.SN
{
	public partial class SemanticNetworkForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Each value is a subitem index in listViewEdges and matches the order in which
		/// ShowConnection adds subitems (index 0 is the item text, the ID). For example, ISACCEPTED
		/// = 4 is the fifth column. Adding a column means changing this enum, ShowConnection and
		/// the designer headers together.
		/// </summary>
		private enum EdgeColumn
		{
			ID,
			OUTGOING,
			RELATION,
			INCOMING,
			ISACCEPTED,
			SOURCEID
		}

		/// <summary>
		/// Subitem indexes for listViewConceptions, in ShowConception's order. ISACCEPTED = 3 is
		/// the fourth column. The EGO column appears under the header "Hash".
		/// </summary>
		private enum NodeColumn
		{
			ID,
			TEXT,
			EGO,
			ISACCEPTED,
			SOURCEID
		}

        /// <summary>
        /// The graph being shown. It is replaced when an ontology is chosen, and every handler
        /// reads it at call time, so they always act on the current one.
        /// </summary>
        private Pyramid.Graph Graph;
        /// <summary>
        /// Read only by ShowGraph. Set it before the form loads, or it stays out of the semantic
        /// tree tab until ShowGraph runs again.
        /// </summary>
        public Telvenex.Mind.SemanticNode SemanticNode;

        /// <summary>
        /// Set only by the two-argument constructor. When it is null, new nodes and edges keep the
        /// id they already had, nothing is stored, and the accept menu items do nothing.
        /// </summary>
        private Pyramid.Memory Memory;

        /// <summary>
        /// The row found by the last search. It lets repeated clicks with the same text continue
        /// below it.
        /// </summary>
        private System.Windows.Forms.ListViewItem SearchedItem;
		private System.Windows.Forms.ListView listViewEdges;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;

		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabPage tabPage3;

        private SNVisualControl semanticWebVisualControl1;

		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.ListView listViewConceptions;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ColumnHeader columnConnectionId;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.SplitContainer splitContainer2;
		private SemanticTreeUserControl semanticTreeUserControl2;
		private System.Windows.Forms.Label label3;
		private ConceptionUserControl semanticNodeUserControl1;
		private System.Windows.Forms.Label label4;

		/// <summary>
		/// The network is drawn on the first visit to the third tab, and again after another
		/// ontology is chosen.
		/// </summary>
		bool Visaulized =false;

		//ToolStrip
		private System.Windows.Forms.ToolStripButton toolStripButtonNewNode;
		private System.Windows.Forms.ToolStripButton toolStripButtonNewEdge;
		private System.Windows.Forms.ToolStripButton toolStripButtonSaveAsPattern;

		private System.Windows.Forms.SplitContainer splitContainer3;
		private System.Windows.Forms.ToolStripTextBox toolStripTextBoxSearch;
		private System.Windows.Forms.ToolStripButton toolStripButtonSearch;
        private ContextMenuStrip contextMenuStripNodes;
        private ToolStripMenuItem ToolStripMenuItemOpenNode;
        private ToolStripMenuItem toolStripMenuItemAddNode;
        private ToolStripMenuItem ToolStripMenuItemDeleteNode;
        private ContextMenuStrip contextMenuStripEdges;
        private ToolStripMenuItem toolStripMenuItemOpenEdge;
        private ToolStripMenuItem toolStripMenuItemAddEdge;
        private ToolStripMenuItem toolStripMenuItemDeleteEdge;
        private KnowledgeBase.NodeRichControl nodeControl1;
        private ColumnHeader columnHeader7;
        private ColumnHeader columnHeader8;
        private ColumnHeader columnIsEdgeAccepted;
        private ColumnHeader columnEdgeSourceId;
        private ToolStripMenuItem ToolStripMenuItemAcceptNode;
        private ToolStripMenuItem ToolStripMenuItemAcceptEdge;
        private ToolStripComboBox toolStripComboBoxOntologys;

		#region Constructor
		
		public SemanticNetworkForm( Pyramid.Graph sn )
		{
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Memory stays null with this constructor.
            this.Graph = sn;
		}

		public SemanticNetworkForm( Pyramid.Graph sn, Pyramid.Memory memory )
		{
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.Graph = sn;
            this.Memory = memory;
		}

		#endregion

		#region Form Events

		private void RetrieveForm_Load(object sender, System.EventArgs e)
		{
			ShowGraph();
		}

		/// <summary>
		/// Clearing both lists and the hashtable first makes this safe to call again after an
		/// ontology change. Without that, rows would be duplicated and Hashtable.Add would throw on
		/// ids that are already keyed.
		/// </summary>
		private void ShowGraph()
		{
            listViewConceptions.Items.Clear();
            listViewEdges.Items.Clear();
            EdgeItemsHashtable.Clear();

            listViewConceptions.SuspendLayout();
            listViewEdges.SuspendLayout();

            try{
			for( int i=0; i<Graph.Nodes.Count; i++ )
			{
                Pyramid.Node sn = (Pyramid.Node) Graph.Nodes[i];
				ShowConception( sn );
			}
			// Edges is walked as an enumerator, so it is rewound first; otherwise a second call
			// would start at the end and list no edges.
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

            }catch(System.Exception ex)
			{
				// Rows added before the failure stay in the lists.
				MessageBox.Show( ex.ToString() );
				return;
			}

			listViewConceptions.ResumeLayout();
			listViewEdges.ResumeLayout();

		}

		private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try{
			if( tabControl1.SelectedIndex==2 && Visaulized==false )
			{
                // If this throws, Visaulized stays false, so the next visit to the tab tries
                // again.
                semanticWebVisualControl1.ShowSemanticNetwork(Graph);
				Visaulized = true;
			}
			}catch(System.Exception ex)
			{
				MessageBox.Show(ex.ToString()); 
			}
		}

		private void ShowConception( Pyramid.Node conception )
		{
			ListViewItem item= listViewConceptions.Items.Add( conception.Id.ToString() );
			// The Tag, when present, is appended with no separator.
			ListViewItem.ListViewSubItem subitem = item.SubItems.Add( conception.ToString("%T(%V)") );
			if( conception.Tag!=null )
				subitem.Text +=conception.Tag;

			// An empty string keeps the column count fixed, so the NodeColumn indexes stay valid
			// for every row.
			if(conception.Ego!=null)
				item.SubItems.Add( conception.Ego.ToString() );
			else
				item.SubItems.Add("");
            item.SubItems.Add(conception.IsAccepted.ToString());
			item.SubItems.Add( conception.SourceId.ToString() );

			// The search, open, delete, accept and new-edge handlers all read the node back from
			// here.
			item.Tag = conception;
		}

        /// <summary>
        /// Maps a boxed edge Id to its ListViewItem. Add throws on a duplicate id; ShowConnection
        /// rethrows that, and ShowGraph reports it in a message box.
        /// </summary>
        Hashtable EdgeItemsHashtable = new Hashtable();
		private void ShowConnection( Pyramid.Edge connection )
		{
            // Edges with id 0 are neither listed nor entered in EdgeItemsHashtable; the graph gives
            // an unsaved edge a negative id when it is enrolled.
            if (connection.Id == 0)
                return;

			ListViewItem item= listViewEdges.Items.Add( connection.Id.ToString() );
			// The node text is followed directly by the node's id, so a node with Id 12 yields
			// text ending in "12".
			item.SubItems.Add( connection.Outgoing.ToString("%T(%V)") + connection.Outgoing.Id );
			item.SubItems.Add( connection.Ego.Value );
            item.SubItems.Add(connection.Incoming.ToString("%T(%V)") + connection.Incoming.Id);
            item.SubItems.Add(connection.IsAccepted.ToString());
            item.SubItems.Add(connection.SourceId.ToString());
            // The open and delete handlers read the edge back from here.
            item.Tag = connection;

            try
            {
                EdgeItemsHashtable.Add(connection.Id, item);
            }
            catch (System.Exception ex)
            {
                
                throw ex;
            }

			

		}

		#endregion

		#region ToolStrip Events

		private void toolStripButtonNewNode_Click(object sender, System.EventArgs e)
		{
			try{
				SNNodeForm form= new SNNodeForm( Graph );
				if( form.ShowDialog()== DialogResult.OK)
				{
				    // The id returned by StoreNode replaces the node's id before EnrollNode, so
				    // the graph and the list both see the stored id.
				    if( Memory!=null )
						form.Node.Id = Memory.StoreNode( form.Node, -1);

					Graph.EnrollNode( form.Node );
					ShowConception( form.Node );
				}
			}catch( Exception ex )
			{
				MessageBox.Show( this, ex.ToString() ); 
			}
			
		}

		private void toolStripButtonNewEdge_Click(object sender, System.EventArgs e)
		{
            // Exactly two nodes must be selected; SelectedItems[0] becomes the outgoing end and
            // SelectedItems[1] the incoming end.
            if (listViewConceptions.SelectedItems.Count != 2)
            {
                MessageBox.Show("请选择关系的两个节点!");
                return;
            }

            Pyramid.Node outgoing = (Pyramid.Node)listViewConceptions.SelectedItems[0].Tag;
            Pyramid.Node incoming = (Pyramid.Node)listViewConceptions.SelectedItems[1].Tag;


			Pyramid.SNEdgeForm form= new Pyramid.SNEdgeForm( outgoing, incoming );
			if( form.ShowDialog()== DialogResult.OK)
			{

				// The order is: store to get an id, connect the edge to its nodes, enroll it in
				// the graph, then list it. If the id is still 0 here, ShowConnection lists
				// nothing.
				if( Memory!=null )
                    ((Pyramid.Node)form.Edge).Id = Memory.StoreRelation(form.Edge,1);
				form.Edge.Connect();
				Graph.EnrollEdge( form.Edge );
                ShowConnection(form.Edge);
			}
		}

		private void toolStripButtonSaveAsPattern_Click(object sender, System.EventArgs e)
		{
			try{
                KnowledgeBase.Pattern.CoSNPattern pattern = new KnowledgeBase.Pattern.CoSNPattern();
			    // The pattern is saved under the form's window title and holds the whole current
			    // Graph.
			    pattern.SaveSNPattern( this.Text, Graph );
			}catch( Exception ex )
			{
				MessageBox.Show( this, ex.ToString() ); 
			}
		}

        #endregion

        private void listViewConceptions_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ShowCurrentConception();
        }

        /// <summary>
        /// Only the first selected node is shown. This is also called after an edge is deleted, so
        /// the detail pane reflects the change.
        /// </summary>
        private void ShowCurrentConception()
        {
            if (listViewConceptions.SelectedItems.Count == 0)
                return;

            Pyramid.Node node = (Pyramid.Node)listViewConceptions.SelectedItems[0].Tag;
            try{
            nodeControl1.ShowNode(node as Pyramid.Node);
            ExplainNode(node);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(this, ex.ToString());
                return;
            }
        }

        private void ExplainNode(Pyramid.Node node)
        {
            // Both outputs are blanked first, so a failure further down leaves them empty rather
            // than showing the previous node.
            nodeControl1.ShowNodeText("");
            nodeControl1.ShowNodeHtml("");

            Serializer serializer = new Serializer(KnowledgeBase.Reference.KnowledgeSet);
            // The node is turned into a list of SemanticNode descriptions; the Traveler then
            // builds both the plain text and the HTML from that same list over the current Graph.
            List<Telvenex.Mind.SemanticNode> descriptions = serializer.Serialize(node);

            Brain.Traveler traveler = new Brain.Traveler(Graph);
            nodeControl1.ShowNodeText( traveler.Travel(descriptions) );
            nodeControl1.ShowNodeHtml(traveler.MakeHtml(descriptions));
        }

        private void toolStripButtonSearch_Click(object sender, System.EventArgs e)
        {
            // The trimmed text is written back, so the later comparisons with SearchedItem use the
            // same string.
            toolStripTextBoxSearch.Text = toolStripTextBoxSearch.Text.Trim();
            if (toolStripTextBoxSearch.Text.Length == 0)
                return;

            // Matching is exact equality with node.Value. If the text is unchanged since the last
            // match, the scan starts just after that row; otherwise it starts at the top. Example:
            // rows 2, 5 and 9 hold "x"; four clicks select 2, 5, 9, then 9 again.
            int i=0;
            if (SearchedItem!=null)
            {
                if ( (SearchedItem.Tag as Pyramid.Node).Value != toolStripTextBoxSearch.Text)
                {
                    SearchedItem = null;
                }
                else
                {
                    i = SearchedItem.Index + 1;
                }
            }

            for (; i < listViewConceptions.Items.Count; i++)
            {
                ListViewItem item=listViewConceptions.Items[i];
                Pyramid.Node node= (Pyramid.Node)item.Tag;
                if (node.Value == toolStripTextBoxSearch.Text)
                {
                    item.Selected = true;
                    listViewConceptions.EnsureVisible(item.Index);
                    SearchedItem = item;
                    return;
                }
            }
            // Reached when no row after the start matches; the last match is selected again and
            // scrolled into view instead of wrapping to the top.
            if (i == listViewConceptions.Items.Count)
            {
                if (SearchedItem != null)
                {
                    SearchedItem.Selected = true;
                    listViewConceptions.EnsureVisible(SearchedItem.Index);
                }
            }
        }

        private void listViewConceptions_DoubleClick(object sender, System.EventArgs e)
        {
            if (listViewConceptions.SelectedItems.Count == 0)
                return;

            // The dialog is modal for the first selected node; the Open menu item reuses this
            // handler.
            Pyramid.Node node = (Pyramid.Node)listViewConceptions.SelectedItems[0].Tag;
            NodeInfoForm dialog = new NodeInfoForm(node);
            dialog.ShowDialog(this);
        }

        private void ToolStripMenuItemOpenNode_Click(object sender, System.EventArgs e)
        {
            listViewConceptions_DoubleClick(sender, e);
        }

        private void toolStripMenuItemAddNode_Click(object sender, System.EventArgs e)
        {
            toolStripButtonNewNode_Click(sender, e);
        }

        private void ToolStripMenuItemDeleteNode_Click(object sender, System.EventArgs e)
        {
            if (listViewConceptions.SelectedIndices.Count == 0)
                return;

            try
            {
                Pyramid.Node node = (Pyramid.Node)listViewConceptions.SelectedItems[0].Tag;
                // The row is deleted through a new Memory instance, not the Memory field, so this
                // runs even when the field is null. If the call throws, the graph and the list are
                // left unchanged.
                new Pyramid.Memory().ExecuteSql("DELETE FROM [Knowledge].[Nodes] WHERE NodeId=" + node.Id);
                Graph.Nodes.Remove( node );
                listViewConceptions.Items.RemoveAt(listViewConceptions.SelectedIndices[0]);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(this, ex.ToString());
                return;
            }
        }

        private void toolStripMenuItemOpenEdge_Click(object sender, System.EventArgs e)
        {
            if (listViewEdges.SelectedItems.Count == 0)
                return;

            KnowledgeBase.UI.EdgeDialog dialog = new KnowledgeBase.UI.EdgeDialog((Pyramid.Edge)listViewEdges.SelectedItems[0].Tag);
            dialog.ShowDialog(this);
        }

        /// <summary>
        /// As the tool bar's 新建关系: between the two nodes selected in the node list.
        /// </summary>
        private void toolStripMenuItemAddEdge_Click(object sender, System.EventArgs e)
        {
            toolStripButtonNewEdge_Click(sender, e);
        }

        private void toolStripMenuItemDeleteEdge_Click(object sender, System.EventArgs e)
        {
            // The list is taken from the context menu's SourceControl; in the designer only
            // listViewEdges uses this menu.
            ListView view = (ListView)((ContextMenuStrip)(((ToolStripItem)sender).Owner)).SourceControl;

            if (view.SelectedIndices.Count == 0)
                return;

            try
            {
                Pyramid.Edge edge = (Pyramid.Edge)view.SelectedItems[0].Tag;
                DeleteEdge(edge);
                ShowCurrentConception();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(this, ex.ToString());
                return;
            }
        }

        /// <summary>
        /// Memory is updated first, then the graph, then the edge is disconnected. The list row is
        /// found by edge id through EdgeItemsHashtable, not by selection, so this also works for
        /// edges deleted from the node control.
        /// </summary>
        private void DeleteEdge(Pyramid.Edge edge)
        {
            if (Memory != null)
                Memory.RemoveEdge(edge.Id);
            Graph.RemoveEdge(edge as Pyramid.Edge);
            edge.Disconnect();

            ListViewItem item=(ListViewItem) EdgeItemsHashtable[edge.Id];
            listViewEdges.Items.Remove(item);
        }

        private void nodeControl1_DeleteEdgeEvent(KnowledgeBase.NodeRichControl sender, KnowledgeBase.NodeRichControl.DeleteEdgeEventArgs e)
        {
            // Unlike the context-menu path, this does not call ShowCurrentConception afterwards.
            DeleteEdge(e.Edge);
        }

        private void listViewEdges_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void ToolStripMenuItemAcceptEdge_Click(object sender, EventArgs e)
        {
            if (Memory == null) return;
            // Every selected row is accepted, not only the first one.
            foreach (ListViewItem item in listViewEdges.SelectedItems)
            {
                Memory.AcceptEdge((Pyramid.Edge)item.Tag, true);
                // The cell is changed in place; the list is not reloaded.
                item.SubItems[(int)EdgeColumn.ISACCEPTED].Text = "true";
            }

        }

        private void ToolStripMenuItemAcceptNode_Click(object sender, EventArgs e)
        {
            if (Memory == null) return;
            foreach (ListViewItem item in listViewConceptions.SelectedItems)
            {
                Memory.AcceptNode((Pyramid.Node)item.Tag, true);
                item.SubItems[(int)NodeColumn.ISACCEPTED].Text = "true";
            }
        }

        private void nodeControl1_AcceptEdgeEvent(KnowledgeBase.NodeRichControl sender, KnowledgeBase.NodeRichControl.AcceptEdgeEventArgs e)
        {
        }

        private void nodeControl1_AddEdgeEvent(KnowledgeBase.NodeRichControl sender, KnowledgeBase.NodeRichControl.AddEdgeEventArgs e)
        {
            // This follows the toolbar's order of store, enroll, then list, but without calling
            // Connect here.
            if (Memory != null)
                e.Edge.Id = Memory.StoreRelation(e.Edge,1);
            Graph.EnrollEdge(e.Edge);
            ShowConnection(e.Edge);
        }

        private void toolStripComboBoxOntologys_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is chosen.
            if (toolStripComboBoxOntologys.SelectedIndex == -1)
                return;

            try
            {
                // The pool is looked up by the item's string, which the designer fills with
                // "Pyramid" and "ChineseTreebank". Memory is kept, so later stores still go to the
                // same Memory.
                Graph = KnowledgeBase.Reference.OntologyPool.GetOntology((string)toolStripComboBoxOntologys.SelectedItem);
                // Reset so the network tab draws the new graph on its next visit.
                Visaulized = false;
                ShowGraph();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(this, ex.ToString());
                return;
            }
        }
    }
}
