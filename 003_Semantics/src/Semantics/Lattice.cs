/*
 * Keeps a directed acyclic graph of LatticeNode objects, indexed by arbitrary keys in a Hashtable
 * and also listed in insertion order. Each link is recorded twice, in the parent's Children and in
 * the child's Parents. InsertNode adds an unlinked top node. InsertConnection links two nodes
 * after refusing cycles, warning on already-implied links and removing a shortcut from a shared
 * ancestor. Ancestry checks walk Parents upward with a per-search visited table. SearchAllPaths
 * walks Children downward from the top nodes.
 */
namespace Semantics
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Xml.Serialization;

	using Semantics;
	using Semantics.Base;

    [Serializable]
	public class Lattice : Base.MindObject
	{
		public List<LatticeNode> TopNodes = new List<LatticeNode>();
		public List<LatticeNode> BottomNodes = new List<LatticeNode>();
		public List<LatticeNode> Nodes = new List<LatticeNode>(); // all the nodes

		/// <summary>
		/// Key-to-node map behind the indexer; Nodes holds the same nodes in insertion order.
		/// </summary>
		private Hashtable NodesHashtable = new Hashtable();

		/// <summary>
		/// Empties all four collections together so the indexer and lists stay consistent.
		/// </summary>
		public void Clear()
		{
			Nodes.Clear();
			NodesHashtable.Clear();
			TopNodes.Clear();
			BottomNodes.Clear();
		}

		/// <summary>
		/// Adapts the Hashtable's enumerator so foreach yields LatticeNode values.
		/// </summary>
		public class LatticeNodeNodeEnumerator : IEnumerator<LatticeNode>
		{
			IDictionaryEnumerator BaseEnumerator;

			public LatticeNodeNodeEnumerator(IDictionaryEnumerator baseenumerator)
			{
				BaseEnumerator = baseenumerator;
			}

			#region IEnumerator Members

            LatticeNode IEnumerator<LatticeNode>.Current
            {
                get { return (LatticeNode) ((DictionaryEntry)BaseEnumerator.Current).Value; }
            }

            Object IEnumerator.Current
			{
                // The non-generic Current returns the raw DictionaryEntry, not the node.
                get { return BaseEnumerator.Current; }
			}

			bool IEnumerator.MoveNext()
			{
				return BaseEnumerator.MoveNext();
			}

			void IEnumerator.Reset()
			{
				BaseEnumerator.Reset(); 
			}

			#endregion

			#region IDisposable Members

			void IDisposable.Dispose()
			{
			}

			#endregion

		}

		/// <summary>
		/// Enumeration follows Hashtable order, not insertion order; use Nodes for insertion order.
		/// </summary>
		public IEnumerator<LatticeNode> GetEnumerator()
		{
			return new LatticeNodeNodeEnumerator(NodesHashtable.GetEnumerator());
		}

		/// <summary>
		/// Throws if the key is already present. A new node has no links, so it starts in TopNodes.
		/// </summary>
		public LatticeNode InsertNode(Object key, Object value)
		{
			if(this[key] != null)
				throw new Exception("key " + key + " already exists in lattice");

			LatticeNode node = new LatticeNode(key, value);
			NodesHashtable[key] = node;
			Nodes.Add(node);

			TopNodes.Add(node);
			return node;
		}

		public class RedundantPathWarning: Base.MindObject.Warning
		{
			public RedundantPathWarning(string msg): base(msg)
			{
			}
		}


		/// <summary>
		/// Resolves both keys first; an unknown key throws ArgumentException before any link is
		/// touched.
		/// </summary>
		public virtual bool InsertConnection(Object parentKey, Object childKey)
		{
			LatticeNode parent = this[parentKey];
            if (parent == null)
                throw new ArgumentException("key '" + parentKey + "' has no lattice node!");
			LatticeNode child = this[childKey];
            if (child == null)
                throw new ArgumentException("key '" + childKey + "' has no lattice node!");

			return InsertConnection(parent, child);
		}

		/// <summary>
		/// Returns false only when a Warn handler cancels a redundant link, and true once the link
		/// is stored.
		/// </summary>
		public virtual bool InsertConnection(LatticeNode parent, LatticeNode child)
		{
			Hashtable visitedNodes = new Hashtable();
			List<LatticeNode> path = new List<LatticeNode>();
			RedundantPathWarning warning;

			// The child already reaching the parent upward means the link is implied; the warning
			// handler may cancel by setting Cancel.
			if(SearchParentNode(child, parent, 0, 0, -1, path, visitedNodes))
			{
				warning = new RedundantPathWarning("已经存在路径，重复的连接");
				Warn(warning);
				if(warning.Cancel)
					return false;
			}

            // The visited table and path are shared by both searches, so they must be emptied
            // before the second one.
            path.Clear();
            visitedNodes.Clear();

			// If the child is already an ancestor of the parent, linking would close a loop, so
			// this throws instead.
			if(SearchParentNode(parent, child, 0, 0, 0, path, visitedNodes))
				throw new Exception("Cyclic!parent:'" + parent + "';child:'" + child + "'");

			// If there is a common parent, remove the connection to this common parent.
			LatticeNode commonparent = FindCommonAncestor(parent, child);
			// Example: with A→B and A→C, inserting B→C finds A as the common ancestor and removes
			// A's direct link to C, leaving A→B→C.
			if(commonparent != null)
			{
				int i = commonparent.Children.IndexOf(child);
				if(i != -1)
				{
					commonparent.Children.RemoveAt(i);
					child.Parents.Remove(commonparent);
				}
			}
			parent.Children.Add(child);
			child.Parents.Add(parent);

			// Having a parent, the child is no longer a top node; having a child, the parent is no
			// longer a bottom node.
			TopNodes.Remove(child);
			BottomNodes.Remove(parent);

			return true;
		}

		/// <summary>
		/// Tries ancestors of left that right descends from first, then ancestors of right that
		/// left descends from; returns null if neither exists.
		/// </summary>
		public LatticeNode FindCommonAncestor(LatticeNode left, LatticeNode right)
		{
			LatticeNode common = FindAncestorInNode(left, right, 0);
            if (common == null)
                common = FindAncestorInNode(right, left, 0);
            return common;
		}

		/// <summary>
		/// Climbs target's Parents depth-first and returns the first ancestor (target included)
		/// that child descends from. Throws beyond 20 levels.
		/// </summary>
		public LatticeNode FindAncestorInNode(LatticeNode target, LatticeNode child, int depth)
		{
			if(depth > 20)
				throw new Exception("Too deep!");

			if(IsChildOf(child, target))
				return target;

			for(int i = 0; i < target.Parents.Count; i ++)
			{
				LatticeNode res = FindAncestorInNode(target.Parents[i], child, depth + 1);
				if(res != null)
					return res;
			}

			return null;
		}

		/// <summary>
		/// Hashtable yields null for a missing key, so unknown keys read as null rather than
		/// throwing.
		/// </summary>
		public LatticeNode this[Object key]
		{
			get
			{
				return (LatticeNode) NodesHashtable[key];
			}
		}

		private class VisitedNode
		{
			public LatticeNode Node;
			public int Width;

			public VisitedNode(LatticeNode Node, int width)
			{
				
			}
		}

		public virtual void CompareNode(LatticeNode node1, LatticeNode node2)
		{
			Hashtable visitedNodes = new Hashtable();
			List<LatticeNode> path = new List<LatticeNode>();

			SearchParentNode(node1, node2, 0, 0, 10, path, visitedNodes);
		}

		/// <summary>
		/// Returns false when either key is unknown instead of throwing.
		/// </summary>
		public bool IsChildOf(object childKey, object parentKey)
		{
			LatticeNode child = this[childKey];
			LatticeNode parent = this[parentKey];
			if(child == null || parent == null)
				return false;
			else
				return IsChildOf(child, parent);
		}

		/// <summary>
		/// True when parent is reachable from child through Parents links at any depth, not only as
		/// a direct parent.
		/// </summary>
		public bool IsChildOf(LatticeNode child, LatticeNode parent)
		{
			List<LatticeNode> path = new List<LatticeNode>();
			Hashtable VisitedNodes = new Hashtable();

			if(SearchParentNode(child, parent, 0, 0, 20, path, VisitedNodes))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Depth-first search up Parents from child. VisitedNodes stops revisiting shared ancestors
		/// in a diamond, and on success path holds the chain from the start node upward.
		/// </summary>
		private bool SearchParentNode(LatticeNode child, LatticeNode parent, int deepth, int width, int maxdeepth, List<LatticeNode> path, Hashtable VisitedNodes)
		{
			path.Add(child);
			if(VisitedNodes[child.Key] != null)
			{
				return false;
			}
			else
			{
				VisitedNode viewedNode = new VisitedNode(child, width * child.Parents.Count);
				VisitedNodes[child.Key] = child;
			
				foreach(LatticeNode parentNode in child.Parents)
				{					
					if(parentNode == parent)
					{
						return true;
					}
					else
					{
						if(SearchParentNode(parentNode, parent, deepth + 1, 0, maxdeepth, path, VisitedNodes))
							return true;
					}
				}

				// A branch that fails is taken back out of path so only the successful chain
				// remains.
				path.Remove(child);
				return false;
			}
		}

		/// <summary>
		/// Lists every downward route from each top node to a leaf, each as its own list. If A has
		/// children B and C that both lead to D, the result is [A,B,D] and [A,C,D]; shared
		/// sub-paths are repeated, so the count can grow quickly.
		/// </summary>
		public List<List<LatticeNode>> SearchAllPaths()
		{
			List<List<LatticeNode>> paths = new List<List<LatticeNode>>();

			for(int i = 0; i < TopNodes.Count; i ++)
			{
				List<LatticeNode> rootpath = new List<LatticeNode>();
				LatticeNode node = TopNodes[i];
				rootpath.Add(node);
				if(node.Children.Count == 0)
					paths.Add(rootpath);
				else
				{
					for(int j = 0; j < TopNodes[i].Children.Count; j ++)
					{
						List<List<LatticeNode>> childpaths = SearchAllPaths(rootpath, TopNodes[i].Children[j]);
						paths.AddRange(childpaths);
					}
				}
			}

			return paths;
		}

		/// <summary>
		/// Copies the prefix before appending child, so sibling branches never share or alter one
		/// another's lists.
		/// </summary>
		private List<List<LatticeNode>> SearchAllPaths(List<LatticeNode> path, LatticeNode child)
		{
			List<List<LatticeNode>> paths = new List<List<LatticeNode>>();

			List<LatticeNode> currentpath = new List<LatticeNode>();		
			currentpath.AddRange(path);
			currentpath.Add(child);

			if(child.Children.Count == 0)
			{
				paths.Add(currentpath);
				return paths;
			}
			else
			{
				for(int i = 0; i < child.Children.Count; i ++)
				{
					List<List<LatticeNode>> childpaths = SearchAllPaths(currentpath, child.Children[i]);
					paths.AddRange(childpaths);
				}

				return paths;
			}			
		}
	}
}
