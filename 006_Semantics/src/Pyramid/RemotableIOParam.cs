namespace Pyramid
{
	using System;

	/// <summary>
	/// 远程用户问答接口使用的参数类。
	/// </summary>
	[Serializable]
	public class RemotableIOParam
	{
		/// <summary>
		/// 问题ＩＤ
		/// </summary>
		public int QId;

		/// <summary>
		/// 对话ＩＤ
		/// </summary>
		public int CId;

		/// <summary>
		/// Input节点在图中的编号
		/// </summary>
		public int[] HitNodes;

		/// <summary>
		/// 用户输入题目
		/// </summary>
		public string Input;

		/// <summary>
		/// 用户题目的输出
		/// </summary>
		public string Output;

		/// <summary>
		/// 用户输出提示
		/// </summary>
		public string Hint;

		/// <summary>
		/// 语用类型枚举
		/// </summary>
		public Telvenex.Mind.PragmaticType PragmaticType;

		/// <summary>
		/// 语用类型字符串
		/// </summary>
		public string PragmaticTypeText;

		/// <summary>
		/// 题目类型
		/// </summary>
		public Telvenex.Mind.Question.QuestionType QuestionType;

		/// <summary>
		/// 提问是否成功
		/// </summary>
		public bool Success;

		/// <summary>
		/// 得分
		/// </summary>
		public int TotalScore;

		/// <summary>
		/// 回话结束后机器人新增节点数量
		/// </summary>
		public int NewNodeNumber;

		/// <summary>
		/// 会话结束后机器人新增边的数量
		/// </summary>
		public int NewEdgeNumber;

		/// <summary>
		/// 异常类型信息
		/// </summary>
		public string ExceptionType;
	}
}
