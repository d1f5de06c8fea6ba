/*
 * A directed, named link between two Conception nodes, running from Outgoing to Incoming and
 * labelled by the Value string. Given one end, it can return the other end or tell which side that
 * end is on. Is() tests the label against a type through LabelMatcher.
 */
using System;
using Semantics.Reference;

namespace Semantics.Base
{
	///<summary>
	/// Connection是概念或动作的连接。
	/// 有进有出的方向性。Graph Related.
	///</summary>
	[Serializable]
	public class Connection
	{
        public int ID;
        public int SourceId;
        public Conception Outgoing;
        public Conception Incoming;
        public Conception InRole;
        public Conception OutRole;
        public string Value;
        public bool IsAccepted = false;
        public string Hash;

        public Connection()
        { }

		/// <summary>
		/// Connection类的构造子，构造一个类的实例。
		/// </summary>
		/// <param name="value">表示连接名的字符串，如:"属于"，"当做"等等。</param>
		/// <param name="outgoing">拒绝的概念节点。</param>
		/// <param name="incoming">接受的概念节点。</param>
		public Connection(string value, Conception outgoing, Conception incoming)
		{
			this.Value = value;
			this.Outgoing=outgoing;
			this.Incoming=incoming;
		}

		/// <summary>
		/// 得到2个节点中的另外一个节点。
		/// </summary>
		/// <param name="oneend">一节点</param>
		/// <returns>2个节点中的另外一个节点</returns>
		public Conception GetOtherEnd(Conception oneend)
		{
			// Incoming is tested first, so if both ends are the same node, Outgoing is returned. A
			// node that is neither end throws ArgumentOutOfRangeException.
			if(oneend==Incoming) return Outgoing;
			else if(oneend==Outgoing) return Incoming;
			else throw new System.ArgumentOutOfRangeException("输入参数不是此Conncetion的Incoming or Outgoring!");
		}

        public bool IsIncoming(Conception c)
        {
            // Returns true when c is the Incoming end and false when it is the Outgoing end.
            // Because Incoming is checked first, a loop to the same node reports true.
            if (c == Incoming)
                return true;
            else if (c == Outgoing)
                return false;
            else
                throw new Exception("Not a end!");
        }

        public bool Is(string type)
        {
            return LabelMatcher.MatchLabel(Value, type);
        }

        public override string ToString()
        {
            // Prints as "source->label->target". Outgoing and Incoming must be set; the
            // parameterless constructor leaves them null, and ToString would then throw.
            return Outgoing.Value + "->" + Value + "->" + Incoming.Value;
        }
	}
}
