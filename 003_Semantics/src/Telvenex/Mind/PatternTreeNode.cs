/*
 * Links a Pyramid node to a semantic pattern inside a tree, with int-keyed children kept in a
 * SortedList and a back link to Parent. ToString climbs the Parent links to build a dash-joined
 * path from the top node down to this one. The nested delegate, enum and EventArgs carry which
 * node changed and how.
 */
using System;
using Telvenex.Mind.SemanticWeb;
using System.Collections.Generic;
using Pyramid;

namespace Telvenex.Mind
{
	public class PatternTreeNode
	{
		public Pyramid.Node Node;
		public string Conception;
		public SemanticPattern Pattern;
		public List<SemanticPattern> AmbiguousPatterns;
		public SortedList<int, PatternTreeNode> Children = new SortedList<int, PatternTreeNode>();
		public PatternTreeNode Parent;
		public PatternTreeNode(Pyramid.Node node)
		{
			Node = node;
			AmbiguousPatterns = new List<SemanticPattern>();
		}

		public override string ToString()
		{
			string res;
			res = Node.ToString();
			PatternTreeNode current = Parent;
			int count;
			count = 0; 			
			while (current != null)
			{
				res = current.Node.ToString() + "-" + res;
				current = current.Parent;
				count++;
				// The climb gives up after eleven ancestors and returns a fixed string, so a
				// Parent cycle cannot loop forever.
				if (count > 10)
					return "Unexpected Impossible!";
			}
			if (Pattern != null)
				res += ":" + Pattern.ToString();
			return res;
		}


		public delegate void PatternTreeNodeEventHandler(object sender, PatternTreeNode patternTreeNode, PatternTreeNodeEventType eventType);
		public enum PatternTreeNodeEventType
		{
			Created,
			Removed,
			Changed,
			Insert,
			Remove
		}
		public class PatternTreeNodeEventArgs : EventArgs
		{
			public PatternTreeNode PatternTreeNode;
			public PatternTreeNode.PatternTreeNodeEventType EventType;
			public PatternTreeNodeEventArgs(PatternTreeNode patternTreeNode, PatternTreeNodeEventType eventType)
			{
				this.PatternTreeNode = patternTreeNode;
				this.EventType = eventType;
			}

		}
	
	}
}
