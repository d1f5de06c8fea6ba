/*
 * Walks a SemanticTreeNode subtree depth-first in pre-order through the ChildNodes, NextSibling
 * and ParentNode links, never leaving the root. Current starts at the root, so the first MoveNext
 * yields the root's first child.
 */
using System;
using System.Collections;

namespace Telvenex.Mind
{
	public class TreeNodeEnumerator : IEnumerator
	{
		SemanticTreeNode RootNode;
		SemanticTreeNode current;

		public TreeNodeEnumerator(SemanticTreeNode root)
		{
			if (root == null)
				throw new Exception("Root Node is null!");
			RootNode = root;
			current = RootNode;
		}

		public bool MoveNext()
		{
			if (current.ChildNodes.Count > 0)
			{
				current = current.ChildNodes[0];
				return true;
			}
			// Checked before NextSibling so the root's own siblings are never visited.
			if (current == RootNode)
			{
				current = null;
				return false;
			}
			if (current.NextSibling != null)
			{
				current = current.NextSibling;
				return true;
			}
			// Climbs to the nearest ancestor below the root that has a next sibling; with root R,
			// children A (child A1) and B, A1 leads to B.
			SemanticTreeNode parent = current.ParentNode;
			current = null;
			while (parent != null)
			{
				if (parent == RootNode)
					return false;
				if (parent.NextSibling != null)
				{
					current = parent.NextSibling;
					return true;
				}
				parent = parent.ParentNode;
			}
			return false;
		}
		/// <summary>
		/// Skips the current node's children, going straight to its next sibling or an ancestor's.
		/// </summary>
		public bool MoveNextBranch()
		{
			if (current.NextSibling != null)
			{
				current = current.NextSibling;
				return true;
			}
			SemanticTreeNode parent = current.ParentNode;
			current = null;
			while (parent != null)
			{
				if (parent == RootNode)
					return false;
				if (parent.NextSibling != null)
				{
					current = parent.NextSibling;
					return true;
				}
				parent = parent.ParentNode;
			}
			return false;
		}

		public object Current
		{
			get
			{
				return current;
			}
		}
		public SemanticTreeNode CurrentSemanticTreeNode
		{
			get
			{
				return current;
			}
		}

		public void Reset()
		{
			current = RootNode;
		}
    
	}

}
