/*
 * Keeps Connection objects in a private ArrayList and exposes them through ICollection, typed
 * indexers, and list-style add, insert and remove methods.
 */
using System;
using System.Collections;

namespace Semantics.Base
{
	/// <summary>
	/// Summary description for ConnectionCollection.
	/// </summary>
	[Serializable]
	public class ConnectionCollection : ICollection
	{
		public ConnectionCollection()
		{
		}

		///<summary>
		/// 帮助器
		///</summary>
		private ArrayList _innerList = new ArrayList();

		/// <summary>
		/// 语义网络协同节点列表
		/// </summary>
		/// <param name="index">索引</param>
		/// <returns>Connection</returns>
		public Connection this[int index]
		{
			get	{return (Connection)_innerList[index];}
			set
			{
				// The indexer setter, Add, Insert and InsertAt reject null. AddRange does not
				// check the elements it adds.
				if (value == null) throw new ArgumentNullException();
				_innerList[index] = value;
			}
		}

		/// <summary>
		/// 取出连接
		/// </summary>
		/// <param name="value">协同连接值</param>
		/// <returns></returns>
		public Connection this[string value]
		{
			get	
			{
				// Scans in order and returns the first Connection whose Value matches, or null
				// when none does.
				for(int i=0; i<_innerList.Count; i++)
				{
					Connection e = (Connection)_innerList[i];
					if(e.Value == value)
						return e;
				}
				return null;
			}
		}

		#region ICollection 成员

		public bool IsSynchronized
		{
			get	{return _innerList.IsSynchronized;}
		}

		public int Count
		{
			get	{return _innerList.Count;}
		}

		public void CopyTo(Array array, int index)
		{
			_innerList.CopyTo(array, index);
		}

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
		public IEnumerator GetEnumerator()
		{
			return _innerList.GetEnumerator();
		}

		#endregion IEnumerable 成员

		/// <summary>
		/// 添加协同连接
		/// </summary>
		/// <param name="value">协同连接</param>
		/// <returns></returns>
		public int Add(Connection value)
		{
			if (value == null) throw new ArgumentNullException();			
			if(_innerList.Count>0)
			{
				Connection conn = (Connection)_innerList[_innerList.Count-1];				
			}
			return _innerList.Add(value);
		}

		public void Insert(int index, Connection value)
		{
			if (value == null) throw new ArgumentNullException();
			_innerList.Insert(index, value);
			
		}

		/// <summary>
		/// Behaves exactly like Insert.
		/// </summary>
		public void InsertAt(int index, Connection value)
		{
			if (value == null) throw new ArgumentNullException();
			_innerList.Insert(index, value);
		}

		public void Remove(Connection node)
		{
			// Removes only the first occurrence. An item not in the list is ignored.
			_innerList.Remove(node);
		}

		public void RemoveAt(int index)
		{
			// An out-of-range index is silently ignored, because the exception is caught.
			try
			{
				_innerList.RemoveAt(index);
			}
			catch{}
		}

		public int IndexOf(Connection value)
		{
			return _innerList.IndexOf(value);
		}

		public void AddRange(ICollection c)
		{
			_innerList.AddRange(c);
		}

		public void Clear()
		{
			_innerList.Clear();
		}

		public bool Contains(Connection value) 
		{
			return _innerList.Contains(value);
		}

		public override string ToString()
		{
			// Returns ArrayList's type name, not the contents.
			return _innerList.ToString();
		}
	}
}
