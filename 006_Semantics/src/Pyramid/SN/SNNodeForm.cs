using System;
using System.Windows.Forms;

namespace Pyramid.SN
{
    /// <summary>
    /// Asks for a new node of a graph: its value (the concept), its text (the word) and, if
    /// given, its class, found by value in the graph. Node holds the node after OK; the caller
    /// enrolls it.
    /// </summary>
    public class SNNodeForm : Form
    {
        public Node Node;
        private Graph Graph;
        private TextBox textBoxValue = new TextBox();
        private TextBox textBoxText = new TextBox();
        private TextBox textBoxEgo = new TextBox();

        public SNNodeForm(Graph graph)
        {
            Graph = graph;
            Text = "新建节点";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new System.Drawing.Size(260, 130);
            AddRow(0, "概念", textBoxValue);
            AddRow(1, "文字", textBoxText);
            AddRow(2, "类别", textBoxEgo);
            Button ok = new Button();
            ok.Text = "确定";
            ok.SetBounds(90, 95, 75, 23);
            ok.Click += buttonOK_Click;
            Button cancel = new Button();
            cancel.Text = "取消";
            cancel.SetBounds(175, 95, 75, 23);
            cancel.DialogResult = DialogResult.Cancel;
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private void AddRow(int row, string label, TextBox box)
        {
            Label l = new Label();
            l.Text = label;
            l.SetBounds(10, 13 + row * 27, 40, 20);
            box.Name = "textBox" + row;
            box.SetBounds(55, 10 + row * 27, 195, 21);
            Controls.Add(l);
            Controls.Add(box);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string value = textBoxValue.Text.Trim();
            if (value.Length == 0)
            {
                MessageBox.Show(this, "请输入概念!");
                return;
            }
            Node node = new Node(0, value);
            if (textBoxText.Text.Trim().Length > 0)
                node.Text = textBoxText.Text.Trim();
            if (textBoxEgo.Text.Trim().Length > 0)
            {
                node.Ego = Graph.ResolveNode(textBoxEgo.Text.Trim());
                if (node.Ego == null)
                {
                    MessageBox.Show(this, "未知的类别!");
                    return;
                }
            }
            Node = node;
            DialogResult = DialogResult.OK;
        }
    }
}
