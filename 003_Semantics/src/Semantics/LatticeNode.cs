using System;

namespace Semantics
{
	/// <summary>
	/// Summary description for LatticeNode.
	/// </summary>
	public class LatticeNode
	{
		public object Key;
		public object Value;

		/// <summary>
		/// Created with the parameterless constructor, so these collections have no owner.
		/// </summary>
		public LatticeNodeCollection Parents = new LatticeNodeCollection();
		public LatticeNodeCollection Children = new LatticeNodeCollection();
		/// <summary>
		/// Sibling links are set only by LatticeNodeCollection.Add and changed by Remove. A node
		/// added to a second collection has its PrevSibling overwritten by that Add.
		/// </summary>
		public LatticeNode PrevSibling = null;
		public LatticeNode NextSibling = null;

		public LatticeNode(object key, object value)
		{
			Key = key;
			Value = value;
		}

		public override string ToString()
		{
			// Throws when Value is null.
			return Value.ToString();
		}
	}

	/// <summary>
	/// An ArrayList wrapper that also keeps a doubly linked sibling chain. Only Add and Remove
	/// touch the links. Insert, InsertAt, the indexer setter, RemoveAt, AddRange and Clear leave
	/// them unchanged.
	/// </summary>
	public class LatticeNodeCollection : System.Collections.ICollection
	{
		public LatticeNodeCollection()
		{
		}

		public LatticeNodeCollection(LatticeNode owner)
		{
			_owner = owner;
		}

		private LatticeNode _owner = null;
		private System.Collections.ArrayList _innerList = new System.Collections.ArrayList();

		/// <summary>
		/// 取出语义节点
		/// </summary>
		/// <param name="index">索引</param>
		/// <returns>LatticeNode</returns>
		public LatticeNode this[int index]
		{
			get	{return (LatticeNode)_innerList[index];}
			set
			{
				if (value == null) throw new ArgumentNullException();
				_innerList[index] = value;
			}
		}

		#region ICollection 成员

		/// <summary>
		/// 判定是否为线程安全
		/// </summary>
		public bool IsSynchronized
		{
			get	{return _innerList.IsSynchronized;}
		}

		/// <summary>
		/// 取出节点数
		/// </summary>
		public int Count
		{
			get	{return _innerList.Count;}
		}

		/// <summary>
		/// 从特定的System.Array索引处开始，将ICollection的元素复制到一个System.Array中
		/// </summary>
		/// <param name="array">array:作为从ICollection复制的元素目标的一维System.Array。System.Array必须具有从零开始的索引。</param>
		/// <param name="index">index:array中从零开始的索引，在此处开始开始复制操作。</param>
		public void CopyTo(Array array, int index)
		{
			_innerList.CopyTo(array, index);
		}

		/// <summary>
		/// 取出同步锁
		/// </summary>
		public object SyncRoot
		{
			get	{return _innerList.SyncRoot;}
		}

		#endregion ICollection 成员

		#region IEnumerable 成员

		///<summary>
		/// 取出枚举器
		///</summary>
		///<returns></returns>
		public System.Collections.IEnumerator GetEnumerator()
		{
			return _innerList.GetEnumerator();
		}

		#endregion IEnumerable 成员

		/// <summary>
		/// 添加语义节点
		/// </summary>
		/// <param name="value">语义节点</param>
		/// <returns></returns>
		public int Add(LatticeNode value)
		{
			// Links the new node after the current last node. The new node's own NextSibling is
			// not reset.
			if (value == null) throw new ArgumentNullException();
			if (_innerList.Count > 0)
			{
				LatticeNode node = (LatticeNode)_innerList[_innerList.Count - 1];
				node.NextSibling = value;
				value.PrevSibling = node;
			}
			return _innerList.Add(value);
		}

		/// <summary>
		/// InsertAt(int index, Node value)
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		public void Insert(int index, LatticeNode value)
		{
			if (value == null) throw new ArgumentNullException();
			_innerList.Insert(index, value);
		}
		
		/// <summary>
		/// InsertAt(int index, Node value)
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		public void InsertAt(int index, LatticeNode value)
		{
			if (value == null) throw new ArgumentNullException();
			_innerList.Insert(index, value);
		}

		public void Remove(LatticeNode node)
		{
			// The neighbours are relinked even when node is not in this list. The removed node
			// keeps its own PrevSibling and NextSibling.
			if (node.NextSibling != null && node.PrevSibling != null)
			{
				node.PrevSibling.NextSibling = node.NextSibling;
				node.NextSibling.PrevSibling = node.PrevSibling;
			}
			else if (node.NextSibling != null && node.PrevSibling == null)
				node.NextSibling.PrevSibling = null;
			else if (node.PrevSibling != null && node.NextSibling == null)
				node.PrevSibling.NextSibling = null;
			_innerList.Remove(node);
		}

		/// <summary>
		/// RemoveAt(int index)
		/// </summary>
		/// <param name="index"></param>
		public void RemoveAt(int index)
		{
			// An out-of-range index is silently ignored.
			try
			{
				_innerList.RemoveAt(index);
			}
			catch{}
		}

		/// <summary>
		/// IndexOf(LatticeNode value)
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public int IndexOf(LatticeNode value)
		{
			return _innerList.IndexOf(value);
		}

		/// <summary>
		/// Clear()
		/// </summary>
		public void Clear()
		{
			int i = 0;
			while (i < this.Count)
			{
				i++;
			}
			// Cleared nodes keep their sibling links.
			_innerList.Clear();
		}
		/// <summary>
		/// Contains(LatticeNode value)
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public bool Contains(LatticeNode value) 
		{
			return _innerList.Contains(value);
		}

		/// <summary>
		/// ToArray(Type type)
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public LatticeNode[] ToArray(Type type)
		{
			// type must be LatticeNode or a subclass, or the array cast throws.
			return (LatticeNode[])_innerList.ToArray(type);
		}

		/// <summary>
		/// 添加集合对象
		/// </summary>
		/// <param name="c">集合对象</param>
		public void AddRange(System.Collections.ICollection c)
		{
			// Adds without null or type checks and without linking siblings.
			_innerList.AddRange(c);
		}
	}
}
