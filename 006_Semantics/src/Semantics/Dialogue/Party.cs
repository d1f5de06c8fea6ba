/*
 * Keeps one side of a dialogue. Initiate raises UtteranceProduced twice, first with a greeting
 * utterance and then with the Intro utterance. Each incoming utterance is appended to Discourse,
 * and the whole history is passed to DialogueEngine.Match.
 */
using System.Collections.Generic;
using Semantics.Base;
using KnowledgeBase;

namespace Semantics.Dialogue
{
    class Party
    {
        List<Utterance> Discourse = new List<Utterance>();

        public DialogueEngine DialogueEngine;

        public delegate void UtteranceProducedHandler(Utterance utter);
        
        public Party(string party)
        {
        }

        public void Initiate()
        {
            Utterance utter = new Utterance();
            utter.PragmaType = DialogueConstants.PragmatGreeting;
            // Both raises check for null, so Initiate does nothing visible when no handler is
            // subscribed.
            if (UtteranceProduced != null)
                UtteranceProduced(utter);
            Utterance utter2;
            utter2 = Intro();
            if (UtteranceProduced != null)
                UtteranceProduced(utter2);
        }
        private Utterance Intro()
        {
            Utterance utterance = new Utterance();
            return utterance;
        }
        public void OnCorrepondentUtterance(Utterance utter)
        {
            // DialogueEngine must be assigned before the first incoming utterance, because
            // ParseQueue calls Match on it without a check.
            Discourse.Add(utter);
            ParseQueue(Discourse);
        }
        public event UtteranceProducedHandler UtteranceProduced = null;
        private void ParseQueue(List<Utterance> discourse)
        {
            DialogueEngine.Match(discourse);
        }
    }
}
