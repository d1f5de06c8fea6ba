/*
 * Exposes IMentor operations to .NET remoting by deriving from MarshalByRefObject and forwarding
 * each call to one mentor obtained from Reference's singleton. The mentor is fetched on first use
 * and cached in a static field shared by every instance, so a handler must already be subscribed
 * to Reference's GetMentorEvent by then.
 */
using System;
using System.Collections;
using Telvenex.Mind;

namespace Semantics.Base
{
    public class RemotableMentor : MarshalByRefObject
    {
        static private IMentor mentorimplement;

        public RemotableMentor()
        {
        }

        /// <summary>
        /// Resolved once; a handler subscribed or changed later does not replace the cached
        /// instance.
        /// </summary>
        static private IMentor MentorImplement
        {
            get
            {
                if (mentorimplement == null)
                    mentorimplement = Reference.GetReference().GetMentor();
                return mentorimplement;
            }
        }

        public string GetSemanticNode(int sentenceid)
        {
            return MentorImplement.GetSemanticNode(sentenceid);
        }

        public void SaveSemanticNode(int sentenceid, string xmlsemanticnode)
        {
            MentorImplement.SaveSemanticNode(sentenceid, xmlsemanticnode);
        }

        public ArrayList GetCorpusSentences()
        {
            return MentorImplement.GetCorpusSentences();
        }

        public void CreateNode(string word, int categoryid)
        {
            MentorImplement.CreateNode(word, categoryid);
        }

        public ArrayList GetSubCategories(int nodeid)
        {
            return MentorImplement.GetSubCategories(nodeid);
        }
    }
}
