/*
 * Wraps an ArrayList so it can serve as a collection of Slice objects. The typed indexer and Add,
 * InsertAt, Remove, IndexOf and Contains take or return Slice. Enumeration, copying, Count and the
 * synchronization members pass straight through to the inner list. The indexer setter, Add and
 * InsertAt throw ArgumentNullException on null, while Remove, IndexOf, Contains and AddRange
 * accept whatever they are given.
 */
using System;
using System.Collections;

namespace Semantics.Base
{
    /// <summary>
    /// Slice的集合。方便托管Slice。
    /// </summary>
    internal class SliceCollection : ICollection
    {
        /// <summary>
        /// Backing store for every member; it holds plain object references, so the indexer's cast
        /// to Slice fails on read for any element that is not a Slice.
        /// </summary>
        private ArrayList _innerList;

        #region constructor
        public SliceCollection() {
            _innerList = new ArrayList();
        }
        #endregion

        #region properties
        public Slice this[int index]
        {
            get
            {
                return (Slice)_innerList[index];
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException();

                _innerList[index] = value;
            }
        }

        public bool IsSynchronized
        {
            get
            {
                return _innerList.IsSynchronized;
            }
        }
     
        public int Count
        {
            get
            {
                return _innerList.Count;
            }
        }

        /// <summary>
        /// Copies in list order starting at array[index]; the target must accept Slice references
        /// and have room from index onward, or the ArrayList call throws.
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

        public IEnumerator GetEnumerator()
        {
            return _innerList.GetEnumerator();
        }
     
        #endregion

        #region methods
        public int Add(Slice value)
        {
            if (value == null)
                throw new ArgumentNullException();
            if (_innerList.Count > 0)
            {
                Slice lastSlice = (Slice)this._innerList[_innerList.Count - 1];
            }
            return _innerList.Add(value);
        }

        public void Insert(int index,Slice value)
        {
                          
            if(value == null)
                throw new ArgumentNullException();
            int pos = _innerList.IndexOf(value,index);

        }

        public void InsertAt(int index, Slice value)
        {
            if (value == null)
                throw new ArgumentNullException();
            _innerList.Insert(index,value);
        }

        public void Remove(Slice node)
        {
            _innerList.Remove(node);
        }

        public void RemoveAt(int index)
        {
            // Any exception from the removal, including an index outside 0..Count-1, is caught and
            // dropped, so an invalid index leaves the list unchanged and the caller sees no error.
            try
            {
                _innerList.RemoveAt(index);
            }
            catch //对今后可能出现的异常进行错误处理
            {
            }
        }

        public int IndexOf(Slice value)
        {
            return _innerList.IndexOf(value);
        }

        public void Clear()
        {
            int i = 0;
            while (i < Count)
            {
                i++;
            }

            _innerList.Clear();			
        }

        public bool Contains(Slice value)
        {
            return _innerList.Contains(value);
        }

        /// <summary>
        /// type sets the element type of the array ArrayList builds; the cast to Slice[] succeeds
        /// only when it is Slice or a type derived from it, e.g. typeof(Slice).
        /// </summary>
        public Slice[] ToArray(System.Type type)
        {
            return (Slice[])_innerList.ToArray(type);
        }

        /// <summary>
        /// Appends the elements of c at the end in c's enumeration order.
        /// </summary>
        public void AddRange(ICollection c)
        {
            _innerList.AddRange(c);
        }


        #endregion
    }
}
