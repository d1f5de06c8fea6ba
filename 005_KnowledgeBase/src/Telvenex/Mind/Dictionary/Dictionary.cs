using System;
using System.Collections.Generic;
using System.Data;
using Pyramid;
using KnowledgeBase;
using Telvenex.Mind.DataAccess;

namespace Telvenex.Mind.Dictionary
{
    /// <summary>
    /// The words of a knowledge set, grouped by their first character for segmentation. A
    /// dictionary with an architecture (a database schema) keeps its words in that schema's
    /// Words tables through CoWords; without one it lives in memory only.
    /// </summary>
    public class Dictionary : IDictSeg
    {
        private KnowledgeSet KnowledgeSet;
        private string Architecture;
        private CoWords coWords;
        private SortedList<char, CharWords> charwords = new SortedList<char, CharWords>();
        private bool isLoaded;

        public Dictionary()
        {
        }

        public Dictionary(KnowledgeSet knowledgeset, string architecture)
        {
            KnowledgeSet = knowledgeset;
            Architecture = architecture;
            if (architecture != null)
            {
                coWords = new CoWords();
                coWords.Architecture = architecture;
            }
        }

        public List<CharWords> Characters
        {
            get { return new List<CharWords>(charwords.Values); }
        }

        /// <summary>
        /// Loaded, or holding words (a dictionary restored from a snapshot is filled word by word).
        /// </summary>
        public bool IsLoaded
        {
            get { return isLoaded || charwords.Count > 0; }
        }

        public void Initialize()
        {
            charwords.Clear();
            isLoaded = false;
        }

        /// <summary>
        /// Reads the words of the architecture from its WordsView.
        /// </summary>
        public void LoadDictionary()
        {
            DataSet ds = new DataSet();
            coWords.FillDataSetByConditionAndSort("[" + Architecture + "].[WordsView]", null, "Word", ds);
            // a word of the treebank names its node by id; another by its conception
            bool byid = ds.Tables[0].Columns.Contains("NodeId");
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                WordEntry entry = new WordEntry(((string)row["Word"]).Trim(), row.IsNull("Conception") ? null : ((string)row["Conception"]).Trim());
                if (!row.IsNull("WordType")) entry.Type = ((string)row["WordType"]).Trim();
                if (!row.IsNull("Frequency")) entry.Frequency = (int)row["Frequency"];
                if (!row.IsNull("Priority")) entry.Priority = (int)row["Priority"];
                if (!row.IsNull("Example")) entry.Example = ((string)row["Example"]).Trim();
                if (byid && KnowledgeSet != null && KnowledgeSet.Ontology != null)
                    entry.Node = row.IsNull("NodeId") ? null : KnowledgeSet.Ontology.ResolveNode((int)row["NodeId"]);
                else if (entry.Conception != null && KnowledgeSet != null && KnowledgeSet.Ontology != null)
                    entry.Node = KnowledgeSet.Ontology.ResolveNode(entry.Conception);
                Enroll(entry);
            }
            isLoaded = true;
        }

        /// <summary>
        /// Every valued node of the ontology becomes a word that names it.
        /// </summary>
        public void LoadOntology(Graph ontology)
        {
            for (int i = 0; i < ontology.Nodes.Count; i++)
                EnrollNode(ontology.Nodes[i]);
            isLoaded = true;
        }

