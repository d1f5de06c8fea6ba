using System;
using KnowledgeBase;
using Telvenex.Mind;
using Pyramid.Omni;
using Pyramid.TELRARA;

namespace Pyramid.Brain
{
	/// <summary>
	/// The semantic network of a sentence, from its parse: a node for each word, standing for the
	/// word's ontology node (Ego); a phrase is the node of its core role's word, with an edge to
	/// each other role's node whose relation is the ontology node named by the role's attribute
	/// (roles without such a relation, function words, are left out).
	/// </summary>
	public class Structuralizer
	{
		private KnowledgeSet KnowledgeSet;

		public Structuralizer(KnowledgeSet knowledgeset)
		{
			KnowledgeSet = knowledgeset;
		}

		/// <summary>
		/// Parses the unit's text into its SemanticNode, its network SN and that network's root.
		/// </summary>
		public void Structuralize(PragmaticUnit unit)
		{
			unit.SemanticNode = Parse(unit.Text);
			unit.SN = new Graph();
			unit.RootNode = Structuralize(unit.SemanticNode, unit.SN);
		}

		/// <summary>
		/// The network of the sentence the words make.
		/// </summary>
		public Graph Structuralize(string[] words)
		{
			return Structuralize(Parse(string.Concat(words)));
		}

		public Graph Structuralize(SemanticNode node)
		{
			Graph sn = new Graph();
			Structuralize(node, sn);
			return sn;
		}

		private SemanticNode Parse(string text)
		{
			OmniController omni = new OmniController(KnowledgeSet, EnumGrammarType.PCSGPlus);
			SemanticNode node = omni.GetParsingResult(omni.Process(text));
			if (node == null)
				throw new Exception("无法分析'" + text + "'");
			return node;
		}

		private Node Structuralize(SemanticNode node, Graph sn)
		{
			SemanticPattern pattern = node.Pattern;
			if (pattern == null || node.Children.Count == 0)
			{
				Node word = new Node(node.Value);
				word.Ego = ((Node)node).Ego;
				return sn.EnrollNode(word);
			}
			Node head = Structuralize(node.Children[pattern.CoreRole].Child, sn);
			for (int i = 0; i < node.Children.Count; i++)
			{
				string attribute = pattern.Roles[i].Attribute;
				Node relation = i == pattern.CoreRole || string.IsNullOrEmpty(attribute) ? null : KnowledgeSet.Ontology.ResolveNode(attribute);
				if (relation != null)
					sn.ConnectNode(head, relation, Structuralize(node.Children[i].Child, sn));
			}
			return head;
		}
	}
}
