using System;
using System.Threading;
using System.Windows.Forms;
using KnowledgeBase;
using Semantics;
using Semantics.Base;
using Telvenex.Mind;
using Telvenex.Mind.Pattern;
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
        /// the program's knowledge set. With a memory, its nodes are stored there (their ids the database's).
        /// </summary>
        public static KnowledgeSet Make(string[] concepts, string[] words, Memory memory = null)
        {
            KnowledgeSet ks = new KnowledgeSet(-1) { Memory = memory };
            ks.Ontology = new Graph();
            foreach (string root in new[] { "[概念]", "是一种" })
                ks.Ontology.EnrollNode(new Node(memory == null ? 0 : memory.StoreNode(new Node(root)), root));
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
            ks.PatternSet = new SemanticPatternSet(ks, "语义模式");
            KnowledgeBase.Reference.KnowledgeSet = ks;
            return ks;
        }

        /// <summary>
        /// A pattern of the set: the roles' conceptions (the first is the core) make the conception.
        /// </summary>
        public static SemanticPattern AddPattern(KnowledgeSet ks, int id, string conception, double possibility, params string[] roles)
        {
            SemanticPattern pattern = new SemanticPattern();
            pattern.PatternId = id;
            pattern.Conception = conception;
            pattern.ConceptionNode = ks.ResolveOrInsertNode(conception, "[概念]");
            pattern.Type = SemanticPattern.PatternType.Combinatory;
            pattern.CoreRole = 0;
            pattern.Possibility = possibility;
            pattern.Roles = new SemanticRole[roles.Length];
            for (int i = 0; i < roles.Length; i++)
            {
                pattern.Roles[i] = new SemanticRole();
                pattern.Roles[i].RoleIndex = i;
                pattern.Roles[i].Attribute = "角色" + i;
                pattern.Roles[i].Conception = roles[i];
                pattern.Roles[i].Node = ks.Ontology.ResolveNode(roles[i]);
            }
            pattern.RebuildPatternString();
            ks.PatternSet.EnrollPattern(pattern);
            return pattern;
        }
    }

    static class Windows
    {
        /// <summary>
        /// Opens the form that make returns on an STA thread, runs check on it once it is shown,
        /// and closes it; fails with what the window threw.
        /// </summary>
        public static void ShowAndClose(Func<Form> make, Action<Form> check)
        {
            Display.Ensure();
            Form form = null;
            Exception failure = null;
            Thread ui = new Thread(() =>
            {
                try
                {
                    form = make();
                    form.Shown += delegate
                    {
                        try { check(form); }
                        finally { form.Close(); }
                    };
                    Application.Run(form);
                }
                catch (Exception e) { failure = e; }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Xunit.Assert.True(ui.Join(TimeSpan.FromSeconds(60)), "the window did not close");
            if (failure != null)
                throw new Exception("the window failed", failure);
        }
    }
}
