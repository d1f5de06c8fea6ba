namespace KnowledgeBase.Pattern
{
    /// <summary>
    /// A conflict seen in the corpus between two patterns: the role of the winning pattern took
    /// the node that the role of the losing one wanted, Count times.
    /// </summary>
    public class PatternConflict
    {
        public int WinPatternId;
        public int WinRole;
        public int LostPatternId;
        public int LostRole;
        public int Count;
    }
}
