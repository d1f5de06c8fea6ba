using System;
using System.Collections.Generic;
using Pyramid;
using Pyramid.Brain;
using SemanticNode = Telvenex.Mind.SemanticNode;

namespace Semantics.Brain
{
	/// <summary>
	/// What is said about a node of the ontology: one sentence of the generator for each of its
	/// edges other than the is-kind-of ones, in the language given.
	/// </summary>
	public class ContentPlan
	{
		private Generator Generator;

		public ContentPlan(string language)
		{
			Generator = new Generator(language);
		}

		private static List<Edge> GetEdges(Node node)
		{
			List<Edge> edges = new List<Edge>();
			foreach (Edge edge in node.OutEdges)
				if (!edge.IsHierarchy)
					edges.Add(edge);
			foreach (Edge edge in node.InEdges)
				if (!edge.IsHierarchy)
					edges.Add(edge);
			return edges;
		}

		public string Travel(Node node)
		{
			List<string> texts = new List<string>();
			foreach (Edge edge in GetEdges(node))
				texts.Add(Generator.GenerateEdgeText(edge, node));
			return string.Join("。", texts.ToArray());
		}

		/// <summary>
		/// The sentences as HTML paragraphs, each end a link to its node (?nodeid=...).
		/// </summary>
		public string GetNodeHtml(string nodeid)
		{
			Node node = KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode(Convert.ToInt32(nodeid));
			string html = "<html><body>";
			foreach (Edge edge in GetEdges(node))
			{
				SemanticNode sentence = new SemanticNode();
				SemanticNode outgoing = new SemanticNode();
				outgoing.Value = edge.Outgoing.Value;
				outgoing.Ego = edge.Outgoing;
				sentence.AddChildNode(outgoing);
				SemanticNode relation = new SemanticNode();
				relation.Value = "的" + edge.Value + "是";
				sentence.AddChildNode(relation);
				SemanticNode incoming = new SemanticNode();
				incoming.Value = edge.Incoming.Value;
				incoming.Ego = edge.Incoming;
				sentence.AddChildNode(incoming);
				html += "<p>" + Generator.GenerateHtml(sentence) + "</p>";
			}
			return html + "</body></html>";
		}
	}
}
