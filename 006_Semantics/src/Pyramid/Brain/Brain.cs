using System;
using System.Collections;
using System.Collections.Generic;
using KnowledgeBase;
using Telvenex.Mind;

namespace Pyramid.Brain
{
	/// <summary>
	/// What the robot knows is the program's knowledge set (KnowledgeBase.Reference.KnowledgeSet,
	/// read at each use): it tells question words and takes in the networks it is told.
	/// </summary>
	public class Brain
	{
		/// <summary>
		/// The question words, each with the kind of question it asks.
		/// </summary>
		internal static readonly Dictionary<string, Question.QuestionType> Questionaires = new Dictionary<string, Question.QuestionType>
		{
			{ "什么", Question.QuestionType.What }, { "谁", Question.QuestionType.Who },
			{ "哪里", Question.QuestionType.Where }, { "哪儿", Question.QuestionType.Where },
			{ "几", Question.QuestionType.HowMany }, { "多少", Question.QuestionType.HowMany },
			{ "怎么", Question.QuestionType.How }, { "为什么", Question.QuestionType.Why },
			{ "吗", Question.QuestionType.YesNo }
		};

		public static bool IsQuestionaire(string word)
		{
			return word != null && Questionaires.ContainsKey(word);
		}

		/// <summary>
		/// Adds the nodes and edges of the network that the knowledge set lacks (a node by the
		/// ontology node it stands for, else by its value), counting them, and records their
		/// sources (the node's SourceId) and the words they came from.
		/// </summary>
		public void AbsorbSN(Graph sn, int wordsid, ref int newnodes, ref int newedges)
		{
			KnowledgeSet ks = KnowledgeBase.Reference.KnowledgeSet;
			Hashtable known = new Hashtable();
			foreach (Node node in sn.Nodes)
			{
				Node k = node.Ego ?? ks.Ontology.ResolveNode(node.Value);
				if (k == null)
				{
					k = ks.ResolveOrInsertNode(node.Value);
					newnodes++;
					if (ks.Memory != null) ks.Memory.RecordNodeSource(k.Id, node.SourceId, wordsid);
				}
				known[node] = k;
			}
			foreach (DictionaryEntry entry in sn.edgesHash)
			{
				Edge edge = (Edge)entry.Value;
				Node outgoing = (Node)known[edge.Outgoing], incoming = (Node)known[edge.Incoming];
				if (outgoing.GetEdge(edge.Ego, Edge.EdgeDirection.Outgoing, incoming) != null)
					continue;
				Edge k = ks.ResolveOrInsertEdge(outgoing, edge.Ego, incoming);
				newedges++;
				if (ks.Memory != null) ks.Memory.RecordEdgeSource(k.Id, edge.SourceId, wordsid);
			}
		}
	}
}
