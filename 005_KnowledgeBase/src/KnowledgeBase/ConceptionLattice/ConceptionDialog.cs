/*
 * Loads three text boxes from a Conception at construction and writes their trimmed text back only
 * in the OK handler; Cancel closes through its button's DialogResult and leaves the conception
 * unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Telvenex.Mind;

namespace KnowledgeBase.ConceptionLattice
{
	/// <summary>
	/// Edits a conception's value, text and English word. The dialog fills the conception it was
	/// given (or a new one, made when it opens) only on OK, and then sets status to 1; the caller
	/// stores it.
	/// </summary>
	public class ConceptionDialog : Form
	{
		public Conception conception;
		/// <summary>
		/// 1 after OK, 0 otherwise.
		/// </summary>
		public int status = 0;
		private TextBox textBoxValue;
		private TextBox textBoxText;
		private TextBox textBoxEngWord;
		private Button buttonOK;
		private Button buttonCancel;

		/// <summary>
		/// The new Conception is the one filled on OK, and the caller reads it through the
		/// conception field.
		/// </summary>
		public ConceptionDialog() : this(new Conception())
		{
		}

		public ConceptionDialog(Conception c)
		{
			InitializeComponent();
			conception = c;
			textBoxValue.Text = c.Value;
			textBoxText.Text = c.Text;
			textBoxEngWord.Text = c.EngWord;
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			conception.Value = textBoxValue.Text.Trim();
			conception.Text = textBoxText.Text.Trim();
			conception.EngWord = textBoxEngWord.Text.Trim();
			status = 1;
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Row i puts its label at y = 15 + 27i and its box at 12 + 27i, so the third row sits at
		/// 66/69, above the buttons at 96.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBoxValue = new TextBox();
			this.textBoxText = new TextBox();
			this.textBoxEngWord = new TextBox();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();
			string[] labels = { "概念", "文本", "英文" };
			TextBox[] boxes = { this.textBoxValue, this.textBoxText, this.textBoxEngWord };
			for (int i = 0; i < boxes.Length; i++)
			{
				Label label = new Label();
				label.Location = new Point(12, 15 + 27 * i);
				label.Size = new Size(40, 12);
				label.Text = labels[i];
				boxes[i].Location = new Point(60, 12 + 27 * i);
				boxes[i].Size = new Size(200, 21);
				this.Controls.Add(label);
				this.Controls.Add(boxes[i]);
			}
			this.buttonOK.Location = new Point(104, 96);
			this.buttonOK.Text = "确定";
			this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(185, 96);
			this.buttonCancel.Text = "取消";
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new Size(272, 131);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Name = "ConceptionDialog";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "概念";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
