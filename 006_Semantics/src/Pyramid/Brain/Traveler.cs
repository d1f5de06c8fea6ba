using System.Collections.Generic;
using System.Text;
using System.Net;
using Telvenex.Mind;

namespace Pyramid.Brain
{
    /// <summary>
    /// Reads descriptions (see SNLG.Serializer) out: each as one sentence of its words in order.
    /// </summary>
    public class Traveler
    {
        private Graph Graph;

        public Traveler(Graph graph)
        {
            Graph = graph;
        }

        public string Travel(List<SemanticNode> descriptions)
        {
            StringBuilder text = new StringBuilder();
            foreach (SemanticNode description in descriptions)
            {
                foreach (SemanticConnection word in description.Children)
                    text.Append(word.Child.Value);
                text.Append("。\r\n");
            }
            return text.ToString();
        }

        /// <summary>
        /// The same sentences as HTML paragraphs; words that stand for nodes of the graph are bold.
        /// </summary>
        public string MakeHtml(List<SemanticNode> descriptions)
        {
            StringBuilder html = new StringBuilder("<html><body>");
            foreach (SemanticNode description in descriptions)
            {
                html.Append("<p>");
                foreach (SemanticConnection word in description.Children)
                {
                    string value = WebUtility.HtmlEncode(word.Child.Value);
                    Node node = word.Child.Ego;
                    if (node != null && Graph.ResolveNode(node.Id) == node)
                        html.Append("<b>").Append(value).Append("</b>");
                    else
                        html.Append(value);
                }
                html.Append("。</p>");
            }
            return html.Append("</body></html>").ToString();
        }
    }
}
