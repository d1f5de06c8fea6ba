/*
 * Each sense node is wrapped in a Sense item so the list box shows its hierarchy text. The
 * selected item is mapped back to its node.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Pyramid;

namespace KnowledgeBase.UI
{
	/// <summary>
	/// Lets the user choose one of a word's senses (ontology nodes, each shown with its hierarchy);
	/// the word's current sense is selected at first.
	/// </summary>
	public class WordSensesDialog : Form
	{
		private ListBox listBoxSenses;
		private Button buttonOK;
		private Button buttonCancel;

		public WordSensesDialog(string word, Node current, List<Node> senses)
		{
			InitializeComponent();
			Text = word;
			foreach (Node sense in senses)
				listBoxSenses.Items.Add(new Sense(sense));
			// IndexOf gives -1 when current is not among the senses, which leaves nothing
			// selected. SelectedSense then stays null until the user picks one.
			listBoxSenses.SelectedIndex = senses.IndexOf(current);
		}

		public Node SelectedSense
		{
			get { return listBoxSenses.SelectedItem == null ? null : ((Sense)listBoxSenses.SelectedItem).Node; }
		}

		private class Sense
		{
			public Node Node;
			public Sense(Node node) { Node = node; }
			public override string ToString() { return Node.ToString("H"); }
		}

		private void InitializeComponent()
		{
			listBoxSenses = new ListBox();
			buttonOK = new Button();
			buttonCancel = new Button();
			listBoxSenses.Location = new Point(0, 0);
			listBoxSenses.Size = new Size(360, 200);
			listBoxSenses.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			listBoxSenses.Name = "listBoxSenses";
			buttonOK.Text = "确定";
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.Location = new Point(192, 208);
			buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonCancel.Text = "取消";
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(276, 208);
			buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			ClientSize = new Size(360, 236);
			Controls.AddRange(new Control[] { listBoxSenses, buttonOK, buttonCancel });
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			Name = "WordSensesDialog";
		}
	}
}
