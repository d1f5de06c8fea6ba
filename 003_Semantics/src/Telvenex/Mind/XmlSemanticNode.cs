/*
 * Turns a tree of semantic nodes into XML text and back. ToXml writes the wrapped node as the root
 * element and recurses through its Children, putting each connection in a Connection element that
 * holds the child's own SemanticNode element. FromXml parses that text, and ReadNode rebuilds the
 * tree, linking each connection to both its parent and its child. Optional attributes are written
 * only when they are set. When one is absent on reading, the field keeps whatever the constructor
 * gave it.
 */
using System;
using System.IO;
using System.Xml;
using Pyramid;

namespace Telvenex.Mind
{
    /// <summary>
    /// Writes a tree of semantic nodes to XML and reads it back. The ontology node (Ego) and the
    /// pattern are written as their ids; reading gives placeholders with those ids, which
    /// KnowledgeSet.RecoverSemanticNode resolves against a knowledge set.
    /// </summary>
    public class XmlSemanticNode
    {
        private SemanticNode Node;

        public XmlSemanticNode(SemanticNode node)
        {
            Node = node;
        }

        public string ToXml()
        {
            XmlDocument doc = new XmlDocument();
            // A child reached through two connections is written once for each connection. It is
            // then read back as two separate nodes.
            doc.AppendChild(WriteNode(doc, Node));
            StringWriter writer = new StringWriter();
            // Saving to a StringWriter makes the declaration name UTF-16, the writer's encoding.
            doc.Save(writer);
            return writer.ToString();
        }

        private static XmlElement WriteNode(XmlDocument doc, SemanticNode node)
        {
            XmlElement element = doc.CreateElement("SemanticNode");
            element.SetAttribute("Value", node.Value);
            // The enum member name is written here, and ReadNode parses it by name. Renaming a
            // SliceType member therefore stops older XML from loading.
            element.SetAttribute("Type", node.Type.ToString());
            if (node.SentenceId != 0)
                element.SetAttribute("SentenceId", node.SentenceId.ToString());
            // The cast makes this read the Ego field declared on Pyramid.Node.
            if (((Pyramid.Node)node).Ego != null)
                element.SetAttribute("EgoId", ((Pyramid.Node)node).Ego.Id.ToString());
            if (node.Pattern != null)
                element.SetAttribute("PatternId", node.Pattern.PatternId.ToString());
            // A conception is kept only as its Value text and is rebuilt from that text on
            // reading.
            if (node.Conception != null)
                element.SetAttribute("Conception", node.Conception.Value);
            if (node.NodeConception != null)
                element.SetAttribute("NodeConception", node.NodeConception);
            foreach (SemanticConnection connection in node.Children)
            {
                XmlElement connelement = doc.CreateElement("Connection");
                connelement.SetAttribute("Role", connection.Role.ToString());
                if (connection.Attribute != null)
                    connelement.SetAttribute("Attribute", connection.Attribute);
                if (connection.Conception != null)
                    connelement.SetAttribute("Conception", connection.Conception.Value);
                connelement.AppendChild(WriteNode(doc, connection.Child));
                element.AppendChild(connelement);
            }
            return element;
        }

        public static SemanticNode FromXml(string xml)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, LoadXml fetches no external resources such as DTDs.
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            return ReadNode(doc.DocumentElement);
        }

        private static SemanticNode ReadNode(XmlElement element)
        {
            // Both the root element and each nested child must be named SemanticNode. Any other
            // name throws.
            if (element.Name != "SemanticNode")
                throw new Exception("Invalid XML of SemanticNode: '" + element.Name + "'!");
            SemanticNode node = new SemanticNode();
            node.Value = element.GetAttribute("Value");
            // A missing Type attribute reads as an empty string, which Enum.Parse rejects with an
            // exception.
            node.Type = (SliceType)Enum.Parse(typeof(SliceType), element.GetAttribute("Type"));
            if (element.HasAttribute("EgoId"))
                ((Pyramid.Node)node).Ego = new Pyramid.Node(Convert.ToInt32(element.GetAttribute("EgoId")), null);
            if (element.HasAttribute("PatternId"))
            {
                node.Pattern = new SemanticPattern();
                node.Pattern.PatternId = Convert.ToInt32(element.GetAttribute("PatternId"));
            }
            if (element.HasAttribute("Conception"))
                node.Conception = new Conception(element.GetAttribute("Conception"));
            if (element.HasAttribute("NodeConception"))
                node.NodeConception = element.GetAttribute("NodeConception");
            // Every child element is taken as a Connection; its name is not checked.
            foreach (XmlElement connelement in element.ChildNodes)
            {
                SemanticConnection connection = new SemanticConnection();
                connection.Role = Convert.ToInt32(connelement.GetAttribute("Role"));
                if (connelement.HasAttribute("Attribute"))
                    connection.Attribute = connelement.GetAttribute("Attribute");
                if (connelement.HasAttribute("Conception"))
                    connection.Conception = new Conception(connelement.GetAttribute("Conception"));
                connection.Parent = node;
                // The connection's first child is the nested node element, read recursively.
                connection.Child = ReadNode((XmlElement)connelement.FirstChild);
                node.Children.Add(connection);
                // The link is recorded on both ends, in the parent's Children and the child's
                // Parents.
                connection.Child.Parents.Add(connection);
            }
            if (element.HasAttribute("SentenceId"))
                node.SentenceId = Convert.ToInt32(element.GetAttribute("SentenceId"));
            return node;
        }
    }
}
