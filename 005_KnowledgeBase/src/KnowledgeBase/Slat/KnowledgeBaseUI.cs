namespace KnowledgeBase.Slat
{
    /// <summary>
    /// The user interface of a knowledge set: the set its windows show.
    /// </summary>
    public class KnowledgeBaseUI
    {
        public KnowledgeSet KnowledgeSet;

        public KnowledgeBaseUI(KnowledgeSet knowledgeset)
        {
            KnowledgeSet = knowledgeset;
        }
    }
}
