/*
 * The constructor builds the controls before filling the label and list that it creates. The
 * buttons close the dialog through their DialogResult, with Enter and Escape mapped to OK and
 * Cancel.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Telvenex.Mind;

namespace KnowledgeBase.UI
{
	/// <summary>
	/// Shows semantic instances under a question and asks to go on (OK) or not (Cancel).
	/// </summary>
	public class InstancesListDialog : Form
	{
		private Label labelQuestion;
		private InstancesListControl instancesListControl1;
		private Button buttonOK;
		private Button buttonCancel;

		public InstancesListDialog(List<SemanticNode> instances, string question)
		{
			InitializeComponent();
			labelQuestion.Text = question;
			instancesListControl1.ShowSemanticInstances(instances);
		}

		private void InitializeComponent()
		{
			labelQuestion = new Label();
			instancesListControl1 = new InstancesListControl();
			buttonOK = new Button();
			buttonCancel = new Button();
			labelQuestion.Dock = DockStyle.Top;
			labelQuestion.Name = "labelQuestion";
			instancesListControl1.Location = new Point(0, 24);
			instancesListControl1.Size = new Size(560, 260);
			instancesListControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			instancesListControl1.Name = "instancesListControl1";
			buttonOK.Text = "确定";
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.Location = new Point(392, 292);
			buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonCancel.Text = "取消";
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(476, 292);
			buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			ClientSize = new Size(560, 320);
			Controls.AddRange(new Control[] { instancesListControl1, labelQuestion, buttonOK, buttonCancel });
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			Name = "InstancesListDialog";
			Text = "实例";
		}
	}
}
