/*
 * Serializable record holding a sentence's numeric id and its text.
 */
using System;

namespace Semantics.Base
{
    [Serializable]
    public class CorpusSentence
    {
        public int SentenceId;
        public string Sentence;
    }
}
