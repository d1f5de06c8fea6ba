/*
 * The Node setter fills every field from the node. One handler shared by all three editors' change
 * events copies them back together.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Pyramid
{
	/// <summary>
	/// Shows a node's fields (id, value, relation, text, accepted) and, unless read-only, writes an
	/// edited value or text back to the node as it is typed.
	/// </summary>
	public class NodeControl : UserControl
	{
		private Node node;
		private bool readOnly;
		private Label labelId;
		private Label labelEgo;
		private TextBox textBoxValue;
		private TextBox textBoxText;
		private CheckBox checkBoxAccepted;

		public NodeControl()
		{
			InitializeComponent();
		}

		public Node Node
		{
			get { return node; }
			set
			{
				// Node is cleared while the fields are filled, so the change events they raise
				// return early instead of writing half-filled values into the previous or new
				// node.
				node = null;
				textBoxValue.Text = value == null ? "" : value.Value;
				textBoxText.Text = value == null ? "" : value.Text;
				labelId.Text = value == null ? "" : "Id: " + value.Id;
				labelEgo.Text = value == null || value.Ego == null ? "" : "关系: " + value.Ego.Value;
				checkBoxAccepted.Checked = value != null && value.IsAccepted;
				node = value;
			}
		}

		public bool ReadOnly
		{
			get { return readOnly; }
			set
			{
				readOnly = value;
				textBoxValue.ReadOnly = textBoxText.ReadOnly = value;
				checkBoxAccepted.Enabled = !value;
			}
		}

		private void Field_Changed(object sender, EventArgs e)
		{
			// Any single change writes all three fields, so value, text and the accepted flag are
			// stored together.
			if (node == null || readOnly) return;
			node.Value = textBoxValue.Text;
			node.Text = textBoxText.Text;
			node.IsAccepted = checkBoxAccepted.Checked;
		}

		private void InitializeComponent()
		{
			this.labelId = new Label();
			this.labelEgo = new Label();
			this.textBoxValue = new TextBox();
			this.textBoxText = new TextBox();
			this.checkBoxAccepted = new CheckBox();
			this.SuspendLayout();
			this.labelId.Location = new Point(8, 8);
			this.labelId.Size = new Size(180, 16);
			this.labelEgo.Location = new Point(8, 28);
			this.labelEgo.Size = new Size(180, 16);
			this.textBoxValue.Location = new Point(8, 48);
			this.textBoxValue.Size = new Size(180, 21);
			this.textBoxValue.TextChanged += new EventHandler(this.Field_Changed);
			this.textBoxText.Location = new Point(8, 75);
			this.textBoxText.Size = new Size(180, 21);
			this.textBoxText.TextChanged += new EventHandler(this.Field_Changed);
			this.checkBoxAccepted.Location = new Point(8, 102);
			this.checkBoxAccepted.Text = "接受";
			this.checkBoxAccepted.CheckedChanged += new EventHandler(this.Field_Changed);
			this.Controls.AddRange(new Control[] { this.labelId, this.labelEgo, this.textBoxValue, this.textBoxText, this.checkBoxAccepted });
			this.Name = "NodeControl";
			this.Size = new Size(200, 130);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
