namespace Semantics.Base
{
    /// <summary>
    /// Roles of a semantic connection that are not a role of the parent's pattern.
    /// </summary>
    public static class SemanticConnectionRole
    {
        /// <summary>
        /// The connection splits a word: the child spans from its leaf head to its leaf tail.
        /// </summary>
        public const int split = -2;
    }
}