        /// <summary>
        /// The named entities learnt from the corpus become phrases: words that stand for a parsed
        /// semantic node.
        /// </summary>
        public void LoadPhrases()
        {
            DataSet ds = new DataSet();
            new CoBase().FillDataSetByConditionAndSort("[ChineseTreebank].[NamedEntity]", null, "InstanceId", ds);
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                SemanticNode phrase = XmlSemanticNode.FromXml((string)row["Entity"]);
                KnowledgeSet.RecoverSemanticNode(phrase);
                Node ego = ((Node)phrase).Ego;
                WordEntry entry = new WordEntry((string)row["Text"], ego == null ? null : ego.Value);
                entry.Node = ego;
                entry.PhraseNode = phrase;
                Enroll(entry);
            }
        }

        public void EnrollNode(Node node)
        {
            if (string.IsNullOrEmpty(node.Value) || node is Edge)
                return;
            Word word = new Word(node.Text ?? node.Value, node.Value);
            word.Node = node;
            Enroll(word);
        }

        private void Enroll(Word word)
        {
            if (string.IsNullOrEmpty(word.Text))
                return;
            GetOrAddCharWords(word.Text[0]).Add(word);
        }

        private CharWords GetOrAddCharWords(char c)
        {
            CharWords cw;
            if (!charwords.TryGetValue(c, out cw))
            {
                cw = new CharWords(c);
                charwords.Add(c, cw);
            }
            return cw;
        }

        public CharWords GetCharWords(char c)
        {
            CharWords cw;
            charwords.TryGetValue(c, out cw);
            return cw;
        }

        /// <summary>
        /// The senses of the text whose conception or type is type (all senses for a null type).
        /// </summary>
        public Word[] MatchWords(string text, string type)
        {
            List<Word> matched = new List<Word>();
            foreach (Word w in GetWords(text))
                if (type == null || w.Type == type || w.Conception == type)
                    matched.Add(w);
            return matched.ToArray();
        }

        public Word InsertWord(string word, string conception, string type, int frequency, int newpriority, string example)
        {
            WordEntry entry = new WordEntry(word, conception);
            entry.Type = type;
            entry.Frequency = frequency;
            entry.Priority = newpriority;
            entry.Example = example;
            InsertWord(entry);
            return entry;
        }

        public void InsertWord(Word word)
        {
            if (coWords != null)
            {
                coWords.InsertWord(ToEntry(word));
            }
            Enroll(word);
        }

        public void InsertWord(string word, string[] types, int[] frequencies)
        {
            for (int i = 0; i < types.Length; i++)
                InsertWord(word, types[i], types[i], frequencies[i], 0, null);
        }

        public void ModifyWord(string word, string previousconception, string conception, string newtype, int newfrequency, int newpriority, string example)
        {
            Word old = GetWordByConception(word, previousconception);
            WordEntry entry = old as WordEntry ?? new WordEntry(word, conception);
            entry.Conception = conception;
            entry.Type = newtype;
            entry.Frequency = newfrequency;
            entry.Priority = newpriority;
            entry.Example = example;
            ModifyWord(word, previousconception, entry);
        }

        /// <summary>
        /// Replaces the sense of the word that had previousconception by wordentry.
        /// </summary>
        public void ModifyWord(string word, string previousconception, Word wordentry)
        {
            if (coWords != null)
            {
                coWords.ModifyWord(word, previousconception, ToEntry(wordentry));
            }
            Word old = GetWordByConception(word, previousconception);
            if (old != null)
                GetCharWords(word[0]).Remove(old);
            Enroll(wordentry);
        }

        public void DeleteWord(string word, string conception)
        {
            Word old = GetWordByConception(word, conception);
            if (old != null)
                DeleteWord(old);
        }

        public void DeleteWord(Word word)
        {
            if (coWords != null)
                coWords.DeleteWord(word.Text, word.Conception);
            CharWords cw = GetCharWords(word.Text[0]);
            if (cw != null)
                cw.Remove(word);
        }

        public Word[] GetWords(string word)
        {
            CharWords cw = string.IsNullOrEmpty(word) ? null : GetCharWords(word[0]);
            Word[] words = cw == null ? null : cw.GetWords(word, true);
            return words ?? new Word[0];
        }

        /// <summary>
        /// The sense of the word of that type (or conception), or null.
        /// </summary>
        public Word GetWord(string word, string type)
        {
            Word[] words = MatchWords(word, type);
            return words.Length > 0 ? words[0] : null;
        }

        /// <summary>
        /// The word as the store takes it: itself when it is an entry, else an entry of its text,
        /// conception and type.
        /// </summary>
        private static WordEntry ToEntry(Word word)
        {
            WordEntry entry = word as WordEntry;
            if (entry == null)
            {
                entry = new WordEntry(word.Text, word.Conception);
                entry.Type = word.Type;
            }
            return entry;
        }

        private Word GetWordByConception(string word, string conception)
        {
            foreach (Word w in GetWords(word))
                if (w.Conception == conception)
                    return w;
            return null;
        }

        /// <summary>
        /// A word that names the conception. The dictionary holds one language, so the language
        /// is not looked at.
        /// </summary>
        public Word GetConceptionWord(string conception, string langauge)
        {
            foreach (CharWords cw in charwords.Values)
                foreach (Word word in cw.Words)
                    if (word.Conception == conception)
                        return word;
            return null;
        }

        /// <summary>
        /// Gives the word the conception: true when it had another one, false when it had it
        /// already.
        /// </summary>
        public bool EditWord(string word, string conception)
        {
            Word[] words = GetWords(word);
            foreach (Word w in words)
                if (w.Conception == conception)
                    return false;
            if (words.Length > 0)
                ModifyWord(word, words[0].Conception, conception, words[0].Type, 0, 0, null);
            else
                InsertWord(word, conception, null, 0, 0, null);
            return true;
        }

        /// <summary>
        /// The word that stands for the node, made and enrolled when there is none.
        /// </summary>
        public Word TakingNode(Node node)
        {
            foreach (Word word in GetWords(node.Text ?? node.Value))
                if (word.Node == node)
                    return word;
            Word taken = new Word(node.Text ?? node.Value, node.Value);
            taken.Node = node;
            Enroll(taken);
            return taken;
        }
    }
}
