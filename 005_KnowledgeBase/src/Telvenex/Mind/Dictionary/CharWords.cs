using System;
using System.Collections.Generic;
using Pyramid;

namespace Telvenex.Mind.Dictionary
{
    /// <summary>
    /// The words of a dictionary that begin with one character, by their text; MaxWordLength is
    /// the length of the longest, so a segmentor knows how far to look ahead.
    /// </summary>
    [Serializable]
    public class CharWords
    {
        public char Character;
        public int MaxWordLength;
        private SortedList<string, List<Word>> words = new SortedList<string, List<Word>>(StringComparer.Ordinal);

        public CharWords(char character)
        {
            Character = character;
        }

        public void Add(Word word)
        {
            List<Word> list;
            if (!words.TryGetValue(word.Text, out list))
            {
                list = new List<Word>();
                words.Add(word.Text, list);
            }
            list.Add(word);
            if (word.Text.Length > MaxWordLength)
                MaxWordLength = word.Text.Length;
        }

        public bool Remove(Word word)
        {
            List<Word> list;
            if (!words.TryGetValue(word.Text, out list) || !list.Remove(word))
                return false;
            if (list.Count == 0)
                words.Remove(word.Text);
            return true;
        }

        /// <summary>
        /// The senses of the text; phrases (entries standing for a parsed phrase) only when asked
        /// for. Null when the text is no word.
        /// </summary>
        public Word[] GetWords(string text, bool includePhrase)
        {
            List<Word> list;
            if (!words.TryGetValue(text, out list))
                return null;
            if (includePhrase)
                return list.ToArray();
            List<Word> found = new List<Word>();
            foreach (Word w in list)
                if (!(w is WordEntry) || ((WordEntry)w).PhraseNode == null)
                    found.Add(w);
            return found.ToArray();
        }

        public IEnumerable<Word> Words
        {
            get
            {
                foreach (List<Word> list in words.Values)
                    foreach (Word word in list)
                        yield return word;
            }
        }
    }
}
