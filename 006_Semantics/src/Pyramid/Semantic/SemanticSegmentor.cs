/*
 * Turns a character string into the bottom layer of a semantic pyramid, then prunes competing word
 * splits. The public LookupWords chains one LangNode per character, merges digit and letter runs,
 * and for each node adds a ridge position. It then looks up every dictionary word that ends at
 * that node. MakeWordsNode wraps each multi-node word in a parent LangNode and attaches one
 * Chaos-typed semantic node per sense. Shrink walks the chain and gathers overlapping words into a
 * Lattice; at each point no word crosses, DisambiguateSegment keeps a single best path and
 * DiscardWord removes the word nodes that clash with it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Telvenex.Mind;
using KnowledgeBase;
using Pyramid.TELRARA;
using Pyramid.Learn;
using Semantics.Base;
using SemanticNode = Telvenex.Mind.SemanticNode;
using Semantics;

namespace Pyramid.Semantic
{
	/// <summary>
	/// 分词器，在语义金字塔底层生成字词节点并进行切分消歧
	/// </summary>
	internal class SemanticSegmentor : Deserializer
	{
		public SemanticSegmentor( KnowledgeSet knowledgeset )
			: base( knowledgeset, knowledgeset.PatternSet, EnumGrammarType.PCSGMinus )
		{
		}

		#region 公有方法

		/// <summary>
		/// 输入字符流，读出字词的枝型结构，生成memory对象
		/// </summary>
		/// <param name="symbols"></param>
		/// <returns>返回字词的梯形表达</returns>
		public LangNode LookupWords( string symbols, TELRARATree parsetree )
		{
			//建立符号线性链
			LangNode header = null;
			LangNode last = null;

			// For an empty symbols the chain stays empty, every later step does nothing, and null
			// is returned.
			for( int p = 0; p < symbols.Length; p++ )
			{
				LangNode token = new LangNode();
				token.Value = new string( symbols[p], 1 );
				token.Previous = last;
				// AbsolutePos is the offset in symbols; after ScanLetterNumber merges a run, the
				// surviving node keeps its first character's offset, so "ab12中" yields nodes at 0,
				// 2 and 4.
				token.AbsolutePos = p;
				if( p == 0 )
					header = token;
				else
					last.Next = token;
				last = token;
			}

			//更细的按照类别分类，数字、字母（英文等）
			this.ScanLetterNumber( header );							

			//为无类型的模型建立语法树，在语义塔底层产生候选语义节点，填充图节点
			LangNode input = header;
			// Each node is numbered from the shared LanguageNodeNumber counter and gets its own
			// ridge position; then every dictionary word ending at it is looked up, so words are
			// found by their right end, left to right.
			while( input != null )
			{
				#region 字词节点编号
				//设置语言节点号
				this.LanguageNodeNumber++;
				input.SN = this.LanguageNodeNumber;
				#endregion

				//在语言树的底层生成语义节点
				//建立梯型
				SemanticPosition	position = parsetree.AddRidgePosition(
					input.Value );

				position.AddLanguageNode( input );

				//查词典，生成语义连接块之下的语法结构
				this.LookupWords( input, parsetree );
				input = input.Next;
			}

			//将确定可以吞并的字词节点进行排序整理，归并为同槽节点。这样方便统计消歧
			Shrink( header );
			
			//返回语义节点阵
			return header;
		}

		#endregion

		#region 私有方法

		/// <summary>
		/// 将词法链标出数字类、字母类、其他类等等
		/// </summary>
		/// <param name="head"></param>
		private void ScanLetterNumber( LangNode head )
		{
			//更细的按照类别分类，数字、字母（英文等）
			if( head == null )
				return;
			// The head is typed here because the loop below only types nodes that start a new run.
			head.Type = Utility.GetCharType( head.Value[0] );
			LangNode prevnode = head;
			LangNode curnode = head.Next;
			while( curnode != null )
			{
				SliceType type = Utility.GetCharType( curnode.Value[0] );
				LangNode nextnode = curnode.Next;
				// Only adjacent Number or Letter characters merge: "1","2","3" become one node
				// "123" and the absorbed nodes are unlinked. Equal neighbours of other types stay
				// separate, and prevnode does not advance past them.
				if( type == prevnode.Type )
				{
					switch( type )
					{
						case SliceType.Number:
						case SliceType.Letter:
							prevnode.Value += curnode.Value;
							prevnode.Next = nextnode;
							if( nextnode != null )
								nextnode.Previous = prevnode;
							curnode.Previous = null;
							curnode.Next = null;
							break;
					}
				}
				else
				{
					curnode.Type = type;
					prevnode = curnode;
				}
				curnode = nextnode;
			}
		}
		
		/// <summary>
		/// 把符号图转成词的金字塔，这是孤块的源头
		/// 
		/// 例如：
		/// 中国人民从此站起来了
		/// 
		/// 中国
		/// 国国
		/// 国_人民
		/// 人_民_从_此_站
		/// 民_从_此_站_起来
		/// 从_此_站_起来_来
		/// 此_站_起来_来_了
		/// 站_起来_来_了
		/// 起来_来_了
		/// _来_了
		/// 来_了
		/// 了
		/// 
		/// 虽然ChartNode也可以表达出相同的信息，但它反映的是于语境有关的概率信息，显得过于沉重
		/// 这里的梯形表达显得轻快
		/// </summary>
		private void LookupWords( LangNode endsymbol, TELRARATree parsetree )
		{
			//如果是数字，应单独建立词语，因为数字是没有也无须词典支持的
			//这里需要额外建立一个词典1，其中包含了数字
			if( endsymbol.Type == SliceType.Number )
			{
                //为数字创建一个语义节点
				SemanticNode semanticnode = new SemanticNode();
				// A number gets one semantic node of type Numberical whose Ego is the ontology's
				// "[数字]" node, with no dictionary entry needed; the dictionary lookup below still
				// runs for it.
				semanticnode.Value = endsymbol.Value;
				semanticnode.LanguageNode = endsymbol;
				semanticnode.Type = SliceType.Numberical;
				semanticnode.Ego = this.KnowledgeSet.Ontology.ResolveNode( "[数字]" );
				this.SemanticNodeNumber++;
				semanticnode.SN = this.SemanticNodeNumber;
				endsymbol.SemanticNodes.Add( semanticnode );
				//当值为空时，表明实体未知
				endsymbol.Position.AddSemanticNode( semanticnode );
			}

			//任何一个字母符号节点，都可以使一个词法梯形具有两种以下情况的词语义选择
			string buffer = endsymbol.Value;			
			// Walks leftward from endsymbol, prepending each node to buffer and buffernodes, so
			// every suffix ending at endsymbol is tried; ending at "民" in "中国人民" the keys are "民",
			// "人民", "国人民", "中国人民".
			LangNode node = endsymbol;
			List<LangNode> buffernodes = new List<LangNode>();
			List<int> indexes = new List<int>();			
			List<WordSlice> tmpwordslices = new List<WordSlice>();
			while( true )
			{
				buffernodes.Insert( 0, node );
				//输入字符构成的缓冲串
				//无论词典文件已经占用产生异常，还是查找失败，都可以安静地继续下去
				try
				{
					// Any exception from the lookup, including a missing key, is swallowed so the
					// scan continues; only slices with entries are kept, and indexes records how
					// many nodes each spans.
					WordSlice wordslice = this.KnowledgeSet.Ontology.Dictionary[buffer];
					if( wordslice.Count > 0 )
					{
						indexes.Add( buffernodes.Count );
						tmpwordslices.Add( wordslice );
					}
				}
				catch( Exception )
				{
				}
				//是否继续循环：头字符是否已经无有效的前级字符
				if( node.Previous == null )
					break;
				node = node.Previous;
				buffer = node.Value + buffer;	//缓冲区前面添加
			}

			//不是合法的金字塔结尾
			if( tmpwordslices.Count == 0 )
				return;

			//生成合法金字塔结尾的词法节点
			for( int k = tmpwordslices.Count - 1; k >= 0; k-- )
			{
				// indexes grows with k, so going down from the last k handles the longest word
				// first and only trims buffernodes from its front: if "人民" (2) and "民" (1)
				// matched, the calls get ["人","民"] then ["民"].
				int index = indexes[k];
				while( buffernodes.Count > index )
					buffernodes.RemoveAt( 0 );
				this.MakeWordsNode( tmpwordslices[k], buffernodes, parsetree );
			}
		}

		/// <summary>
		/// 依据当前的字词等信息增建金字塔高度，为当前字符位置增加词类槽的有效信息，生成语义节点
		/// </summary>
		/// <param name="ws"></param>
		/// <param name="symbolnodes">字词</param>
		/// <param name="parsetree"></param>
		private void MakeWordsNode( WordSlice ws, List<LangNode> symbolnodes,
			TELRARATree parsetree )
		{
			//创建一个依附的上状语义位置
			//若已经在上面存在孤块，则使用；否则，新建一个增高的语义位置
			SemanticPosition position = parsetree.GetSemanticPosition( symbolnodes[0].AbsolutePos, ws.Value.Length );
			// A word's position is keyed by start offset and character length; an existing one is
			// reused, otherwise one is inserted.
			if( position == null )
				position = parsetree.InsertSemanticPosition( symbolnodes[0].AbsolutePos, ws.Value );
			position.Words = ws;
			//创建语言连接，为字符连接创造基础
			LangNode langnode = null;
			// A one-node word reuses the symbol node and adds no parent link, so Shrink never sees
			// it; a longer word gets a new LangNode whose Children are the covered nodes, each
			// linked back through Parents.
			if( symbolnodes.Count == 1 )
			{
				langnode = symbolnodes[0];
			}
			else
			{
				langnode = new LangNode();
				langnode.Value = ws.Value;
				for( int k = 0; k < symbolnodes.Count; k++ )
				{
					LangNode child = symbolnodes[k];
					langnode.Children.Add( child );
					child.Parents.Add( langnode );
				}
			}
			position.AddLanguageNode( langnode );

			//语义节点生成，并有可能进行语境消歧
			for( int k = 0; k < ws.Count; k++ )
			{
				// Each slice entry becomes its own Chaos semantic node on the same LangNode and
				// position, so one span can hold competing senses.
				Node semantic = (Node)ws[k];
				//每一个节点就是一个重载了的语义节点
				SemanticNode newsemanticnode = new SemanticNode( (Word)(object)semantic );
				this.SemanticNodeNumber++;
				newsemanticnode.SN = this.SemanticNodeNumber;
				//置为词槽型通用语义节点，有实体值
				newsemanticnode.Type = SliceType.Chaos;
				//设置语言节点引用
				newsemanticnode.LanguageNode = langnode;
				langnode.SemanticNodes.Add( newsemanticnode );
				//当值为空时，表明实体未知
				position.AddSemanticNode( newsemanticnode );

				//字词校准
				if( this.Caliberator != null)
					this.Caliberator.Caliberate( newsemanticnode );
			}
		}

		/// <summary>
		/// 收缩词法梯形，确定语境，弄清楚一个梯形阵可以接受的条件，使相容的牵引连接可以竞争
		/// 
		/// 论证在什么情况下可以收缩
		/// “中国”的收缩点？
		/// 基于判断是任一穿过当前词汇的链皆以该词为线索铺开，在该词右端点构成“截面”
		/// 如果当前的“截面”上没有选择，说明不可以收缩
		/// 
		/// 这样，更精准的范围是：任一穿过当前词汇的链以该词为线索铺开，前端的延伸必定在某一个词的右端点构成“截面”
		/// 相应的，任一穿过当前词汇的链以该词为线索铺开，后端的延伸也必定在某一个词的左端点构成“截面”
		/// 与词在链的出现没有无依据的关系可言（后者不是当前词的可选择项）
		/// 
		/// “国”、“国人”、“人民”、“民从”、“从”、“此”、“站”、“起来”、“来”、“了”中进行收缩
		/// “国”是一词汇链的起点：“中国人民从此站起来了”，国从此开始必达分节点上“从”，“国”的左边无可以共连接右尾的词汇
		/// 【后来在处理此问题的时候，使用可合并子串查找，从而将“国人”也查找了出来，但由于没有关系的从右降列中选择语义节点的缘故，
		/// 初始化的时候，没有学习构成“截面”的关系】
		/// 可以收缩，按照词汇左端点位置合并梯形阵...
		/// “国”的左邻是“中”无可选词，依据左梯形规则，“国”所在的节点位于1-4的中间。
		/// 包含“国”.1，实际上是第1条规则，特殊的紧缩词。yes
		/// 包含“国”.0，包含“国”的词的左端点没有时间区段，小于“国”的开始，再左写，没有结果，可收缩 yes
		/// “人民”是一词汇链的第二节点：“中国人民从此站起来了”，从2开始，“人”有可能共同的链尾。
		/// 可能的共同链尾为“国_人”，但“国”穿过2号节点，与1号节点中的与语境无关的复合词“人民”合
		/// 可以收缩，1=>备选对象.竞合词与备选对象之间只能选择一个，因为竞合词的第一个节点非语法节点
		/// 2=>中.0所以“人”与“民”。结论：不可以收缩。
		/// “从”是一词汇链的起点，从3开始。与“人_民”合
		/// 拖链，可收缩的号启动了右尾，又排斥左尾的“人_民”.b2，与“中_国”合，可收缩。
		/// 
		/// 语义符号收缩规则：
		/// ①词汇的左端点必须是一词汇链可单独穿过的点
		/// ②收缩点位于1-4的中间的特殊词链选择，这里“位于1”点的进一步考证在于不要转化“中国古代国人如何生存”
		/// ③词汇的右端点必须是词汇链可单独穿过的点
		/// 
		/// 后两点成立的原因是：独立语义点本身是歧义确认的。在其基础上建塔可以保证不漏掉语境而进行较为准确的语义确认。
		/// 与此不同的是，非独立词链的确认属“黏结”义，无法自我立足，须以其他词语为依附支持。因此建塔不收缩。
		/// </summary>
		/// <param name="head"></param>
		private void Shrink( LangNode head )
		{
			// start marks the first node of the current segment; the lattice holds positions of
			// multi-node words that begin inside it.
			LangNode node = head;
			LangNode start = node;

			Lattice overlappedposisions = new Lattice();
			while( node != null )
			{
				// output stays null when no word covering node continues past it; the gap after
				// node is then a cut point. A segment is disambiguated only if it gathered at
				// least two positions, and the lattice is then cleared.
				LangNode output = null;
				//node为sink
				for( int k = 0; k < node.Parents.Count; k++ )
				{
					LangNode parent = node.Parents[k];
					int offset = parent.Children.IndexOf( node );
					//如果node是parent中的第一个子节点，放行
					if( offset == 0 && overlappedposisions[parent.Position.Key] == null )
					{
						// A word enters the lattice once, at its first child, and is connected to
						// lattice entries before the last one in Nodes that end exactly where it
						// starts.
						overlappedposisions.InsertNode( parent.Position.Key, parent.Position );
						//堆中保存的是一段字串中所使用的语义位置
						//如果字串组成的线表达中有两个位置是相邻的，则看具体情况加入这样的联系
						for( int j = 0; j < overlappedposisions.Nodes.Count - 1; j++ )
						{
							SemanticPosition position = (SemanticPosition)overlappedposisions.Nodes[j].Value;
							//当前位置是否紧邻前一个词汇
							if( position.AbsolutePos + position.Length == parent.Position.AbsolutePos )
								overlappedposisions.InsertConnection( position.Key, parent.Position.Key );
						}
					}

					//expected是词parent的最右子节点的父辈
					if( offset < parent.Children.Count - 1 && output == null )
					{
						output = node;	//存在一个子节点没有父辈，标志着一个词链的右边缘
					}
				}

				//当前node为单结点
				if( output == null )
				{
					//此时堆中保存的是一段无重叠词汇链
					//将已有的词链确定为一个收缩柱
					if( overlappedposisions.Nodes.Count >= 2 )
						this.DisambiguateSegment( start, node, overlappedposisions );

					//处理下一个区块
					start = node.Next;			//start是下一区块链的起点
					//重新初始化词汇堆
					overlappedposisions.Clear();
				}
				node = node.Next;
			}
		}
		
		/// <summary>
		/// 已经处于词的一段线表示中没有词的重叠节点，根据该线表示确定该线段的开始和结束位置，决定语义节点的选择
		/// 规则：选择头和尾最长，每一个与之不相悖的字符串所涵盖的独立链最少的字符串
		/// </summary>
		/// <param name="begin"></param>
		/// <param name="end"></param>
		/// <param name="overlappedpositions"></param>
		private void DisambiguateSegment( LangNode begin, LangNode end,
			Lattice overlappedpositions )
		{
			//搜索所有可能的存在的片段链。链中每一个站点上都有相应的词条
			List<List<LatticeNode>> walks = overlappedpositions.SearchAllPaths();

			//最初时MaxWalkLength和CharNo都应为0
			int maxlength = 0;
			List<LatticeNode> selectedwalk = null;
			int varioussplitpointcounts = 0;

			// A longer walk wins and resets the tie count to 1; at equal length fewer words
			// replace the choice and as many words count a tie. Unless the count is exactly 1, for
			// example two 4-character walks of two words each, nothing is pruned.
			for( int k = 0; k < walks.Count; k++ )
			{
				List<LatticeNode> walk = walks[k];
				SemanticPosition head = (SemanticPosition)walk[0].Value;
				SemanticPosition tail = (SemanticPosition)walk[walk.Count - 1].Value;
				int walklength = tail.AbsolutePos + tail.Value.Length - head.AbsolutePos;
				if( walklength > maxlength )
				{
					selectedwalk = walk;
					maxlength = walklength;
					varioussplitpointcounts = 1;
				}
				else if( walklength == maxlength )
				{
					//若死的函数，则选择“众数”
					if( walk.Count < selectedwalk.Count )
						selectedwalk = walk;
					else if( walk.Count == selectedwalk.Count )
						varioussplitpointcounts++;
				}
			}

			//无可压缩对象了
			if( varioussplitpointcounts != 1 )
				return;

			//对于确定的词链（语境），废除所用节点的所有出次元连接
			for( int k = 0; k < selectedwalk.Count; k++ )
			{
				// For each chosen position, its first semantic node's children are followed; their
				// other parents at a different position are discarded.
				SemanticPosition selectedposition = (SemanticPosition)selectedwalk[k].Value;
				SemanticNode node = selectedposition.SemanticNodes[0];	//词槽归并模式：词槽中对有3个结点（Word;WordSlice;Chaos）,第零个一定是Word
				foreach( SemanticConnection connection in node.Children )
				{
					// Runs from the end down to index 1, so index 0 is never visited; it runs
					// backwards because DiscardWord removes entries from this list.
					for( int j = connection.Child.Parents.Count - 1; j > 0; j-- )
					{
						SemanticConnection parentconnection = connection.Child.Parents[j];
						if( parentconnection.Parent.Position != selectedposition )
						{
							this.DiscardWord( parentconnection.Parent );
						}
					}
				}
			}
		}

		/// <summary>
		/// Detaches the word node: each child connection leaves the child's Parents and the node,
		/// both ends nulled, backwards so RemoveAt does not skip entries. Then the node leaves its
		/// position, and an emptied position is removed from the pyramid.
		/// </summary>
		private void DiscardWord( SemanticNode wordnode )
		{
			//删除父语义节点
			for( int k = wordnode.Children.Count - 1; k >= 0; k-- )
			{
				SemanticConnection connection = wordnode.Children[k];
				connection.Child.Parents.Remove( connection );
				wordnode.Children.RemoveAt( k );
				connection.Child = null;
				connection.Parent = null;
			}

            //删除位置应该有的词汇语义节点
            wordnode.Position.SemanticNodes.Remove(wordnode);
            if (wordnode.Position.SemanticNodes.Count == 0)
                wordnode.Position.Pyramid.RemoveSemanticPosition(wordnode.Position);
        }

		#endregion
	}
}
