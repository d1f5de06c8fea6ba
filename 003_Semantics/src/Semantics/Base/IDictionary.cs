namespace Semantics.Base
{
	/// <summary>
	/// 词典管理类接口
	/// </summary>
	public interface IDictionary
	{
		/// <summary>
		/// 自动接受新词
		/// </summary>
		Word InsertWord(string word, string conception, string type, int frequency, int newpriority, string example);
		
		/// <summary>
		/// 接受新词
		/// </summary>
		void InsertWord(Word word);
		
		/// <summary>
		/// 接受新词
		/// </summary>
		/// <param name="word">词汇</param>
		/// <param name="types">词性</param>
		/// <param name="frequencies">词频，如果为负数，则该词加入优先搜索先列</param>
		void InsertWord(string word, string[] types, int[] frequencies);

		/// <summary>
		/// 修改单词
		/// </summary>
		void ModifyWord(string word, string previousconception, string conception, string newtype, int newfrequency, int newpriority, string example);
		
		/// <summary>
		/// 修改单词
		/// </summary>
		void ModifyWord(string word, string previousconception, Word wordentry);

		/// <summary>
		/// 删除单词
		/// </summary>
		void DeleteWord(string word, string conception);
		
		/// <summary>
		/// 删除单词，不处理相互引用
		/// </summary>
		void DeleteWord(Word word);
		
		/// <summary>
		/// 取得单词
		/// </summary>
		Word[] GetWords(string word);
		
		/// <summary>
		/// 取得单词，根据词性
		/// </summary>
		Word GetWord(string word, string type);

		/// <summary>
		/// 根据概念取得单词
		/// </summary>
		Word GetConceptionWord(string conception, string langauge);
		
		/// <summary>
		/// 编辑词条
		/// </summary>
		bool EditWord(string word, string conception);
		
		/// <summary>
		/// Returns the word for an ontology node.
		/// </summary>
		Word TakingNode(Node node);

		bool IsLoaded 
		{
			get;
		}
	}

	public enum PragmaticType
	{
		None,
		Word,
		Specifying,
		Annotation,
		Narrative,
		Question,
		Soliciting,
		Acknowledge,
		Greeting,
		Command
	}
}
