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
			List<Edge> edges = new List<Edge>(node.OutEdges);
			edges.AddRange(node.InEdges);
			return edges.FindAll(e => !e.IsHierarchy);
		}

		public string Travel(Node node)
		{
			List<string> texts = GetEdges(node).ConvertAll(e => Generator.GenerateEdgeText(e, node));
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
				sentence.AddChildNode(new SemanticNode { Value = edge.Outgoing.Value, Ego = edge.Outgoing });
				sentence.AddChildNode(new SemanticNode { Value = "的" + edge.Value + "是" });
				sentence.AddChildNode(new SemanticNode { Value = edge.Incoming.Value, Ego = edge.Incoming });
				html += "<p>" + Generator.GenerateHtml(sentence) + "</p>";
			}
			return html + "</body></html>";
		}
	}
}
