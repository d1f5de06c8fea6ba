using KnowledgeBase;
using Semantics;
using Xunit;
using Dictionary = Telvenex.Mind.Dictionary.Dictionary;

namespace Pyramid.Tests
{
    // the tests that set the program's knowledge set (KnowledgeBase.Reference.KnowledgeSet) run one at a time
    [CollectionDefinition("knowledge set")]
    public class KnowledgeSetCollection
    {
    }

    static class TestKnowledge
    {
        /// <summary>
        /// A knowledge set in memory whose ontology holds the concepts (each "concept" or
        /// "concept:super") and whose dictionary holds the words (each "word:concept"); it becomes
        /// the program's knowledge set.
        /// </summary>
        public static KnowledgeSet Make(string[] concepts, string[] words)
        {
            KnowledgeSet ks = new KnowledgeSet(-1);
            ks.Ontology = new Graph();
            ks.Ontology.EnrollNode(new Node("[概念]"));
            ks.Ontology.EnrollNode(new Node("是一种"));
            ks.Ontology.ResolveSpecialNodes();
            foreach (string c in concepts)
            {
                string[] parts = c.Split(':');
                if (parts.Length == 1)
                    ks.ResolveOrInsertNode(parts[0], "[概念]");
                else
                    ks.ResolveOrInsertNode(parts[0], parts[1]);
            }
            Dictionary dictionary = new Dictionary(ks, null);
            foreach (string w in words)
            {
                string[] parts = w.Split(':');
                dictionary.InsertWord(parts[0], parts[1], "n", 1, 0, null).Node = ks.Ontology.ResolveNode(parts[1]);
            }
            ks.Dictionary = dictionary;
            KnowledgeBase.Reference.KnowledgeSet = ks;
            return ks;
        }
    }
}
