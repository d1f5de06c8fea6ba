/*
 * Draws a graph in a double-buffered control. ShowSemanticNetwork stores the graph and asks for a
 * repaint, and a resize also triggers one. Each paint places the nodes on a circle, then draws the
 * edges and then the nodes. Positions maps each node to its centre and is rebuilt on every paint,
 * so it follows the current graph and size. Nothing is drawn until a graph is given.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Pyramid.SN
{
    /// <summary>
    /// Draws a network: its nodes on a circle, its edges as arrows from the outgoing to the
    /// incoming node, labelled with the relation.
    /// </summary>
    public class SNVisualControl : UserControl
    {
        private Graph Graph;
        private Hashtable Positions = new Hashtable();

        public SNVisualControl()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        public void ShowSemanticNetwork(Graph graph)
        {
            Graph = graph;
            Invalidate();
        }

        /// <summary>
        /// Places node i of n at angle 2πi/n, so the drawing follows the order of Graph.Nodes.
        /// </summary>
        private void PlaceNodes()
        {
            Positions.Clear();
            int n = Graph.Nodes.Count;
            float cx = ClientSize.Width / 2f, cy = ClientSize.Height / 2f;
            // The radius keeps a 40-pixel margin inside the smaller half-size and never goes below
            // 10. For example, a 300x200 client gives centre (150,100) and radius 60.
            float r = Math.Max(10, Math.Min(cx, cy) - 40);
            for (int i = 0; i < n; i++)
            {
                // For n = 4 the angles are 0, π/2, π and 3π/2. Screen y grows downward, so the
                // nodes run clockwise from the right.
                double a = 2 * Math.PI * i / n;
                Positions[Graph.Nodes[i]] = new PointF(cx + (float)(r * Math.Cos(a)), cy + (float)(r * Math.Sin(a)));
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Graph == null)
                return;
            PlaceNodes();
            Graphics g = e.Graphics;
            using (Pen pen = new Pen(Color.Gray))
            {
                pen.CustomEndCap = new System.Drawing.Drawing2D.AdjustableArrowCap(4, 6);
                // This rewinds the edge enumerator so each paint walks every edge from the start.
                Graph.Edges.Reset();
                while (Graph.Edges.MoveNext())
                {
                    Edge edge = Graph.Edges.Current;
                    // Edges with an end outside Graph.Nodes have no position and are skipped.
                    if (!Positions.ContainsKey(edge.Outgoing) || !Positions.ContainsKey(edge.Incoming))
                        continue;
                    PointF from = (PointF)Positions[edge.Outgoing], to = (PointF)Positions[edge.Incoming];
                    g.DrawLine(pen, from, to);
                    g.DrawString(edge.Value, Font, Brushes.DarkBlue, (from.X + to.X) / 2, (from.Y + to.Y) / 2);
                }
            }
            // Nodes are drawn after edges so their filled ellipses cover the line ends.
            foreach (Node node in Graph.Nodes)
            {
                PointF p = (PointF)Positions[node];
                string text = node.ToString() ?? "";
                SizeF size = g.MeasureString(text, Font);
                RectangleF box = new RectangleF(p.X - size.Width / 2 - 3, p.Y - size.Height / 2 - 2, size.Width + 6, size.Height + 4);
                g.FillEllipse(Brushes.LightYellow, box);
                g.DrawEllipse(Pens.Black, box);
                g.DrawString(text, Font, Brushes.Black, box.X + 3, box.Y + 2);
            }
        }
    }
}
