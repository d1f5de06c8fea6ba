using System;
using System.Collections;

using KnowledgeBase;
using KnowledgeBase.Pattern;
using Pyramid;

namespace Telvenex.Mind
{
	/// <summary>
	/// 语义图节点类。
	/// 每个PragmaticUnit对象是一个语义图节点，代表一个具有某种语用意义的完整语义图和语用响应。
	/// </summary>
	public class PragmaticUnit
	{
		private PragmaticType pragtype;

		/// <summary>
		/// 语言描述，对应于数据表：PragmaticUnit
		/// </summary>
		public int CorrespondentId;

		/// <summary>
		/// 分词表中description条目的id，对应于数据表：Words
		/// </summary>
		public int WordsId;

		/// <summary>
		/// 文本描述
		/// </summary>
		public string Text;

		/// <summary>
		/// 系统响应的文本描述
		/// </summary>
		public string Response;

		/// <summary>
		/// 语用类型，对应于数据表：SystemPragmaticType
		/// </summary>
		public PragmaticType PragmaticType
		{
			get	{return pragtype;}
			set {pragtype = value;}
		}

		/// <summary>
		/// 根据枚举类型名称返回对应的值
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public static PragmaticType PragmaticTypeFromString(string type)
		{
			// Two input strings differ from the member names they map to: "Narrative" gives
			// Narative and "Soliciting" gives Solicit.
			switch (type)
			{
				case "None":
					return PragmaticType.None;
				case "Narrative":
					return PragmaticType.Narative;
				case "Question":
					return PragmaticType.Question;
				case "Soliciting":
					return PragmaticType.Solicit;
				case "Acknowledge":
					return PragmaticType.Acknowledge;
				case "Greeting":
					return PragmaticType.Greeting;
				// Any other value throws, and so does null, because a null string reaches the
				// default branch.
				default:
					throw new Exception("invalid PragmaticType'" + type + "'");
			}
		}

		/// <summary>
		/// 对应的语义节点
		/// </summary>
		public SemanticNode SemanticNode;

		/// <summary>
		/// 语用对应的模式
		/// </summary>
		public SNPattern Pattern;

		/// <summary>
		/// 语用对应模式的语义网络对应关系
		/// </summary>
		public Hashtable PatternCorrespondents;
		
		/// <summary>
		/// 语用对应的截至目前为止最大的语义图
		/// </summary>
		public Pyramid.Graph SN;
		
		/// <summary>
		/// 最大语义图的根节点
		/// </summary>
		public Pyramid.Node RootNode;
		
	}
}
