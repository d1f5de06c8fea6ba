using System;
using System.Drawing;
using System.Windows.Forms;
using Telvenex.Mind;
using Telvenex.Mind.DataAccess;

namespace Semantics.Brain.QAInfo
{
	/// <summary>
	/// The teacher's answer to a logged question: on OK it is saved as a tutoring record of the
	/// question (QATutor), with the answer's tree when one is given.
	/// </summary>
	public class TutorForm : Form
	{
		public int TutoringId;
		private int QId;
		private SemanticNode AnswerNode;
		private TextBox textBoxAnswer = new TextBox();

		/// <param name="tutoringid">the tutoring record, -1 for a new one</param>
		public TutorForm(int tutoringid, int qid, string question, SemanticNode answer)
		{
			TutoringId = tutoringid;
			QId = qid;
			AnswerNode = answer;
			Text = "教学: " + question;
			ClientSize = new Size(420, 90);
			Label label = new Label();
			label.Text = question;
			label.Location = new Point(12, 12);
			label.Size = new Size(396, 16);
			textBoxAnswer.Name = "textBoxAnswer";
			textBoxAnswer.Location = new Point(12, 32);
			textBoxAnswer.Size = new Size(396, 21);
			Button ok = new Button();
			ok.Text = "确定";
			ok.Location = new Point(333, 60);
			ok.Click += new EventHandler(buttonOK_Click);
			AcceptButton = ok;
			Controls.AddRange(new Control[] { label, textBoxAnswer, ok });
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			string xml = AnswerNode == null ? null : new XmlSemanticNode(AnswerNode).ToXml();
			TutoringId = new CoLogger().SaveQATutor(QId, textBoxAnswer.Text, xml);
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
