/*
 * Defines Connection, a labelled link between an outgoing and an incoming Conception, and
 * ConnectionCollection, an ArrayList-backed list of such links. The collection implements
 * ICollection and IEnumerable. It rejects null only in Add, Insert, InsertAt and the setter, and
 * it finds links by position or by their Value string. Unlike the semantic collection, it sets no
 * owner on the items it stores. A Connection can report which end a given Conception is, return
 * the opposite end, and test its Value against a label.
 */
using System;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing.Design;

using System.Windows.Forms;

namespace Telvenex.Mind
{
    [Serializable]
    public class ConnectionCollection : ICollection, IEnumerable
    {
        /// <summary>
        /// Every member delegates to this backing list, so links keep their insertion order.
        /// </summary>
        private ArrayList _innerList = new ArrayList();

        public ConnectionCollection()
        {
        }


        /// <summary>

        /// 属性操作需要的操作方法（索引函数）

        /// </summary>
        /// <param name="index">索引数</param>
        public Connection this[int index]
        {
            get
            {
                return ((Connection)this._innerList[index]);
            }
            set
            {
                // Null is rejected; any other link simply replaces the old one, and neither link
                // is otherwise changed.
                if (value == null)
                    throw new ArgumentNullException();

                (_innerList[index]) = value;

            }
        }
        public Connection this[string value]
        {
            get
            {
                // Returns the first link whose Value equals the argument, or null when none does,
                // so a later link with a duplicate Value can't be reached here.
                for (int i = 0; i < this._innerList.Count; i++)
                {

                    Connection c = (Connection)_innerList[i];
                    if (c.Value == value)
                        return c;
                }
                return null; ;
            }
        }
        #region 方法实现_ICollection接口
        /// <summary>

        /// 方法实现_ICollection接口

        /// </summary>
        public bool IsSynchronized
        {
            get { return this._innerList.IsSynchronized; }
        }
        /// <summary>

        /// 方法实现_ICollection接口
        /// </summary>
        public int Count
        {
            get { return this._innerList.Count; }
        }
        /// <summary>

        /// 方法实现_ICollection接口

        /// </summary>
        public void CopyTo(Array array, int index)
        {
            _innerList.CopyTo(array, index);
        }

        /// <summary>

        /// 方法实现_ICollection接口

        /// </summary>
        public object SyncRoot
        {
            get { return this._innerList.SyncRoot; }
        }
        #endregion

        #region 方法实现_IEnumerable接口
        /// <summary>

        /// 返回 object 类型的 Enumerator

        /// </summary>
        /// <returns>object</returns>
        public IEnumerator GetEnumerator()
        {
            return (IEnumerator)((IEnumerable)this._innerList).GetEnumerator();
        }
        #endregion

        #region 方法实现_IDataNodeCollection接口



        /// <summary>

        /// 添加一个叶子
        /// </summary>
        /// <param name="value">被添加的叶子</param>
        public int Add(Connection value)
        {
            if (value == null)
                throw new ArgumentNullException();

            if (this._innerList.Count > 0)
            {
                Connection last = (Connection)_innerList[this._innerList.Count - 1];
            }
            // Returns the index ArrayList.Add chose, which is the Count from before the call.
            return this._innerList.Add(value);
        }

        public void Insert(int index, Connection value)
        {
            if (value == null)
                throw new System.ArgumentNullException();
            this._innerList.Insert(index, value);

        }
        public void InsertAt(int index, Connection value)
        {
            if (value == null)
                throw new System.ArgumentNullException();
            this._innerList.Insert(index, value);
        }
        /// <summary>

        /// 删除一个叶子

        /// </summary>
        /// <param name="node">被删除的叶子</param>
        public void Remove(Connection node)
        {

            this._innerList.Remove(node);
        }

        public void RemoveAt(int index)
        {
            try
            {
                // The empty catch swallows an out-of-range index, so a bad index neither removes
                // anything nor raises an error.
                this._innerList.RemoveAt(index);
            }
            catch
            {
            }
        }

        public int IndexOf(Connection value)
        {
            return this._innerList.IndexOf(value);
        }


        public void AddRange(ICollection c)
        {
            // Appends the elements of c in their enumeration order without the null check that Add
            // makes.
            this._innerList.AddRange(c);
        }

        /// <summary>

        /// 清除所有叶子

        /// </summary>
        public void Clear()
        {
            this._innerList.Clear();
        }
        /// <summary>

        /// 查找是否包含某个Connection

        /// </summary>
        /// <param name="value">待寻找的Connection</param>

        /// <returns>返回布尔</returns>
        public bool Contains(Connection value)
        {
            return this._innerList.Contains(value);
        }
        #endregion


        public override string ToString()
        {
            // ArrayList does not override ToString, so this returns the list's type name rather
            // than the links.
            return _innerList.ToString();
        }
    }

    [Serializable]
    public class Connection
    {

        /// <summary>
        /// 编号
        /// </summary>
        public int ID;


        /// <summary>
        /// 来源
        /// </summary>
        public int SourceId;

        /// <summary>
        /// 正确
        /// </summary>
        public bool IsAccepted;


        /// <summary>
        /// Outgoing is printed first by ToString, and GetOtherEnd returns it when given Incoming.
        /// </summary>
        public Conception Outgoing;
        public Conception Incoming;

        /// <summary>
        /// 作为从事物
        /// </summary>
        public Conception InRole;

        /// <summary>
        /// 作为关系
        /// </summary>
        public Conception OutRole;

        /// <summary>
        /// 事物的值
        /// </summary>
        public string Value;
        public string Hash;


        public Connection() { }
        public Connection(string value, Conception outgoing, Conception incoming)
        {
            Value = value;
            Outgoing = outgoing;
            Incoming = incoming;
        }




        public Conception GetOtherEnd(Conception oneend)
        {
            // Incoming is tested first, so on a link whose two ends are the same Conception,
            // passing that Conception returns Outgoing, which is itself; a Conception at neither
            // end throws.
            if (oneend == Incoming)
                return Outgoing;
            else if (oneend == Outgoing)
                return Incoming;
            else throw new ArgumentOutOfRangeException("输入参数不是此Conncetion的Incoming or Outgoring!");
        }

        public bool IsIncoming(Conception c)
        {
            // Incoming is checked before Outgoing, so a self-link reports true; a Conception at
            // neither end throws a plain Exception.
            if (c == Incoming)
                return true;
            else if (c == Outgoing)
                return false;
            else throw new Exception("Not a end!");
        }
        public bool Is(string type)
        {
            // Passes this link's Value as the first argument and type as the second, so the result
            // depends on which side the matcher treats as the narrower label.
            return Semantics.Base.Reference.LabelMatcher.MatchLabel(this.Value, type);
        }
        public override string ToString()
        {
            // Prints the outgoing value, the label and the incoming value, as in
            // "cat->is->animal"; both ends must be non-null.
            return Outgoing.Value + "->" + Value + "->" + Incoming.Value;
        }

    }




}
