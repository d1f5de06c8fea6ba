using System;
using System.Collections.Generic;
using Telvenex.Mind;
using Pyramid.Omni;

namespace Pyramid.Brain
{
	/// <summary>
	/// Answers questions from the knowledge set. A question is the network of its sentence
	/// (Structuralizer) with a question word ("什么", "谁", ...) where the answer goes; each edge of
	/// that node, read from the node the question names at its other end, leads through the
	/// ontology's edges of the same relation to the answer, which the generator states.
	/// </summary>
	public class QuestionAnswer
	{
		public class QAEventArgs : EventArgs
		{
			public int QId = -1;
			public string QuestionText;
			public string Answer;
			public string Hint;
			public bool Success;
			public Exception Exception;
			public string ExceptionType;
			public SemanticNode QNode;
			public SemanticNode AmbiguityNode;
			public List<Node> Hits = new List<Node>();
			public PragmaticUnit Unit;
			public Question QuestionObject;
			public string TotalScore = "0";
			public int NewNodeNumber;
			public int NewEdgeNumber;
		}

		public delegate void QAEventHandler(QuestionAnswer sender, QAEventArgs e);

		/// <summary>
		/// Raised for every question answered or failed, on the thread that asked it.
		/// </summary>
		public event QAEventHandler QAEvent;

		/// <summary>
		/// The knowledge set knows nothing that answers the question about this node.
		/// </summary>
		public class UnknownConceptionException : Exception
		{
			public Node UnknownConception;

			public UnknownConceptionException(Node conception)
				: base("没有关于'" + conception.Value + "'的信息")
			{
				UnknownConception = conception;
			}
		}

		private Brain Brain;

		public QuestionAnswer(Brain brain)
		{
			Brain = brain;
		}

		/// <summary>
		/// Parses the text as a question and answers it; what goes wrong is told in the result.
		/// </summary>
		public QAEventArgs Answer(string text)
		{
			QAEventArgs e = new QAEventArgs();
			e.QuestionText = text;
			Question question = new Question();
			question.Text = text;
			try
			{
				new Structuralizer(KnowledgeBase.Reference.KnowledgeSet).Structuralize(question);
				question.QuestionPattern = question.SN;
				e.QNode = question.SemanticNode;
				Answer(question, e);
			}
			catch (OmniController.ParseAmbiguityException ex)
			{
				e.Exception = ex;
				e.QNode = ex.First;
				e.AmbiguityNode = ex.Second;
				e.Answer = ex.Message;
			}
			catch (Exception ex)
			{
				e.Exception = ex;
				e.Answer = ex.Message;
			}
			OnQAEvent(e);
			return e;
		}

		/// <summary>
		/// Answers the question as parsed; UnknownConceptionException when nothing answers it.
		/// </summary>
		public QAEventArgs Answer(Question question)
		{
			QAEventArgs e = new QAEventArgs();
			e.QuestionText = question.Text;
			e.QNode = question.SemanticNode;
			e.Unit = question;
			try
			{
				Answer(question, e);
			}
			catch (Exception ex)
			{
				e.Exception = ex;
				e.Answer = ex.Message;
				OnQAEvent(e);
				throw;
			}
			OnQAEvent(e);
			return e;
		}

		private void Answer(Question question, QAEventArgs e)
		{
			e.QuestionObject = question;
			Node asked = null;
			foreach (Node node in question.SN.Nodes)
				if (Brain.IsQuestionaire(node.Value))
				{
					asked = node;
					break;
				}
			if (asked == null)
				throw new ArgumentException("'" + question.Text + "'不是问句");
			QueryResult result = new QueryResult(question);
			List<KeyValuePair<Edge, Node>> facts = new List<KeyValuePair<Edge, Node>>();
			Node known = null;
			List<Edge> edges = new List<Edge>(asked.InEdges);
			edges.AddRange(asked.OutEdges);
			for (int i = 0; i < edges.Count; i++)
			{
				known = edges[i].GetOtherEnd(asked);
				Edge.EdgeDirection direction = edges[i].Incoming == asked ? Edge.EdgeDirection.Outgoing : Edge.EdgeDirection.Incoming;
				List<Edge> found = known.Ego == null ? null : known.Ego.GetEdges(edges[i].Ego, direction, false);
				List<Node> ends = new List<Node>();
				foreach (Edge fact in found ?? new List<Edge>())
				{
					ends.Add(fact.GetOtherEnd(known.Ego));
					facts.Add(new KeyValuePair<Edge, Node>(fact, ends[ends.Count - 1]));
				}
				// every edge of the asked node narrows the candidates
				if (i == 0)
					result.Candidates = ends;
				else
					for (int j = result.Candidates.Count - 1; j >= 0; j--)
						if (!ends.Contains(result.Candidates[j]))
							result.Candidates.RemoveAt(j);
			}
			if (known == null || result.Candidates.Count == 0)
				throw new UnknownConceptionException(known ?? asked);
			Generator generator = new Generator("cn");
			List<string> texts = new List<string>();
			foreach (KeyValuePair<Edge, Node> fact in facts)
			{
				if (result.Candidates.Contains(fact.Value))
					texts.Add(generator.GenerateEdgeText(fact.Key, fact.Value));
			}
			result.AnswerText = string.Join("。", texts.ToArray());
			e.Answer = result.AnswerText;
			e.Success = true;
			e.Hits.AddRange(result.Candidates);
		}

		private void OnQAEvent(QAEventArgs e)
		{
			if (QAEvent != null)
				QAEvent(this, e);
		}
	}
}
