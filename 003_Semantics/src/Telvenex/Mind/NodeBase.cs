using System;

namespace Telvenex.Mind
{
	/// <summary>
	/// 节点的基类。类本身不能直接实例化。
	/// 可被实例化的对象需派生自它
	/// </summary>
	public class NodeBase
	{
		/// <summary>
		/// 节点在词库中从0开始的绝对字符位置
		/// The absolute position of the first character of the word begining from 0 in the dictionary
		/// </summary>
		public int AbsolutePos;
		/// <summary>
		/// 字串，节点的值
		/// </summary>
		public string Value;
		/// <summary>
		/// the length of the value of the semantic position
		/// </summary>
		public int Length
		{
			get
			{
				// Row and Column default to -1 when unset, but Value has no default, so Length
				// throws until it is assigned.
				if(this.Value==null)
					throw new Exception("Value of SemanticPosition had not been set!");
				return this.Value.Length;
			}
		}
		/// <summary>
		/// the Key of the position.
		/// it's combined by the AbsolutePos and the Value by 16Left&gt;shifting the AbsolutePos and add the length of the value string
		/// </summary>
		public int Key
		{
			get
			{
				// Packs position and length into one int, e.g. AbsolutePos 3 and Length 5 give
				// (3<<16)+5 = 196613. Lengths of 65536 or more overlap the position bits; throws
				// when Value is null.
				int key = (this.AbsolutePos<<16) + this.Length;
				return key;
			}
		}
		/// <summary>
		/// 所在的行
		/// </summary>
		public int Row = -1;
		/// <summary>
		/// 所在的列
		/// </summary>
		public int Column = -1;
	}
}
