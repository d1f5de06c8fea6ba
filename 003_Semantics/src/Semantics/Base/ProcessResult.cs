/*
 * Holds the output of analysing one sentence: the segmenter's word list with word types, the
 * semantic tree, and the arrays of positions and elements. The nested SegmentResult keeps the
 * words in an untyped ArrayList of Word objects and can print them as one line.
 */
using System;
using System.Collections;
using Telvenex.Mind;

namespace Semantics.Base
{
	/// <summary>
	/// 本类是分析器处理句子的结果类。
	/// 包括了用于表示词汇序列的段类+词性+频率，用于表示句法树结构的树类，用于表示整句语义构成的SgtElement概念性元素列表和SgtOsition关系描述的语义关系类。
	/// </summary>
	public class ProcessResult
	{
        public class SegmentResult
        {
            /// <summary>
            /// 由各处理器依次对文本进行分析后的结果。静态输出所分析得到的各词的词性。并用XML记录下来。
            /// </summary>
            public string Xml = null;
            public string StringResult = null;

            /// <summary>
            /// 分割结果的单词列表。
            /// </summary>
            public ArrayList Words = new ArrayList();

            /// <summary>
            /// 每个单词的嵌套类。
            /// </summary>
            public class Word
            {
                public string Text;
                public string Type;
                public int nHandle;
                public double dValue;

                /// <summary>
                /// Stores the text, type, nHandle and dValue exactly as given, with no checks.
                /// </summary>
                public Word(string word, string type, int handle, double value)
                {
                    this.Text = word;
                    this.Type = type;
                    this.nHandle = handle;
                    this.dValue = value;
                }
            }

            public override string ToString()
            {
                // Joins each word as "Text/Type", with single spaces between them. For example,
                // two words "我"/r and "来"/v give "我/r 来/v", and an empty list gives "". Every item
                // in Words must be a Word, or the cast throws.
                string s = "";
                for (int i = 0; i < Words.Count; i++)
                {
                    if (i > 0) s += " ";
                    Word segment = (Word)Words[i];
                    s += (segment.Text + "/" + segment.Type);
                }
                return s;
            }
        }//end of nested-class

        /// <summary>
        /// 载入输入句子s并进行分析后的语义关系结构
        /// </summary>
        public SemanticTree Structure;
		/// <summary>
		/// 分析后的关系数组
		/// </summary>
		public Position[] Positions;
		/// <summary>
		/// 分析后的语义元素数组
		/// </summary>
		public Element[] Elements;
		/// <summary>
		/// 分析后的分词器结果
		/// </summary>
        public SegmentResult SegResult;
	}
}
