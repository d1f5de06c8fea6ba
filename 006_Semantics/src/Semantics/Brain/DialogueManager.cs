using Telvenex.Mind;
using Semantics.Dialogue;

namespace Semantics.Brain
{
	public delegate void ResponseHandler(string text);

	/// <summary>
	/// Holds a dialogue on a topic with a correspondent: takes each of their units, and answers
	/// through Response.
	/// </summary>
	public interface IDialogueHandler
	{
		void OnInput(PragmaticUnit unit);
		event ResponseHandler Response;
	}

	/// <summary>
	/// The robot's party of a dialogue: it opens the dialogue on the first unit (its greeting and
	/// introduction are its responses), and hands every unit, as an utterance of the kind of the
	/// unit's root node, to the dialogue engine.
	/// </summary>
	public class DialogueManager : IDialogueHandler
	{
		private Party Party = new Party("robot");
		private bool Initiated;

		public event ResponseHandler Response;

		public DialogueManager(KnowledgeBase.KnowledgeSet knowledgeset)
		{
			Party.DialogueEngine = new DialogueEngine();
			Party.UtteranceProduced += new Party.UtteranceProducedHandler(Party_UtteranceProduced);
		}

		private void Party_UtteranceProduced(Utterance utter)
		{
			if (Response != null && utter.Value != null)
				Response(utter.Value);
		}

		public void OnInput(PragmaticUnit unit)
		{
			if (!Initiated)
			{
				Initiated = true;
				Party.Initiate();
			}
			Utterance utterance = new Utterance();
			utterance.Value = unit.Text;
			utterance.PragmaType = unit.RootNode;
			Party.OnCorrepondentUtterance(utterance);
		}
	}
}
