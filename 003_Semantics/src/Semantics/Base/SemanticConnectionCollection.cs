using System;
using System.Collections;

namespace Semantics.Base
{
	/// <summary>
	/// Collection class to manipulate 'SemanticConnection' objects
	/// </summary>
	[Serializable]
	public class SemanticConnectionCollection: ICollection
	{
		/// <summary>
		/// Build a new default instance of this collection
		/// </summary>
		public SemanticConnectionCollection()
		{
		}
		public SemanticConnectionCollection(SemanticNode owner)
		{
			_owner=owner;
		}
		#region Private fields

		private SemanticNode _owner=null;

		/// <summary>
		/// 'SemanticConnection' objects collection storing field
		/// </summary>
		private ArrayList _innerList=new System.Collections.ArrayList();
		#endregion

		#region Public methods

		/// <summary>
		/// Gets a 'SemanticConnection' object.
		/// </summary>
		public SemanticConnection this[int index]
		{
			get
			{
				return (SemanticConnection)_innerList[index];
			}
            // Detaches the outgoing connection by clearing its Parent, then reparents the incoming
            // one to this collection's owner.
            set
            {
                if(value==null)
                    throw new ArgumentNullException();
                (_innerList[index] as SemanticConnection).Parent=null;
                value.Parent=_owner;
                _innerList[index]=(object)value;
            }
		}

		
		/// <summary>
		/// Linear search that returns the first connection whose Attribute matches, or null when
		/// none does.
		/// </summary>
		public SemanticConnection this[string attributename]
		{
			get
			{
				for(int i=0;i<_innerList.Count;i++)
				{
					if(this[i].Attribute==attributename)
						return this[i];
				}
				return null;
			}
		}
	
		/// <summary>
		/// Returns the 'SemanticConnection' objects collection's SyncRoot
		/// </summary>
		public bool IsSynchronized 
		{
			get
			{
				return _innerList.IsSynchronized;
			}
		}

		/// <summary>
		/// Returns the 'SemanticConnection' objects collection's count
		/// </summary>
		public int Count { 
			get
			{
				return _innerList.Count;
			}
		}

		/// <summary>
		/// 'SemanticConnection' objects collection's Copy method
		/// </summary>
		public void CopyTo(
            Array array,
			int index)
		{
			_innerList.CopyTo(array,index);
		}


		/// <summary>
		/// Returns the 'SemanticConnection' objects collection's SyncRoot
		/// </summary>
		public Object SyncRoot { 
			get
			{
				return _innerList.SyncRoot;
			}
		}

		/// <summary>
		/// 'SemanticConnection' objects collection's GetEnumerator method
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator()
		{
			return _innerList.GetEnumerator();
		}
		
		/// <summary>
		/// 'SemanticConnection' objects collection's Add method
		/// </summary>
		public int Add(
            SemanticConnection value)
		{
		    // Add requires a non-null Parent even when an owner exists and will overwrite it.
		    if(value==null)
                throw new ArgumentNullException();
            if(value.Parent==null)
                throw new ArgumentNullException();
            // With an owner, the connection is always reparented to it; without one, its Parent is
            // kept as given.
            if(_owner!=null)
                value.Parent=_owner;
			return  _innerList.Add(value);
		}
		
		/// <summary>
		/// 'SemanticConnection' objects collection's Insert method
		/// </summary>
		public void Insert(
            int index,
            SemanticConnection value)
		{
		    // Unlike Add, Insert neither checks nor sets Parent, so inserted connections keep
		    // whatever parent they had.
		    if(value==null)
                throw new ArgumentNullException();
			_innerList.Insert(index,value);
		}
		/// <summary>
		/// 'SemanticConnection' objects collection's Insert method
		/// </summary>
		public void InsertAt(
            int index,
            SemanticConnection value)
		{
		    if(value==null)
                throw new ArgumentNullException();
			_innerList.Insert(index,value);
		}		
		/// <summary>
		/// 'SemanticConnection' objects collection's Remove method
		/// </summary>
		public void Remove(
            SemanticConnection node)
		{
			_innerList.Remove(node);
		}
		
		/// <summary>
		/// 'SemanticConnection' objects collection's RemoveAt method
		/// </summary>
		public void RemoveAt( int index)
		{
            try { 
			    _innerList.RemoveAt(index);
            }
            catch
            {
            }
		}

		/// <summary>
		/// 'SemanticConnection' objects collection's IndexOf method
		/// </summary>
		public int IndexOf(
            SemanticConnection value)
		{
			return _innerList.IndexOf(value);
		}

		/// <summary>
		/// 'SemanticConnection' objects collection's Clear method
		/// </summary>
		public void Clear()
		{
			_innerList.Clear();
		}

		/// <summary>
		/// 'SemanticConnection' objects collection's Contains method
		/// </summary>
		public bool Contains(
            SemanticConnection value)
		{
			return _innerList.Contains(value);
		}

		/// <summary>
		/// 'SemanticConnection' objects collection's ToArray method
		/// </summary>
		public SemanticConnection[] ToArray(
			Type type)
		{
			return	(SemanticConnection[])_innerList.ToArray(type);
		}
		
		/// <summary>
		/// 'SemanticConnection' objects collection's AddRange method
		/// </summary>
        public void AddRange(ICollection c)
        {
            _innerList.AddRange(c);
        }


        #endregion
    }
}
