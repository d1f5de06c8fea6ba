using KnowledgeBase;
using Telvenex.Mind;
using Telvenex.Mind.DataAccess;
using Telvenex.Mind.Pattern;

namespace Pyramid.Learn
{
    /// <summary>
    /// Learns the semantic patterns and the words of annotated semantic trees into a knowledge
    /// set: each inner node gives the pattern of its children's roles and conceptions (a known
    /// one, or a new one that is stored), each leaf a word of its conception.
    /// </summary>
    public class PatternLearner
    {
        protected KnowledgeSet KnowledgeSet;
        protected CoBase coBase = new CoBase();
        private CoSemanticPattern coSemanticPattern = new CoSemanticPattern();

        public PatternLearner() : this(KnowledgeBase.Reference.KnowledgeSet)
        {
        }

        public PatternLearner(KnowledgeSet knowledgeset)
        {
            KnowledgeSet = knowledgeset;
        }

        private SemanticPatternSet PatternSet
        {
            get { return KnowledgeSet.PatternSet; }
        }

        /// <summary>
        /// Learns the tree of a corpus sentence, recording where each pattern was seen.
        /// </summary>
        public void LearnPattern(SemanticNode node, int sentenceid)
        {
            node.SentenceId = sentenceid;
            LearnPattern(node, true);
        }

        /// <summary>
        /// Learns every inner node of the tree, children first; with save the new patterns and
        /// their sources go to the database.
        /// </summary>
        public void LearnPattern(SemanticNode node, bool save)
        {
            foreach (SemanticConnection connection in node.Children)
                LearnPattern(connection.Child, save);
            if (node.Children.Count > 0)
                LearnCurrentNode(node, save);
        }

        /// <summary>
        /// Gives the node the pattern of its children: the set's pattern of that form, else a new
        /// one enrolled in the set.
        /// </summary>
        public void LearnCurrentNode(SemanticNode node, bool save)
        {
            SemanticPattern learnt = PatternSet.AnalyzePattern(node);
            SemanticPattern pattern = PatternSet.FindSemanticPattern(learnt.ConceptionSequence);
            if (pattern == null)
            {
                learnt.PatternId = save ? coSemanticPattern.InsertPattern(learnt) : -(PatternSet.PatternIdHashtable.Count + 1);
                PatternSet.EnrollPattern(learnt);
                pattern = learnt;
            }
            node.Pattern = pattern;
            if (save && node.SentenceId != 0)
                coSemanticPattern.SaveSemanticPatternSource(node);
        }

        /// <summary>
        /// Puts the leaves of the tree into the dictionary under the conception their connection
        /// (or the leaf itself) names, unless the word has that conception already.
        /// </summary>
        public void LearnVocabulary(SemanticNode node, SemanticConnection parentcon, int sentenceid)
        {
            if (node.Children.Count > 0)
            {
                foreach (SemanticConnection connection in node.Children)
                    LearnVocabulary(connection.Child, connection, sentenceid);
                return;
            }
            string conception = null;
            if (parentcon != null && parentcon.Node != null)
                conception = parentcon.Node.Value;
            else if (parentcon != null && parentcon.Conception != null)
                conception = parentcon.Conception.Value;
            else if (node.Conception != null)
                conception = node.Conception.Value;
            if (conception != null && KnowledgeSet.Dictionary.GetWord(node.Value, conception) == null)
                KnowledgeSet.Dictionary.InsertWord(node.Value, conception, null, 1, 0, null);
        }
    }
}
