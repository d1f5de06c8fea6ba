using Semantics.Base;
using Pyramid;

namespace Semantics.Dialogue
{
    class Utterance : Node
    {
        public Node PragmaType
        {
            get
            {
                return this[Semantics.Dialogue.DialogueConstants.Pragmatype];
            }
            set
            {
                this[Semantics.Dialogue.DialogueConstants.Pragmatype] = value;
            }
        }

        public string Party;
        public Utterance Previous;
        public Utterance Next;


        public Utterance Trigger
        {
            get
            {
                // The stored value is cast back, so a non-Utterance node under this key throws
                // InvalidCastException, while null passes through.
                return (Utterance)this[Semantics.Dialogue.DialogueConstants.TriggerNode];
            }
            set
            {
                this[Semantics.Dialogue.DialogueConstants.TriggerNode] = value;
            }
        }

        public Utterance()
            : base()
        {
        }

    }
}
