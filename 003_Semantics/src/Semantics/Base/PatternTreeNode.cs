/*
 * A pattern-tree node that wraps a grammar Node. It keeps its children in an int-keyed SortedList
 * and links back to its Parent. It may hold a matched Pattern plus a list of ambiguous ones.
 * Nested types describe created, removed and changed events.
 */
using System;
using System.Collections.Generic;

namespace Semantics.Base
{
	public class PatternTreeNode
	{
		public Node Node;
		public SortedList<int, PatternTreeNode> Children= new SortedList<int, PatternTreeNode>();
		public string Conception;
		public SemanticPattern Pattern;
		public List<SemanticPattern> AmbiguousPatterns;
		public PatternTreeNode Parent;


		public PatternTreeNode(Node node)
		{
			this.Node = node;
			AmbiguousPatterns = new List<SemanticPattern>();
		}

		public override string ToString()
		{
			string name = Node.ToString();
			PatternTreeNode parent=Parent;
			int index=0;
			// Prefixes each ancestor's name with "-", for example root-a-b:pattern. Once more than
			// ten ancestors have been added, or the Parent links form a cycle, it returns a fixed
			// message instead of looping.
			while(parent!=null)
			{
				name = parent.Node.ToString() + "-" + name;
				index++;
				if (index > 10)
					return "Unexpected Impossible!";
				parent = parent.Parent;
			}
			if (Pattern != null)
				name +=":" + Pattern;
			return name;
		}

		public class PatternTreeNodeEventArgs : EventArgs
		{
			public PatternTreeNode PatternTreeNode;
			public PatternTreeNodeEventType EventType;

			public PatternTreeNodeEventArgs(PatternTreeNode patternTreeNode, PatternTreeNodeEventType eventType)
			{
				this.PatternTreeNode = patternTreeNode;
				this.EventType = eventType;
			}
		}

		public delegate void PatternTreeNodeEventHandler(object sender, PatternTreeNode patternTreeNode, PatternTreeNodeEventType eventType);
		public enum PatternTreeNodeEventType
		{
			Created,
			Removed,
			Changed
		}
	}
}
