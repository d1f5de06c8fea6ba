/*
 * Holds a node's SemanticConnection edges in an ArrayList and exposes them through ICollection and
 * IEnumerable. When the collection is built with an owner, Add and the integer indexer set each
 * stored connection's Parent to that owner. Insert, InsertAt and AddRange store items exactly as
 * given. Lookup by attribute scans the list in order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Pyramid;
namespace Telvenex.Mind
{
 [Serializable]
    public class SemanticConnectionCollection : ICollection, IEnumerable
    {

        /// <summary>
        /// Every member below delegates to this backing list, so items keep their insertion order.
        /// </summary>
        private ArrayList _innerList = new ArrayList();

        /// <summary>
        /// This stays null when the parameterless constructor is used, and in that case Add leaves
        /// Parent unchanged.
        /// </summary>
        private SemanticNode _owner = null;
        public SemanticConnectionCollection()
        {
        }
        public SemanticConnectionCollection(SemanticNode owner)
        {
            _owner = owner;
        }

        /// <summary>

        /// 属性操作需要的操作方法（索引函数）

        /// </summary>
        /// <param name="index">索引数</param>
        public SemanticConnection this[int index]
        {
            get
            {
                return ((SemanticConnection)this._innerList[index]);
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException();
                (_innerList[index] as SemanticConnection).Parent = null;
                value.Parent = _owner;
                _innerList[index] = value;

            }
        }
        public SemanticConnection this[string attributename]
        {
            get
            {
                // The scan compares Attribute with ==, so when two connections share an attribute
                // only the first is returned; if nothing matches, the indexer returns null.
                for (int i = 0; i < this._innerList.Count; i++)
                {
                    if (this[i].Attribute == attributename)
                        return this[i];
                }
                return null;
            }
        }
        #region 方法实现_ICollection接口

        public bool IsSynchronized
        {
            get { return this._innerList.IsSynchronized; }
        }

        public int Count
        {
            get { return this._innerList.Count; }
        }
        public void CopyTo(Array array, int index)
        {
            _innerList.CopyTo(array, index);
        }

        public object SyncRoot
        {
            get { return this._innerList.SyncRoot; }
        }

        #endregion

        #region 方法实现_IEnumerable接口

        public IEnumerator GetEnumerator()
        {
            return (IEnumerator)((IEnumerable)this._innerList).GetEnumerator();
        }

        #endregion

        #region 常规方法实现

        public int Add(SemanticConnection value)
        {
            if (value == null)
                throw new ArgumentNullException();
            // A connection must already have a parent, even though an owning collection overwrites
            // that parent on the next step.
            if (value.Parent == null)
                throw new ArgumentNullException();
            if (_owner != null)
                value.Parent = _owner;
            if (this._innerList.Count > 0)
            {
                SemanticConnection last = (SemanticConnection)_innerList[this._innerList.Count - 1];
            }
            // ArrayList.Add returns the index the item was placed at, which is the Count from
            // before the call.
            return this._innerList.Add(value);
        }

        public void Insert(int index, SemanticConnection value)
        {
            if (value == null)
                throw new System.ArgumentNullException();
            this._innerList.Insert(index, value);

        }
        public void InsertAt(int index, SemanticConnection value)
        {
            if (value == null)
                throw new ArgumentNullException();
            this._innerList.Insert(index, value);
        }

        public void Remove(SemanticConnection node)
        {

            this._innerList.Remove(node);
        }

        public void RemoveAt(int index)
        {
            try
            {
                // The empty catch absorbs an out-of-range index, so a bad index removes nothing
                // and raises nothing.
                this._innerList.RemoveAt(index);
            }
            catch
            {
            }
        }

        public int IndexOf(SemanticConnection value)
        {
            return this._innerList.IndexOf(value);
        }


        public void Clear()
        {
            this._innerList.Clear();
        }

        public bool Contains(SemanticConnection value)
        {
            return this._innerList.Contains(value);
        }


        /// <summary>
        /// Pass typeof(SemanticConnection) or a subtype of it; any other element type makes ToArray
        /// or the array cast throw InvalidCastException.
        /// </summary>
        public SemanticConnection[] ToArray(Type type)
        {
            return (SemanticConnection[])this._innerList.ToArray(type);
        }

        /// <summary>
        /// Appends the elements of c with neither the null check nor the re-parenting that Add
        /// performs.
        /// </summary>
        public void AddRange(ICollection c)
        {
            this._innerList.AddRange(c);
        }


        #endregion
    }




}
