using Telvenex.Mind;

namespace Semantics.Brain
{
	/// <summary>
	/// Readies a question for answering: what kind of question its question word asks.
	/// </summary>
	public class QuestionBuilder
	{
		public void BuildQuestion(Question question)
		{
			foreach (Pyramid.Node node in question.SN.Nodes)
			{
				if (node.Value != null && Pyramid.Brain.Brain.Questionaires.ContainsKey(node.Value))
					question.Type = Pyramid.Brain.Brain.Questionaires[node.Value];
			}
		}
	}
}
