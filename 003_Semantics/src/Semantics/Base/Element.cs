namespace Semantics.Base
{
    /// <summary>
    /// An element of a chart: a constituent of a type (a word type or a rule's left side) with its
    /// possibility.
    /// </summary>
    public class Element
    {
        public string Type;
        public double Possibility;

        public override string ToString()
        {
            return Type + "(" + Possibility + ")";
        }
    }
}
