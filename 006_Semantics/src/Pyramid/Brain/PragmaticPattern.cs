namespace Pyramid.Brain
{
    public class PragmaticPattern
    {
        public delegate void PragmaticHandler(Node node);
        public string Text;
        public Graph PatternGraph;
        public PragmaticHandler Handler;
        /// <summary>
        /// PatternGraph stays null until the knowledge set structuralizes Text; the handler may be
        /// null.
        /// </summary>
        public PragmaticPattern(string text, PragmaticHandler handler)
        {
            Text = text;
            Handler = handler;
        }
    }
}
