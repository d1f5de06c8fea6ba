/*
 * OmniSegmentor turns a sentence into word candidates along one of two paths. Segment works on a
 * list of one-character slices, and Process works on a TELRARATree whose diagonal cells hold the
 * characters. Both paths first merge runs of digits or Latin letters into single units, then run
 * the date/time scanner, then group the runs of unclassified characters and look them up in the
 * dictionary. In the tree path, a unit spanning rows row to column is written into cell [row,
 * column], and the cells that cut across it are marked vacuum.
 */
using System;

using Telvenex.Mind.Dictionary;

using Semantics.Base;

using KnowledgeBase;
using System.Collections.Generic;
using Telvenex.Mind;
using Pyramid;

namespace Semantics.Omni
{
	/// <summary>
	/// Summary description for OmniSegmentor.
	/// </summary>
	internal class OmniSegmentor:ProcessorBase
	{
		private IDictSeg Diactionary;
        private FSMDateTime FSMDateTime = new FSMDateTime();
		private TELRARATree CurrentTree = null;

		public OmniSegmentor()
		{
			// The shared dictionary is cast to IDictSeg; the constructor throws
			// InvalidCastException if it does not implement that interface.
			this.Diactionary = (IDictSeg)KnowledgeBase.Reference.Dictionary;
		}

		public SliceCollection Segment(String symbols)
		{
			SliceCollection list = new SliceCollection();
		
			for (int i=0;i<symbols.Length;i++)
			{
				// Every character becomes its own slice, so the later scans can read Value[0] as
				// the whole slice.
				Slice slice = new Slice(new string(symbols[i], 1), GetCharType(symbols[i]));
				list.Add(slice); 
			}
			this.ScanNumberInterpunctionEnglishWord(list);
            this.FSMDateTime.ScanDateTime(list);
			this.ScanWord(list);


			return list;
		}

		public override TELRARATree Process(TELRARATree inputTree)
		{
			// The tree is remembered here so the date/time event handler knows which tree to mark.
			this.CurrentTree = inputTree;
			this.ScanNumberInterpunctionEnglishWord(inputTree);

            // The handler is attached before scanning so that each date or time found during this
            // scan is marked as a DATETIME unit.
            this.FSMDateTime.DateTimeFoundEvent += new FSMDateTime.DateTimeFoundEventHandler(FSMDateTime_DateTimeFoundEvent);
            this.FSMDateTime.ScanDateTime(inputTree);

			this.ScanWord(inputTree);
			return inputTree;
		}


        void FSMDateTime_DateTimeFoundEvent(FSMDateTime sender, FSMDateTime.DateTimeFoundEventArgs e)
        {
            this.MarkWord(this.CurrentTree, e.Row, e.Column, e.Value, SliceType.DATETIME);
        }

		

        /// <summary>
        /// 判断字符的类型.
        /// </summary>
        /// <parma name="c">需要类型标记的字符对象</parma>
		public SliceType GetCharType(char c)
		{
			String Nums="零○一二两三四五六七八九十廿百千万亿壹贰叁肆伍陆柒捌玖拾佰仟∶·．／点";
			// The checks run in order and the first match wins: ASCII digits, then Latin letters
			// in the ranges A–X and a–x, then the numeral characters, then punctuation, and
			// otherwise UNKOWN_SYMBOL.
			if (c>='0' && c<='9') 
				return SliceType.NUMBER;
			else if (( c>='A' && c<='X') || ( c>='a' && c<='x') )	return SliceType.ENGLISH;
			else if (Nums.IndexOf(c)!=-1) return SliceType.CHINESE_NUMBER;
			else if (this.IsInterpunction(c)) return SliceType.INTERPUNCTION;
			else return SliceType.UNKOWN_SYMBOL;
		}

        /// <summary>
        /// 移除CharList实例当中的数字,英文词的串联字符,组合成新的词.
        /// 算法:
        ///     反向扫描CharList的所有字符对象,比较其类型与其下一个字符的类型,
        ///     如果类型发生变膈自串联字符组合就称为一个新的词对象.
        ///     然后替换被串联占据的字符对象.
        /// </summary>
        /// <parma name="slices">Segmentor的char节点列表.</parma>
		private void ScanNumberInterpunctionEnglishWord(SliceCollection slices)
		{
			//将连续的不同类型的字符粘在一起
			int pos = slices.Count -1;
			// The scan runs right to left, and an empty list throws here. For example, "ab12中"
			// becomes "ab", "12", "中": the run "12" is stored when 'b' changes the type, and "ab"
			// is stored after the loop ends.
			SliceType previousType= GetCharType(slices[pos].Value[0]);
			int previousPos=pos;
			String attach="";//连接成单元
			attach+=slices[pos].Value[0];
			for (int i=pos-1;i>=0;i--)
			{
				char c = slices[i].Value[0] ;
				
				SliceType currentType = GetCharType(c);
				if (currentType == previousType)
					attach = c + attach ;
				else//if (currentType != previousType)
				{
					if (previousType==SliceType.NUMBER || previousType== SliceType.ENGLISH)
					{
						int begin = i+1;
						// The merged run is stored in its leftmost slice.
						slices[begin].Type = previousType; 
						slices[begin].Value = attach;
						// The other slices of the run are removed from the highest index down, so
						// indices to the left, which are still unscanned, stay valid.
						for(int j=previousPos;j>begin;j--)
						{
							slices.RemoveAt(j);
						}
					}

					previousType = currentType;
					attach = c+"";
					previousPos = i;
				}
			}
			if (previousType==SliceType.NUMBER || previousType== SliceType.ENGLISH)
			{
				slices[0].Type = previousType;
				slices[0].Value = attach;
				for(int j=previousPos;j>0;j--)
				{
					slices.RemoveAt(j);
				}
			}
		}

