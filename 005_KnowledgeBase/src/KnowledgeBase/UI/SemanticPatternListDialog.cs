/*
 * Fills a single-select list with the given patterns. The caller reads which button closed the
 * dialog and, after OK, reads SelectedPattern.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Telvenex.Mind;

namespace KnowledgeBase.UI
{
	/// <summary>
	/// Lists patterns to choose one: OK gives the selected pattern (SelectedPattern), Retry asks for
	/// a new pattern instead (offered unless allownew is false), Cancel chooses none.
	/// </summary>
	public class SemanticPatternListDialog : Form
	{
		private SemanticPatternListControl semanticPatternListControl1;
		private Button buttonOK;
		private Button buttonNew;
		private Button buttonCancel;

		public SemanticPatternListDialog(List<SemanticPattern> patterns) : this(patterns, true)
		{
		}

		public SemanticPatternListDialog(List<SemanticPattern> patterns, bool allownew)
		{
			InitializeComponent();
			semanticPatternListControl1.Patterns = patterns;
			// Hiding this button removes the only way to end the dialog with Retry.
			buttonNew.Visible = allownew;
		}

		/// <summary>
		/// The selected pattern; null while none is selected.
		/// </summary>
		public SemanticPattern SelectedPattern
		{
			get
			{
				// MultiSelect is off, so at most one item is selected, and its Tag is read as the
				// pattern.
				if (semanticPatternListControl1.SelectedItems.Count == 0) return null;
				return (SemanticPattern)semanticPatternListControl1.SelectedItems[0].Tag;
			}
		}

		/// <summary>
		/// OK has no DialogResult of its own, so this check also runs on Enter (AcceptButton). The
		/// dialog stays open with a message until a pattern is selected.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if (SelectedPattern == null)
			{
				MessageBox.Show(this, "请选择一个语义模式");
				return;
			}
			DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			semanticPatternListControl1 = new SemanticPatternListControl();
			buttonOK = new Button();
			buttonNew = new Button();
			buttonCancel = new Button();
			semanticPatternListControl1.Location = new Point(0, 0);
			semanticPatternListControl1.Size = new Size(640, 280);
			semanticPatternListControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			semanticPatternListControl1.MultiSelect = false;
			semanticPatternListControl1.HideSelection = false;
			semanticPatternListControl1.Name = "semanticPatternListControl1";
			buttonOK.Text = "选择";
			buttonOK.Location = new Point(388, 290);
			buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonOK.Name = "buttonOK";
			buttonOK.Click += new System.EventHandler(buttonOK_Click);
			buttonNew.Text = "新建";
			buttonNew.DialogResult = DialogResult.Retry;
			buttonNew.Location = new Point(472, 290);
			buttonNew.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonNew.Name = "buttonNew";
			buttonCancel.Text = "取消";
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(556, 290);
			buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			ClientSize = new Size(640, 320);
			Controls.AddRange(new Control[] { semanticPatternListControl1, buttonOK, buttonNew, buttonCancel });
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			Name = "SemanticPatternListDialog";
			Text = "语义模式";
		}
	}
}
