/*
 * Does all its work in the constructor. It turns the parsed node into a network, answers it, and
 * writes the question, the network's edges and the answer into one read-only text box. An
 * exception from either step becomes the answer text, so the form still opens.
 */
using System;
using System.Windows.Forms;
using Pyramid.Brain;
using Telvenex.Mind;

namespace Semantics.Brain.QAInfo
{
	/// <summary>
	/// Answers a parsed question (the brain's answer, not logged) and shows the question, its
	/// network and the answer.
	/// </summary>
	public class QuestionAnswerForm : Form
	{
		private TextBox textBoxAnswer = new TextBox();

		public QuestionAnswerForm(Pyramid.Brain.Brain brain, SemanticNode node)
		{
			Text = "问答: " + node.Value;
			ClientSize = new System.Drawing.Size(420, 200);
			textBoxAnswer.Name = "textBoxAnswer";
			textBoxAnswer.Multiline = true;
			textBoxAnswer.ReadOnly = true;
			textBoxAnswer.Dock = DockStyle.Fill;
			Controls.Add(textBoxAnswer);

			Question question = new Question();
			question.Text = node.Value;
			question.SemanticNode = node;
			string answer;
			try
			{
				question.SN = new Structuralizer(KnowledgeBase.Reference.KnowledgeSet).Structuralize(node);
				answer = new QuestionAnswer(brain).Answer(question).Answer;
			}
			catch (Exception ex)
			{
				answer = ex.Message;
			}
			string network = "";
			// If Structuralize threw, SN was not assigned here, and the network part is skipped
			// when it is null.
			if (question.SN != null)
			{
				// Listing only out-edges names each edge once, from its outgoing node, one per
				// line.
				foreach (Pyramid.Node n in question.SN.Nodes)
					foreach (Pyramid.Edge edge in n.OutEdges)
						network += edge + "\r\n";
			}
			textBoxAnswer.Text = "问: " + question.Text + "\r\n" + network + "答: " + answer;
		}
	}
}
