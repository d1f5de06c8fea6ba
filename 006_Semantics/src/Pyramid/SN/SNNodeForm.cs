using System;
using System.Drawing;
using System.Windows.Forms;

namespace Pyramid.SN
{
	/// <summary>
	/// Asks for a new node of a graph: its value and its text. On OK, Node holds the new node; the
	/// caller enrolls it in the graph and stores it.
	/// </summary>
	public class SNNodeForm : Form
	{
		public Node Node;
		private TextBox textBoxValue;
		private TextBox textBoxText;
		private Button buttonOK;
		private Button buttonCancel;

		/// <param name="graph">the graph the node is made for; the form does not change it</param>
		public SNNodeForm(Graph graph)
		{
			InitializeComponent();
		}

		/// <summary>
		/// An empty value gives no node, and the form stays open.
		/// </summary>
		private void buttonOK_Click(object sender, EventArgs e)
		{
			string value = textBoxValue.Text.Trim();
			if (value == "")
			{
				MessageBox.Show(this, "请输入节点的值!");
				return;
			}
			Node = new Node(value);
			if (textBoxText.Text.Trim() != "")
				Node.Text = textBoxText.Text.Trim();
			DialogResult = DialogResult.OK;
			Close();
		}

		private void InitializeComponent()
		{
			Label labelValue = new Label();
			Label labelText = new Label();
			this.textBoxValue = new TextBox();
			this.textBoxText = new TextBox();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();

			labelValue.Location = new Point(12, 15);
			labelValue.Size = new Size(40, 12);
			labelValue.Text = "值";
			this.textBoxValue.Location = new Point(60, 12);
			this.textBoxValue.Name = "textBoxValue";
			this.textBoxValue.Size = new Size(200, 21);
			labelText.Location = new Point(12, 42);
			labelText.Size = new Size(40, 12);
			labelText.Text = "文本";
			this.textBoxText.Location = new Point(60, 39);
			this.textBoxText.Name = "textBoxText";
			this.textBoxText.Size = new Size(200, 21);
			this.buttonOK.Location = new Point(104, 72);
			this.buttonOK.Text = "确定";
			this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(185, 72);
			this.buttonCancel.Text = "取消";

			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new Size(272, 107);
			this.Controls.AddRange(new Control[] { labelValue, this.textBoxValue, labelText, this.textBoxText, this.buttonOK, this.buttonCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Name = "SNNodeForm";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "节点";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
