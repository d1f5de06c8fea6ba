/*
 * Process-wide lookup point: a lazily created singleton exposes an event through which another
 * component supplies the IMentor, and a static slot holds the registered ILabelMatch. The mentor
 * is obtained on demand by invoking the event's delegate, so a handler must be subscribed before
 * GetMentor is called. The label matcher is independent of the singleton and is set through
 * RegisterLabelMatcher.
 */
using System;
using System.Collections.Generic;
using Telvenex.Mind;

namespace Semantics.Base
{
    public class Reference
    {
        static Reference reference;

        public static Reference GetReference()
        {
            if (reference == null)
                reference = new Reference();
            return reference;
        }

        public delegate IMentor GetMentorEventHandler();

        private GetMentorEventHandler q;
        /// <summary>
        /// Both accessors swap the delegate with CompareExchange and retry until no other thread
        /// has changed q in between, so concurrent subscriptions are not lost.
        /// </summary>
        public event GetMentorEventHandler GetMentorEvent
        {
            add
            {
                GetMentorEventHandler currentq = q;
                GetMentorEventHandler localq;

                do
                {
                    localq = currentq;
                    GetMentorEventHandler newq = (GetMentorEventHandler)System.Delegate.Combine(localq, value);
                    currentq = System.Threading.Interlocked.CompareExchange(ref q, newq, localq);
                }
                while (currentq != localq);
            }
            remove
            {
                GetMentorEventHandler currentq = q;
                GetMentorEventHandler localq;

                do
                {
                    localq = currentq;
                    GetMentorEventHandler newq = (GetMentorEventHandler)System.Delegate.Remove(localq, value);
                    currentq = System.Threading.Interlocked.CompareExchange(ref q, newq, localq);
                }
                while (currentq != localq);
            }
        }

        /// <summary>
        /// With no handler subscribed q is null and the call throws NullReferenceException; with
        /// several handlers only the last one's return value comes back.
        /// </summary>
        public IMentor GetMentor()
        {
            return q();
        }

        static ILabelMatch lablematcher;
        public static ILabelMatch LabelMatcher
        {
            get { return Reference.lablematcher; }
        }

        public static void RegisterLabelMatcher(ILabelMatch matcher)
        {
            Reference.lablematcher = matcher;
        }
    }
}
