using System;
using System.Collections;
using System.Collections.Generic;

using System.Windows.Forms;

using System.Runtime.InteropServices;
using System.Threading;



using Semantics;

using KnowledgeBase;
using Semantics.Base;
using Pyramid;

namespace Semantics.Dialogue

{
    class DialogueEngine
    {
        Graph PragmatGraph;



        public delegate void PragmatTriggeredHandler(Node pragmatype, Utterance prelude);

        PragmatTriggeredHandler ag;

        public event PragmatTriggeredHandler PragmatTriggered
        {
            // Lock-free add: build the combined delegate from a snapshot and store it only if the
            // field still holds that snapshot, retrying otherwise so concurrent subscriptions are
            // not lost.
            add
            {
                PragmatTriggeredHandler temp = ag;
                PragmatTriggeredHandler flag;
                do
                {
                    flag = temp;
                    PragmatTriggeredHandler flag1 = (PragmatTriggeredHandler)Delegate.Combine(flag, value);
                    temp = Interlocked.CompareExchange<PragmatTriggeredHandler>(ref this.ag, flag1, flag);
                }
                while ((flag != temp));

            }

            remove
            {
                // Removal uses the same compare-exchange retry loop as add.
                PragmatTriggeredHandler temp = ag;
                PragmatTriggeredHandler flag;

                do
                {
                    flag = temp;
                    PragmatTriggeredHandler flag1 = (PragmatTriggeredHandler)Delegate.Remove(flag, value);
                    temp = Interlocked.CompareExchange<PragmatTriggeredHandler>(ref this.ag, flag1, flag);
                }
                while ((flag != temp));

            }

        }

        private Dialogue Dialogue = new Dialogue();


        public SortedList<Node, PragmatTriggeredHandler> Producers = new SortedList<Node, PragmatTriggeredHandler>();
        public DialogueEngine()
        {
            // Subscribing here ensures the event field is not null when Match invokes it.
            this.PragmatTriggered += new PragmatTriggeredHandler(DialogueEngine_PragmatTriggered);
            //Register a handler for a trigger node

            this.Producers.Add(DialogueConstants.TriggerNode, new PragmatTriggeredHandler(InquiryHandler));

        }

        public void InquiryHandler(Node pragmatype, Utterance prelude)
        {
            

        }

        void DialogueEngine_PragmatTriggered(Node pragmatype, Utterance prelude)
        {
            if (Producers.ContainsKey(pragmatype))
            {
                PragmatTriggeredHandler producer = Producers[pragmatype];
                producer(pragmatype, prelude); 
            }
        }

        /// <summary>
        /// Learn all the utterances
        /// </summary>
        /// <param name="dialogue"></param>
        public void LearnDialogue(Dialogue dialogue)
        {
           

            // Each call starts a new graph, so nodes enrolled by earlier calls are dropped.
            PragmatGraph = new Graph();


            LinkedList<Utterance>.Enumerator uenum = dialogue.Utterances.GetEnumerator();

            while (uenum.MoveNext())
            {
                Utterance utterance = uenum.Current;

                //Register pragmatype as node in the pragmatic graph
                if (this.PragmatGraph.ResolveNode(utterance.PragmaType) == null) this.PragmatGraph.EnrollNode(utterance.PragmaType);
                Utterance trigger = utterance.Trigger;

                if (trigger != null)
                {
                    if (utterance.PragmaType[DialogueConstants.TriggerNode] == null)utterance.PragmaType[DialogueConstants.TriggerNode] = trigger.PragmaType;

                }


            }
        }


        public void Match(List<Utterance> discourse)
        {
            // An empty discourse makes this index -1, which throws ArgumentOutOfRangeException.
            Utterance currentUttenrance = discourse[discourse.Count -1];

            List<Edge> edges = currentUttenrance.PragmaType.GetEdges(DialogueConstants.TriggerNode, Edge.EdgeDirection.Out, false);
            if (edges == null) return;
            for (int i = 0; i < edges.Count; i++)
            {
                Node node = edges[i].Outgoing;
                // Each target node raises the event with the current utterance as prelude, which
                // reaches the producer registered for that node.
                ag(node, currentUttenrance);
            }


        }


    }
}
