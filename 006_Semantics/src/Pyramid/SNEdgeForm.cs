/*
 * Lays out the outgoing node's label, the relation text box and the incoming node's label in one
 * row, with OK and Cancel below. OK looks the trimmed text up in the ontology of the global
 * knowledge set. If no node is found it warns and keeps the dialog open. Otherwise it fills Edge
 * and closes with OK.
 */
using System;
using System.Windows.Forms;

namespace Pyramid
{
    /// <summary>
    /// Asks for the relation of a new edge between two nodes; the relation is found by value in
    /// the loaded ontology. Edge holds the edge after OK, not yet connected to its ends.
    /// </summary>
    public class SNEdgeForm : Form
    {
        public Edge Edge;
        private Node Outgoing;
        private Node Incoming;
        private TextBox textBoxRelation = new TextBox();

        public SNEdgeForm(Node outgoing, Node incoming)
        {
            Outgoing = outgoing;
            Incoming = incoming;
            Text = "新建关系";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new System.Drawing.Size(300, 75);
            Label from = new Label();
            from.Text = outgoing.ToString();
            from.SetBounds(10, 13, 90, 20);
            textBoxRelation.SetBounds(105, 10, 90, 21);
            Label to = new Label();
            to.Text = incoming.ToString();
            to.SetBounds(200, 13, 90, 20);
            Button ok = new Button();
            ok.Text = "确定";
            ok.SetBounds(130, 42, 75, 23);
            // OK has no DialogResult of its own, so the dialog closes only when this handler
            // accepts the relation.
            ok.Click += new EventHandler(buttonOK_Click);
            Button cancel = new Button();
            cancel.Text = "取消";
            cancel.SetBounds(215, 42, 75, 23);
            cancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { from, textBoxRelation, to, ok, cancel });
            // Enter runs the OK check, and Escape closes with Cancel, leaving Edge null.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // If no knowledge set or no ontology is loaded, this path leads to the "unknown
            // relation" warning.
            Graph ontology = KnowledgeBase.Reference.KnowledgeSet == null ? null : KnowledgeBase.Reference.KnowledgeSet.Ontology;
            Node relation = ontology == null ? null : ontology.ResolveNode(textBoxRelation.Text.Trim());
            if (relation == null)
            {
                MessageBox.Show(this, "未知的关系!");
                return;
            }
            Edge = new Edge(relation, Outgoing, Incoming);
            // Setting DialogResult closes the modal dialog. Edge is assigned only on this path.
            DialogResult = DialogResult.OK;
        }
    }
}