		/// <summary>
		/// 移除CharList实例当中的数字,英文词的串联字符,组合成新的词.
		/// 算法:
		///     正向扫描CharList的所有字符对象,比较其类型与其上一个字符的类型,
		///     如果类型发生变膈自串联字符组合就称为一个新的词对象.
		///     然后替换被串联占据的字符对象.
		/// </summary>
		/// <parma name="tree">Segmentor的char节点列表.</parma>
		private void ScanNumberInterpunctionEnglishWord(TELRARATree tree)
		{
			//将连续的不同类型的字符粘在一起
			int previousPos = 0;
			// The tree version scans the diagonal left to right. For "12ab", the run "12" is
			// marked as [0,1] when 'a' appears at position 2, and "ab" is marked as [2,3] after
			// the loop.
			SliceType previousType = this.GetCharType(tree[0,0].Character);

			String attach = "";//连接成单元
			attach += tree[0, 0].Character;
			for (int i = 1; i < tree.Dimension; i++)
			{
				char c = tree[i, i].Character;

				SliceType currentType = GetCharType(c);
				if (currentType == previousType)
					attach = attach + c;
				else//if (currentType != previousType)
				{
					if (previousType == SliceType.NUMBER || previousType == SliceType.ENGLISH)
					{
						this.MarkWord(tree, previousPos, i - 1, attach, previousType);
					}

					previousType = currentType;
					attach = "" + c;
					previousPos = i;
				}
			}
			if (previousType == SliceType.NUMBER || previousType == SliceType.ENGLISH)
			{
				this.MarkWord(tree, previousPos, tree.Dimension - 1, attach, previousType);
			}
		}


        /// <summary>
        /// 标记用于插入CharList的Word
        /// </summary>
		private void MarkWord(TELRARATree tree,int row, int column, String text, SliceType previousType)
		{
			SemanticPosition position = tree[row, column];
			position.Value = text;
			position.Type = previousType;

			// A one-character unit only relabels its own cell and leaves the diagonal untouched.
			if (position.Value.Length == 1)
			{
				return;
			}
			for (int i = row; i <= column; i++)
			{
				tree[i, i].ParentPosition = position;
				tree[i, i].IsVacuum = true;
			}

			//把上三角与下三角形除去
			for (int i = row; i < column; i++)
			{
				for (int j = 0; j < i; j++)
				{
					tree[j, i].IsVacuum = true;
				}
			}

			for (int i = (row + 1); i <= column; i++)
			{
				for (int j = column; j < tree.Dimension; j++)
				{
					tree[i, j].IsVacuum = true;
				}
			}

		}


        /// <summary>
        /// 词处理的第二步:扫描词,目的是决定哪些字符连续在一起的时候可能会构成一个词.
        /// 例如: [爱][你] 两个词在此阶段会被组合成新词[爱你].如果这个词能在词库中找到则为词,否则就作为一串孤立的词.
        /// </summary>
        /// <parma name="slices">一个句子经过切分成CharList实例后在此阶段继续处理.</parma>
		private void ScanWord(SliceCollection slices)
		{
			// The scan runs right to left. pos marks the right end of the current run of one type,
			// so a run of UNKOWN_SYMBOL slices covers i+1 to pos when the type changes at i, or 0
			// to pos at the start of the list.
			int pos = slices.Count -1;
			SliceType previousType =slices[pos].Type;

			for (int i=pos-1;i>=0;i--)
			{
				
				SliceType currentType = slices[i].Type;
				if (currentType == previousType) continue;
				else//
				{
                    if (previousType == SliceType.UNKOWN_SYMBOL)
						 this.ScanContinuousWords(slices,i+1, pos);
					previousType = slices[i].Type;
					pos = i;
				}
			}
            if (previousType == SliceType.UNKOWN_SYMBOL)
                this.ScanContinuousWords(slices, 0, pos);
		}

