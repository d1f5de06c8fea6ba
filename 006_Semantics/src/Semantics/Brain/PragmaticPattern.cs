/*
 * Pairs a text pattern with a handler that receives a Node; the constructor stores only the text
 * and handler, so PatternGraph starts null.
 */
using Semantics.Base;

namespace Semantics.Brain
{
    /// <summary>
    /// 结构性语用现象的匹配模式
    /// </summary>
    public class PragmaticPattern
    {

        public delegate void PragmaticHandler(Node node);

        public string Text;
        public Graph PatternGraph;

        public PragmaticHandler Handler;

        public PragmaticPattern(string text, PragmaticHandler handler)
        {
            this.Text = text;
            this.Handler = handler;
        }

    }

}
