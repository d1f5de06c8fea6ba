/*
 * Converts a SemanticPattern's center role and attribute patterns to XML text and back. Writing
 * produces a SemanticPattern root with a CenterRole attribute and a SemanticStar child. That child
 * holds one EdgePattern per attribute pattern, each with three EdgePatternElement children tagged
 * Outgoing, Relation or Incoming. An explicit element is stored as its role's RoleIndex. Reading
 * resolves that number against pattern.Roles, so the roles must already be in the pattern before
 * loading.
 */
using System;
using System.Xml;
using Telvenex.Mind;

namespace Semantics.Base
{
	/// <summary>
	/// Summary description for XmlSemanticPattern.
	/// </summary>
	public class XmlSemanticPattern
	{
		public static string SemanticPatternToXml(SemanticPattern pattern)
		{
			System.Xml.XmlDocument doc = new XmlDocument();
			XmlElement defult = doc.CreateElement("SemanticPattern");
			doc.AppendChild(defult);

			XmlAttribute attr = doc.CreateAttribute("CenterRole");
			// Written with ToString and read back with Convert.ToInt32, so the round trip expects
			// an integer.
			attr.Value = pattern.CenterRole.ToString();
			defult.Attributes.Append(attr);

			XmlElement semanticstar = doc.CreateElement("SemanticStar");
			defult.AppendChild(semanticstar);

			for(int i=0; i<pattern.AttributePatterns.Count; i++) 
			{
				SemanticPattern.AttributePattern pt = pattern.AttributePatterns[i];
				XmlElement edgepatternelement = doc.CreateElement("EdgePattern");
				semanticstar.AppendChild(edgepatternelement);

				XmlElement outgoingroleelement = CreateElement(doc, pt.OutgoingRole, "Outgoing");
				edgepatternelement.AppendChild(outgoingroleelement);

				XmlElement relationroleelement = CreateElement(doc, pt.RelationRole, "Relation");
				edgepatternelement.AppendChild(relationroleelement);

				XmlElement incomingroleelement = CreateElement(doc, pt.IncomingRole, "Incoming");
				edgepatternelement.AppendChild(incomingroleelement);
			}

			// No XML declaration is written, because the document holds none. This keeps the root
			// element as its first child node.
			System.IO.StringWriter exml = new System.IO.StringWriter();
			XmlTextWriter impl = new XmlTextWriter(exml);
			doc.WriteTo(impl);
			return exml.ToString();
		}

		private static XmlElement CreateElement(XmlDocument document, GraphGrammar.Element element, string position)
		{
			XmlElement roleelement = document.CreateElement("EdgePatternElement");

			XmlAttribute attr = document.CreateAttribute("Position");
			attr.Value = position;
			roleelement.Attributes.Append(attr);

			attr = document.CreateAttribute("Type");
			attr.Value = element.Type.ToString();
			roleelement.Attributes.Append(attr);

			// Only an explicit element records a role. ImplicitNode is never written, so an
			// Implicit element comes back without its node.
			if (element.ExplicitRole != null)
			{
				attr = document.CreateAttribute("ExplicitRole");
				attr.Value = element.ExplicitRole.RoleIndex.ToString();
				roleelement.Attributes.Append(attr);
			}

			return roleelement;
		}

		public static void XmlToSemanticPattern(SemanticPattern pattern, string xml)
		{
			XmlDocument document = new XmlDocument();
			// A null resolver stops the parser from fetching external DTDs or entities.
			document.XmlResolver = null;
			document.LoadXml(xml);

			// Expects the root element to be the first child node, as SemanticPatternToXml writes
			// it, with no declaration or comment before it.
			XmlElement defult = (XmlElement)document.ChildNodes[0];

			XmlAttribute aone = defult.Attributes["CenterRole"];
			if (aone != null)
				pattern.CenterRole = Convert.ToInt32(aone.Value);

			XmlElement semanticstar = defult["SemanticStar"];
			if (semanticstar != null)
			{
				foreach (System.Xml.XmlNode stone in semanticstar.ChildNodes)
				{
					if (stone.Name == "EdgePattern")
					{
						SemanticPattern.AttributePattern ap = GetEdgePattern((XmlElement)stone, pattern);
						// Appends to the existing AttributePatterns and does not clear them first.
						pattern.AttributePatterns.Add(ap);
					}
				}
			}
		}

		public static SemanticPattern.AttributePattern GetEdgePattern(XmlElement edgepatternelement, SemanticPattern pattern)
		{
			SemanticPattern.AttributePattern ea = new SemanticPattern.AttributePattern();
			foreach (System.Xml.XmlNode stone in edgepatternelement.ChildNodes)
			{
				if (stone.Name == "EdgePatternElement")
				{
					GraphGrammar.Element el = GetRoleElement((XmlElement)stone, pattern);

					// Every element needs a Position attribute. An element with any other Position
					// is parsed but then dropped.
					string elposition = stone.Attributes["Position"].Value;
					if (elposition == "Outgoing")
						ea.OutgoingRole = el;
					else if (elposition == "Relation")
						ea.RelationRole = el;
					else if (elposition == "Incoming")
						ea.IncomingRole = el;
				}
			}
			return ea;
		}

		public static GraphGrammar.Element GetRoleElement(XmlElement roleelement, SemanticPattern pattern)
		{
			GraphGrammar.Element re = new GraphGrammar.Element();
			string eltype = roleelement.Attributes["Type"].Value;
			// Any other Type leaves the default value 0, which is Subsuming. For example,
			// "Implicit" comes back as Subsuming.
			if (eltype == "Explicit")
			{
				re.Type = GraphGrammar.Element.ElementType.Explicit;
				string roleindex = roleelement.Attributes["ExplicitRole"].Value;
				int roleint=Convert.ToInt32(roleindex);
				// The stored RoleIndex is used as a list position here, so it matches only when
				// each role's RoleIndex equals its position in Roles.
				re.ExplicitRole = pattern.Roles[roleint];
			}
			else if (eltype == "Subsuming")
				re.Type = GraphGrammar.Element.ElementType.Subsuming;
			return re;
		}

	}
}