		/// <summary>
		/// Scan all the node with value in the pool, check whether they can combined as a word in 
		/// dictionary
		/// </summary>
		/// <param name="begin">The row line start point</param>
		/// <param name="end">The row line end point</param>
		private void ScanContinuousWords(SliceCollection slices, int begin, int end)
		{
			String value = "";
			for (int i=begin;i<=end;i++)
			{
				value += slices[i].Value;
			}

			Semantics.Base.WordSegment.WordSegmentor segmentor = new Semantics.Base.WordSegment.WordSegmentor();
			// The joined run is segmented separately, and the resulting tree is kept on the
			// surviving slice.
			TELRARATree tree = segmentor.SegmentContinuousWords(value);

			// The slices are removed from the end down to begin+1, which leaves one slice holding
			// the whole run.
			for (int i = end; i > begin; i--)
			{
				slices.RemoveAt(i);
			}


			slices[begin].Value = value;
			slices[begin].Type = SliceType.UNKNOWN_CONTINUOUS_WORDS ;
			slices[begin].Tree = tree;
		}





        /// <summary>
        /// 词处理的第二步:扫描词,目的是决定哪些连续的字符会构成一个词.
        /// 例如: [爱][你] 两个词在此阶段会被组合成新词[爱你],如果这个词能
        /// 在字典中找到则为词,否则就作为一串孤立的词.
        /// </summary>
        /// <parma name="tree">一个句子经过切分成CharList实例后在此阶段继续处理.</parma>
		private void ScanWord(TELRARATree tree)
		{
			// The scan walks the peak positions in order and collects each maximal run of
			// UNKOWN_WORD peaks by its starting row. A run ends one row before the next peak of a
			// different type, or at the row of the last peak.
			SemanticPosition position = tree.GetNextPeakPosition(null);
			SliceType previousType = position.Type ;
			int previousBegin=-1;
			if (position.Type == SliceType.UNKOWN_WORD) previousBegin = position.Row;
			while(position!= null)
			{
				SemanticPosition npeak = tree.GetNextPeakPosition(position);
				if ( npeak == null)
				{
					if (previousType == SliceType.UNKOWN_WORD) 
						this.ScanContinuousWords(tree, previousBegin, position.Row);
					return ;
				}
				position = npeak;
				// A peak of the same type as the previous one only extends the current run.
				if (npeak.Type== previousType) continue;
				else 
				{
					if (npeak.Type == SliceType.UNKOWN_WORD)
					{
						previousBegin = npeak.Row;
					}
					else
					{
						int desEnd = npeak.Row -1;
										
						if (previousType == SliceType.UNKOWN_WORD) 
							this.ScanContinuousWords(tree, previousBegin, desEnd );
					}
					previousType = npeak.Type;
				}
			}
		}



		/// <summary>
		/// Scan all the node with value in the pool, check whether they can combined as a word in 
		/// dictionary
		/// </summary>
		/// <param name="begin">The row line start point</param>
		/// <param name="end">The row line end point</param>
		private void ScanContinuousWords(TELRARATree tree, int begin, int end)
		{
			//Determine whether [l, r] have a word and which is the longest word
			this.LookupWords(tree, begin, end);
		}

        private Boolean IsInterpunction(char c)
        {
            // Only these five full-width marks count as punctuation; their ASCII counterparts do
            // not.
            char[] chars = { '？', '，', '。', '、', '！' };
            for (int i = 0; i < chars.Length; i++)
            {
                if (c == chars[i]) return true;
            }
            return false;
        }

		/// <summary>
		/// Every start position i is tried in turn, skipping punctuation and characters that have
		/// no dictionary entry. From i, the candidate word grows one character at a time up to
		/// MaxWordLength characters, and every dictionary hit is written into cell [i, j], not only
		/// the longest. For example, with a maximum of 3 starting at 2, the spans [2,2], [2,3] and
		/// [2,4] are tried.
		/// </summary>
		private void LookupWords(TELRARATree tree, int begin, int end)
		{
			for (int i = begin; i <= end; i++)
			{
                char c = tree[i, i].Character;
                if (IsInterpunction(c))
                {
                    continue;
                }
                	
				
				CharWords charWords = this.Diactionary.GetCharWords(c);
				if (charWords == null) continue;
		
                String word = "";
				word += c;
				for (int j = i; j <= end; j++)
				{
					if (j - i + 1 > charWords.MaxWordLength) break;

                    try
                    {
                        // On the first pass the word is already the single start character, so
                        // nothing is appended.
                        if (j - i >= 1)
                        {
                            char c1 = tree[j, j].Character;
                            word = word + c1;
                        }
                        Word[] wordArray = charWords.GetWords(word, true);
                        if (wordArray != null && wordArray.Length > 0)
                        {
                            SemanticPosition position = tree[i, j];
                            position.Value = word;
                        }
                    }
                    catch(Exception e)
                    {
                        throw e;
                    }
				}
			}
		}
	}
}
