using System;
using System.Collections;

namespace Telvenex.Mind
{
	/// <summary>
	/// 概念的属性
	/// </summary>
	[Serializable]
	public class ConceptionAttribute 
	{
		/// <summary>
		/// 属性的名称
		/// </summary>
		public string Name;
		/// <summary>
		/// 前一个同级的属性
		/// </summary>
		public ConceptionAttribute PrevSibling = null;
		/// <summary>
		/// 下一个同级的属性
		/// </summary>
		public ConceptionAttribute NextSibling = null;
		public Pyramid.Edge Edge;
		/// <summary>
		/// 属性的值
		/// 如 "年龄：20"中的20，是一个Conception
		/// 它的Name是“年龄”
		/// 属性值的概念的类型是int
		/// </summary>
		public Conception Value;
		/// <summary>
		/// Value扮演的角色
		/// </summary>
		public Conception ValueRole;
		/// <summary>
		/// 拥有的概念
		/// </summary>
		public Conception OwnerConception;
		/// <summary>
		/// OwnerConception的角色
		/// </summary>
		public Conception OwnerRole;
		public ConceptionAttribute()
		{	}
		/// <param name="name">属性名称</param>
		/// <param name="value">属性值</param>
		public ConceptionAttribute(string name,Conception value)
		{
			this.Name = name;
			this.Value = value;
		}
		/// <summary>
		/// 释放引用
		/// </summary>
		public void ReleaseRef()
		{
			// Clears links both ways from this side only; neighbours that still point here are
			// left unchanged, and Edge and the roles are kept.
			this.Name = null;
			this.Value = null;
			this.OwnerConception = null;
			this.PrevSibling = null;
			this.NextSibling = null;
		}
		/// <summary>
		/// 拷贝一个
		/// </summary>
		/// <returns></returns>
		public ConceptionAttribute Copy()
		{
			ConceptionAttribute ret = new ConceptionAttribute();
			ret.Name = this.Name;
			// Only Name and Value are copied, and Value is copied deeply; siblings, owner, roles
			// and Edge stay unset. A null Value throws.
			ret.Value = this.Value.Copy();
			return ret;
		}
		public override string ToString()
		{
			return Name + ":" + Value;
		}
	}


	/// <summary>
	/// 概念属性集合。经常作为知识识别过程中的线头。可以利用知识体系中的weft取得相关的知识
	/// </summary>
	[Serializable]
	public class ConceptionAttributeCollection :ICollection
	{
		/// <summary>
		/// 属性所属于的实体的引用
		/// </summary>
		private Conception _owner = null;
		/// <summary>
		/// 属性表
		/// </summary>
		private ArrayList _innerList = new ArrayList();

		/// <param name="owner"></param>
		public ConceptionAttributeCollection(Conception owner)
		{
			_owner = owner;
		}
		/// <summary>
		/// 通过属性的序号进行属性的索引
		/// </summary>
		public ConceptionAttribute this[int index]
		{
			get
			{	
				return _innerList[index] as ConceptionAttribute;}
			set
			{
				if(value == null)
					throw new ArgumentNullException();
				(_innerList[index] as ConceptionAttribute).OwnerConception = null;
				value.OwnerConception = _owner;
				_innerList[index] = value;
				LinkAt(index);
			}
		}
		/// <summary>
		/// 通过属性的名称进行属性的索引
		/// </summary>
		public ConceptionAttribute this[string name]
		{
			get
			{
				// Linear search that returns the first attribute with a matching name, or null if
				// none matches; duplicates after it are never reached.
				for(int i=0;i<this._innerList.Count;i++)
				{
					ConceptionAttribute attr = (ConceptionAttribute)this._innerList[i];
					if(attr.Name == name)
					{
						return attr;
					}
				}
				return null;
			}
		}



		#region implemention of ICollection:

		/// <summary>
		/// 属性表是否同步
		/// </summary>
		public bool IsSynchronized
		{
			get
			{
				return _innerList.IsSynchronized;
			}
		}

		/// <summary>
		/// 属性的数量
		/// 并非：已改变的 +正被改变的+ 将要改变的 属性数量
		/// </summary>
		public int Count
		{
			get
			{
				return _innerList.Count;
			}
		}

		/// <summary>
		/// Copy
		/// </summary>
		public void CopyTo(Array array,int index)
		{
			_innerList.CopyTo(array,index);
		}

		public object SyncRoot
		{
			get
			{
				return _innerList.SyncRoot;
			}
		}

		#endregion

		#region implementation of IEnumerable

		/// <returns></returns>
		public IEnumerator GetEnumerator()
		{
			return this._innerList.GetEnumerator();
		}

		#endregion
		
