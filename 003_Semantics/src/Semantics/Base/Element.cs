using System;
using System.Collections;

namespace Semantics.Base
{
    /// <summary>
    /// An element of a chart: a constituent of a type (a word type or a rule's left side) with its
    /// possibility; a word keeps its text, a constituent the rule that made it and its children.
    /// </summary>
    public class Element
    {
        public string Type;
        public double Possibility;
        public string Text;
        public Semantics.Rule.SemanticRule Rule;
        public ArrayList Children = new ArrayList();

        public Element()
        {
        }

        public Element(string type, string text, int possibility)
        {
            Type = type;
            Text = text;
            Possibility = possibility;
        }

        /// <summary>
        /// The same constituent with a list of its own (the children are shared).
        /// </summary>
        public Element Copy()
        {
            Element element = new Element();
            element.Type = Type;
            element.Possibility = Possibility;
            element.Text = Text;
            element.Rule = Rule;
            element.Children.AddRange(Children);
            return element;
        }

        /// <summary>
        /// The words of a tagged sentence, "text/type" separated by spaces (a word without a type
        /// is its own type), each with possibility 1.
        /// </summary>
        public static Element[] BreakString(string words)
        {
            ArrayList elements = new ArrayList();
            foreach (string token in words.Split(new char[] { ' ', '\t', '\r', '\n', '　' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int slash = token.LastIndexOf('/');
                if (slash <= 0 || slash == token.Length - 1)
                    elements.Add(new Element(token, token, 1));
                else
                    elements.Add(new Element(token.Substring(slash + 1), token.Substring(0, slash), 1));
            }
            return (Element[])elements.ToArray(typeof(Element));
        }

        public override string ToString()
        {
            return (Text == null ? "" : Text + "/") + Type + "(" + Possibility + ")";
        }
    }
}
