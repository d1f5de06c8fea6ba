using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace KnowledgeBase.UI
{
    /// <summary>
    /// Like a treeview, except we "clean up" the presentation of a graph-lattice.
    /// </summary>
    public class GraphLatticeTreeControl : TreeView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public GraphLatticeTreeControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Given a "lattice" edge type, display the appropriate graph of edges as a tree from the root that contains the node
        /// "anchoreNode".  The root of the tree may not be the root of the complete graph-lattice.  For example, if our
        /// lattice type is spec, and we are highlighting the the node "Stop" then the tree might look like:
        ///              TargetOfDrivingEntity
        ///                     |
        ///                ...  |  ...
        ///                   /   \
        ///                 Stop  Proceed
        /// We display the tree, starting the from root that connects to "anchorNode", using the edge types of edgeType
        /// as the primary parent-child links.
        /// </summary>
        /// <param name="latticetype">The edge-type to use as primary parent-child links.</param>
        /// <param name="anchor">The node by which to filter the graph, or null if graph is "nondiscriminating".</param>

        public void ShowGraphLatticeTree(Pyramid.Node latticetype, Pyramid.Node anchor)
        {
            // Roots are appended to the existing Nodes collection, which is never cleared here, so
            // repeated calls add more trees.
            List<Pyramid.Node> roots = new List<Pyramid.Node>();
            System.Collections.Hashtable visitedNodes = new System.Collections.Hashtable();
            GetLatticeRoot(roots, latticetype, anchor, visitedNodes, 0);
            for (int i = 0; i < roots.Count; i++)
            {
                // Okay, so now we have to walk all the nodes from the root, using the lattice type specified as the "primary" parent-child relationship.
                ShowGraphLatticeTreeNode(latticetype, roots[i], Nodes);
            }
        }

        private void GetLatticeRoot(List<Pyramid.Node> rootnodes, Pyramid.Node latticetype, Pyramid.Node anchor,
            System.Collections.Hashtable visitedNodes, int depth)
        {
            // The visited table holds only the nodes on the current upward path, so only a true
            // loop throws; two parents sharing an ancestor do not.
            if (visitedNodes[anchor.Id] != null)
                 throw new Exception("Cylic");
            visitedNodes.Add(anchor.Id, anchor);
            // The check runs after the node is recorded; depth 33 is the last accepted level, so
            // 34 nodes from the anchor upward is the limit.
            if (depth > 32) 
                throw new Exception("Iterating too deep!");

            // We're given the relationship type to walk -- either concept or specialization. A
            // lattice edge goes from the child (Outgoing) to the parent (Incoming).
            List<Pyramid.Edge> parentEdges = anchor.GetEdges(latticetype, Pyramid.Edge.EdgeDirection.Outgoing, false);
            // Only a null list marks a root. An empty list adds nothing, so that branch
            // contributes no root.
            if (parentEdges == null)
            {
                if (!rootnodes.Contains(anchor))
                    rootnodes.Add(anchor);
            }
            else
            {
                for (int i = 0; i < parentEdges.Count; i++)
                    GetLatticeRoot(rootnodes, latticetype, parentEdges[i].Incoming, visitedNodes, depth + 1);
            }
            visitedNodes.Remove(anchor.Id);
        }

        /// <summary>
        /// Unlike the upward walk, this has no visited or depth guard, so a node with several
        /// parents appears under each one.
        /// </summary>
        private void ShowGraphLatticeTreeNode(Pyramid.Node latticetype, Pyramid.Node node, System.Windows.Forms.TreeNodeCollection treeviewnodes)
        {
            System.Windows.Forms.TreeNode tn = treeviewnodes.Add(node.ToString());
            // The Tag keeps the graph node so selection handlers can get back from the tree item
            // to the node.
            tn.Tag = node;

            // Get the edges of the specific type that come in from the children.
            List<Pyramid.Edge> edges = node.GetEdges(latticetype, Pyramid.Edge.EdgeDirection.Incoming, false);
            if (edges == null)
                return;
            for (int i = 0; i < edges.Count; i++)
                ShowGraphLatticeTreeNode(latticetype, edges[i].Outgoing, tn.Nodes);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container exists only for designer-added parts and may be null when
            // none were added.
            if (disposing && (components != null))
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
            this.SuspendLayout();
            // 
            // GraphLatticeTreeControl
            // 
            this.Name = "GraphLatticeTreeControl";
            this.Size = new System.Drawing.Size(297, 264);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