		/// <summary>
		/// 添加属性的引用。在添加之前，必须已经得到了子属性（可能是多级）
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public int Add(ConceptionAttribute value)
		{
			if(value == null)
				throw new ArgumentNullException();
			// Appending links the new value after the current last item, so the sibling chain
			// follows list order only while items are added through Add.
			value.OwnerConception = _owner;
			if(_innerList.Count > 0)
			{
				ConceptionAttribute attr = this._innerList[ this._innerList.Count-1 ] as ConceptionAttribute;
				attr.NextSibling = value;
				value.PrevSibling = attr;
			}
			return this._innerList.Add(value);
		}
		/// <summary>
		/// 添加属性
		/// </summary>
		/// <param name="Name">属性的名称</param>
		/// <param name="value">属性的值</param>
		/// <returns>属性的引用</returns>
		public ConceptionAttribute Add(string Name,Conception value)
		{
			ConceptionAttribute attr = new ConceptionAttribute(Name,value);
			this.Add(attr);
			return attr;
		}
		/// <summary>
		/// 添加属性的引用
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		public void Insert(int index,ConceptionAttribute value)
		{
			if(value == null)
				throw new ArgumentNullException();
			value.OwnerConception = _owner;
			// Inserting sets the owner and links the value between its neighbours in list order.
			this._innerList.Insert(index,value);
			LinkAt(index);
		}
		/// <summary>
		/// 将指定位置的属性与列表中相邻的属性链接
		/// </summary>
		private void LinkAt(int index)
		{
			ConceptionAttribute attr = this[index];
			attr.PrevSibling = index > 0 ? this[index-1] : null;
			attr.NextSibling = index < _innerList.Count-1 ? this[index+1] : null;
			if(attr.PrevSibling != null)
				attr.PrevSibling.NextSibling = attr;
			if(attr.NextSibling != null)
				attr.NextSibling.PrevSibling = attr;
		}
		/// <summary>
		/// insert value at the index position
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		public void InsertAt(int index,ConceptionAttribute value)
		{
			if(value == null)
				throw new ArgumentNullException();
			value.OwnerConception = _owner;
			this._innerList.Insert(index,value);
			LinkAt(index);
		}
		/// <summary>
		/// 移除一个属性
		/// </summary>
		/// <param name="node"></param>
		public void Remove(ConceptionAttribute node)
		{
			node.OwnerConception = null;
			// Splices the node out of the sibling chain, but the node keeps its own PrevSibling
			// and NextSibling references.
			if(node.NextSibling != null && node.PrevSibling != null)
			{
				node.PrevSibling.NextSibling = node.NextSibling;
				node.NextSibling.PrevSibling = node.PrevSibling;
			}
			else if(node.NextSibling != null && node.PrevSibling == null)
				node.NextSibling.PrevSibling = null;
			else if(node.PrevSibling != null && node.NextSibling == null)
				node.PrevSibling.NextSibling = null;
			// Removes the first reference-equal entry; if the node is not in the list, the owner
			// and neighbours have still been changed.
			this._innerList.Remove(node);
		}
		/// <summary>
		/// 删除并释放指定索引位置的引用
		/// </summary>
		/// <param name="index">属性的位置索引</param>
		public void RemoveAt(int index)
		{
			try
			{
				// ReleaseRef runs before removal, and any exception, including an out-of-range
				// index, is swallowed silently.
				ConceptionAttribute attr = this[index];
				if(attr.PrevSibling != null)
					attr.PrevSibling.NextSibling = attr.NextSibling;
				if(attr.NextSibling != null)
					attr.NextSibling.PrevSibling = attr.PrevSibling;
				attr.ReleaseRef();
				this._innerList.RemoveAt(index);
			}
			catch
			{}
		}
		/// <summary>
		/// 获取属性的索引位置
		/// </summary>
		/// <param name="value">属性的引用</param>
		/// <returns></returns>
		public int IndexOf(ConceptionAttribute value)
		{
			return _innerList.IndexOf(value);
		}
		/// <summary>
		/// 依次添加附加属性
		/// </summary>
		/// <param name="c">The Collection whose elements should be added to the end of the list.</param>
		public void AddRange(ICollection c)
		{
			// Adds items directly, with no owner, sibling linking or null and type checks; a
			// non-attribute item makes the indexers and Clear fail later.
			_innerList.AddRange(c);
		}
		/// <summary>
		/// 清除所有属性的引用
		/// </summary>
		public void Clear()
		{
			// Every attribute is released before the list is emptied, so attributes still held
			// elsewhere lose their names, values and links.
			for(int i=0;i<this.Count;i++)
			{
				this[i].ReleaseRef();
			}
			this._innerList.Clear();
		}
		/// <summary>
		/// 查看是否包含有属性的引用
		/// </summary>
		/// <param name="value">属性的引用</param>
		/// <returns></returns>
		public bool Contains(ConceptionAttribute value)
		{
			return _innerList.Contains(value);
		}

		/// <returns></returns>
		public override string ToString()
		{
			// Returns ArrayList's type name, not the attributes.
			return this._innerList.ToString();
		}
	}
}
