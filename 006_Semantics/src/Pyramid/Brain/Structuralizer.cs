using System;
using KnowledgeBase;
using Telvenex.Mind;
using Pyramid.Omni;
using Pyramid.TELRARA;
using Semantics;

namespace Pyramid.Brain
{
	/// <summary>
	/// The semantic network of a sentence, from its parse: a node for each word, standing for the
	/// word's ontology node (Ego); a phrase is the node of its core role's word, with the edges that
	/// its pattern makes of its roles as the pattern set built them: each AttributePattern (a
	/// Relation pattern's [主体] -[关系]-> [客体]) and each EdgeConstructor of its GraphGrammar (a
	/// Frame pattern's core -> slot filler). Roles that no edge joins, function words, are left out.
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
			Node[] roles = new Node[node.Children.Count];
			Node head = RoleNode(node, roles, pattern.CoreRole, sn);
			// a pattern restored from a snapshot has no edge patterns (they are not serialized)
			if (pattern.AttributePatterns != null)
			{
				for (int i = 0; i < pattern.AttributePatterns.Count; i++)
				{
					SemanticPattern.AttributePattern edge = pattern.AttributePatterns[i];
					Connect(node, roles, edge.OutgoingRole, edge.RelationRole, edge.IncomingRole, sn);
				}
			}
			if (pattern.GraphGrammar != null && pattern.GraphGrammar.Edges != null)
			{
				for (int i = 0; i < pattern.GraphGrammar.Edges.Count; i++)
				{
					GraphGrammar.EdgeConstructor edge = pattern.GraphGrammar.Edges[i];
					Connect(node, roles, edge.Outgoing, edge.Relation, edge.Incoming, sn);
				}
			}
			return head;
		}

		/// <summary>
		/// The node of the role's word or phrase, made once per phrase.
		/// </summary>
		private Node RoleNode(SemanticNode node, Node[] roles, int index, Graph sn)
		{
			if (roles[index] == null)
				roles[index] = Structuralize(node.Children[index].Child, sn);
			return roles[index];
		}

		/// <summary>
		/// The edge between the words of the outgoing and incoming roles. Its relation is the
		/// ontology node of the relation role's word, or the element's own node; a relation element
		/// that names neither (an edge constructor's) is the frame slot that the incoming role's
		/// attribute names. An edge without its two roles or a relation (an edge pattern not filled
		/// in) is left out.
		/// </summary>
		private void Connect(SemanticNode node, Node[] roles, GraphGrammar.Element outgoing, GraphGrammar.Element relation, GraphGrammar.Element incoming, Graph sn)
		{
			if (outgoing.ExplicitRole == null || incoming.ExplicitRole == null)
				return;
			Node ego = relation.ImplicitNode;
			if (relation.ExplicitRole != null)
				ego = ((Node)node.Children[relation.ExplicitRole.RoleIndex].Child).Ego;
			else if (ego == null)
				ego = incoming.ExplicitRole.AttributeNameNode;
			if (ego != null)
				sn.ConnectNode(RoleNode(node, roles, outgoing.ExplicitRole.RoleIndex, sn), ego, RoleNode(node, roles, incoming.ExplicitRole.RoleIndex, sn));
		}
	}
}
