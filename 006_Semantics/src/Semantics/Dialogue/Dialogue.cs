using System.Collections.Generic;
using Pyramid;

namespace Semantics.Dialogue
{
	/// <summary>
	/// A dialogue: its utterances in order, each also a node of the dialogue's graph (by id).
	/// </summary>
	class Dialogue : Graph
	{
		public LinkedList<Utterance> Utterances = new LinkedList<Utterance>();

		public void EnrollUtterance(Utterance utterance)
		{
			EnrollNode(utterance);
			Utterances.AddLast(utterance);
		}
	}

	/// <summary>
	/// The relations of an utterance (its pragmatic type, the utterance that triggers it) and the
	/// pragmatic type of a greeting.
	/// </summary>
	static class DialogueConstants
	{
		private static readonly Graph Nodes = new Graph();
		public static readonly Node Pragmatype = Nodes.EnrollNode(new Node("[语用类型]"));
		public static readonly Node TriggerNode = Nodes.EnrollNode(new Node("[触发]"));
		public static readonly Node PragmatGreeting = Nodes.EnrollNode(new Node("[问候]"));
	}
}
