/*
 * Grows the semantic pyramid upward by combining semantic nodes along pattern trees. Deserialize
 * hands each diagonal position's nodes to OnSemanticNodeAdded; LinkWord and NominalVerb nodes are
 * handed over through their Chaos parents instead. OnSemanticNodeAdded offers each concept in a
 * node's hierarchy to chart nodes just to its left and may start new root chart nodes.
 * OnChartNodeAdded stores each chart node. When one completes a pattern, MakeSemanticNode scores
 * the combination and PK ranks it into its span's position, and a valid result re-enters
 * OnSemanticNodeAdded, so growth is recursive. An erasing "[注释]" result cuts the pyramid and
 * unwinds to Deserialize via TreeCutException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Telvenex.Mind;
using Telvenex.Mind.Pattern;
using KnowledgeBase;
using Pyramid.Learn;
using Semantics.Base;
using SemanticNode = Telvenex.Mind.SemanticNode;
using SemanticNodeCollection = Telvenex.Mind.SemanticNodeCollection;

namespace Pyramid.TELRARA
{
	/// <summary>
	/// 语义金字塔中的语义塔生成器，同时也是底层的语义维护模块
	/// </summary>
	internal class Deserializer : Charter
	{
		#region 构造及析构

		/// <summary>
		/// Uses the knowledge set's own PatternSet and the PCSGMinus grammar type.
		/// </summary>
		public Deserializer( KnowledgeSet knowledgeset )
			: this( knowledgeset, knowledgeset.PatternSet, EnumGrammarType.PCSGMinus )
		{
		}

		public Deserializer( KnowledgeSet knowledgeset, SemanticPatternSet patternset, EnumGrammarType grammartype ) : base( knowledgeset, patternset, grammartype )
		{
			this.KnowledgeSet = knowledgeset;
			// The fields are set again after the base call; a null patternset falls back to the
			// knowledge set's PatternSet.
			if( patternset == null )
				this.PatternSet = this.KnowledgeSet.PatternSet;
			else
				this.PatternSet = patternset;
			this.GrammarType = grammartype;
		}

		#endregion

		#region 共有方法

		public void Deserialize( Caliberator caliberator, TELRARATree hccctree )
		{
			// The Caliberator is stored first so PK can calibrate new nodes and MakeSemanticNode
			// can stop expanding nodes that got no Caliber.
			this.Caliberator = caliberator;
			this.Deserialize( hccctree );
		}

		/// <summary>
		/// 判断语义节点是否可以参与图式的扩展
		/// </summary>
		/// <param name="semanticnode"></param>
		/// <returns></returns>
		private bool IsValidSemanticNode( SemanticNode semanticnode )
		{
			// This private check gates PK's calibration and the recursion in MakeSemanticNode,
			// while MakeSemanticNode's constituent walk uses the base class's version.
			return ( semanticnode.Type == SliceType.Phrase || semanticnode.Type == SliceType.LinkWord || semanticnode.Type == SliceType.NominalVerb )
				&& semanticnode.IsValidNode();
		}

		/// <summary>
		/// 由最大正确框架树分析出语义金字塔
		/// </summary>
		/// <param name="hccctree"></param>
		public void Deserialize( TELRARATree hccctree )
		{
			// Charter's PK reads the sentence's length from it.
			this.ParseTree = hccctree;
			// Columns go left to right over the diagonal positions; LinkWord and NominalVerb nodes
			// expand only through Chaos parents linked in the Ego role.
			for( int column = 0; column < hccctree.Dimension; column++ )
			{
				SemanticPosition position = hccctree[column, column];
				foreach( SemanticNode semanticnode in position.SemanticNodes )
				{
					if( semanticnode.Type == SliceType.LinkWord || semanticnode.Type == SliceType.NominalVerb )
					{
						try
						{
							foreach( SemanticConnection parent in semanticnode.Parents )
							{
								if( parent.Role == ConceptionRole.Ego && parent.Parent.Type == SliceType.Chaos )
									this.OnSemanticNodeAdded( parent.Parent );
							}
						}
						catch( TreeCutException ex )
						{
							// A cut moves column back by its width and skips that position's
							// remaining nodes; with the loop increment, column 5 and Cut 3 resume
							// at column 3.
							column -= ex.Cut;
							break;
						}
					}
					else
					{
						try
						{							
							this.OnSemanticNodeAdded( semanticnode );
						}
						catch( TreeCutException ex )
						{
							column -= ex.Cut;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// 响应语义节点的产生，扩展语义图
		/// 在递归的调用过程中，需要注意避免重复无意义的递归操作
		/// 所以采用Accept来防止冗余操作是必要的
		/// </summary>
		/// <param name="semanticnode"></param>
		protected virtual void OnSemanticNodeAdded( SemanticNode semanticnode )
		{
			// A node without a GrammarNode aborts the whole run.
			if( semanticnode.GrammarNode == null )
				throw new Exception( "SemanticNode '" + semanticnode + "' has no grammar node!" );

			//遍历语义节点的词法层次结构，看语法是否成塔
			//若semanticnode为空概念，那么当前空概念必定是语法节点，
			//故使用HierarchyEnumerator会把从空概念开始的语法节点树顺着概念树再走一遍
			//对于非空概念semanticnode，当确立了其在图式规则中的位置之后，需要看其是否也应被列为候选的语义节点。依此递归，最终导出可能的语境

			//由候选语义节点Forward，从而使其对父语义节点的合候选地位进行再确认
			//此处采用HierarchyEnumerator是因为，当加入某一语义节点A后，虽然其本身所在的位置并没有直接的柱可以被合，
			//但在某一可能的父节点B的右邻，可能会由A与其父辈树组成有效的可被右合的父辈树。

			if( semanticnode.Value == "，" )
			{
				// A "，" node only extends left neighbours through its Ego and starts no chart
				// node.
				ChartPrevisous( semanticnode, semanticnode.Ego );
			}
			else
			{
				// Each concept the enumerator yields first extends chart nodes to the left, then,
				// if the pattern tree has a root keyed by its Id, starts a parentless chart node.
				IEnumerator<Node> hierarchyenumerator = new NodeHieararchyEnumerator( semanticnode.GrammarNode );
				while( hierarchyenumerator.MoveNext() )
				{
					//扩充金字塔
					ChartPrevisous( semanticnode, hierarchyenumerator.Current );
					if( this.PatternSet.PatternTree.ContainsKey( hierarchyenumerator.Current.Id ) )
					{
						PatternTreeNode patterntreenode = this.PatternSet.PatternTree[hierarchyenumerator.Current.Id];
						ChartNode chartnode = new ChartNode( null, patterntreenode, semanticnode );
						this.OnChartNodeAdded( chartnode );
					}
				}
				// A distinct entity node only starts root chart nodes; a root with the same
				// pattern node and semantic node already on the position is not added again.
				if( semanticnode.EntityNode != null && semanticnode.EntityNode != semanticnode.GrammarNode )
				{
					IEnumerator<Node> hierarchyenumerator2 = new NodeHieararchyEnumerator( semanticnode.EntityNode );
					while( hierarchyenumerator2.MoveNext() )
					{
						if( this.PatternSet.PatternTree.ContainsKey( hierarchyenumerator2.Current.Id ) )
						{
							PatternTreeNode patterntreenode = this.PatternSet.PatternTree[hierarchyenumerator2.Current.Id];
							//特判检查
							int k = 0;
							for( ;k < semanticnode.Position.ChartNodes.Count; k++ )
							{
								ChartNode old = semanticnode.Position.ChartNodes[k];
								if( old.PatternNode == patterntreenode && old.SemanticNode == semanticnode )
								{
									break;
								}
							}
							if( k == semanticnode.Position.ChartNodes.Count )
							{
								ChartNode chartnode = new ChartNode( null, patterntreenode, semanticnode );
								this.OnChartNodeAdded( chartnode );
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// 以分隔符为出发点合成语义图
		/// 前后看一看，从而考虑到抑制和注释等用法
		/// </summary>
		/// <param name="separatornode"></param>
		private void OnSeparatorNodeAdded( SemanticNode separatornode )
		{
			// Taking [row, column] as first and last cell, as MakeSemanticNode does, this is the
			// span from the start to the cell before the separator; its valid chart nodes
			// expecting the separator's Ego are extended.
			SemanticPosition previsousposition = separatornode.Position.Pyramid[0,separatornode.Position.Column - 1];
			Node lastnode = separatornode.Ego;
			for( int k = 0; k < previsousposition.ChartNodes.Count; k++ )
			{
				ChartNode oldchartnode = previsousposition.ChartNodes[k];
				if( !oldchartnode.SemanticNode.IsValidNode() )
					continue;

				//在这个<previsousposition[k], separatornode.Ego>点上，其他的匹配已经达到极限
				if( oldchartnode.PatternNode.Children.ContainsKey( lastnode.Id ) )
				{
					ChartNode chartnode = new ChartNode( oldchartnode,
						oldchartnode.PatternNode.Children[lastnode.Id], separatornode );
					this.OnChartNodeAdded( chartnode );
				}
			}
		}

		/// <summary>
		/// 响应图节点的新增，得出图式
		/// </summary>
		/// <param name="chartnode"></param>
		private void OnChartNodeAdded( ChartNode chartnode )
		{
			// Every chart node is stored so later nodes to its right can extend it; only a
			// non-root one whose pattern node has a pattern or ambiguous patterns builds a
			// semantic node.
			chartnode.SemanticNode.Position.ChartNodes.Add( chartnode );
			//尝试着与其他图节点匹配，得出图式
			if( chartnode.Parent != null && ( chartnode.PatternNode.AmbiguousPatterns.Count > 0 || chartnode.PatternNode.Pattern != null ) )
				this.MakeSemanticNode( chartnode );
		}

		#endregion

		#region 私有方法

		private bool IsClauseSeparator( char interpunction )
		{
			// Only these six full-width marks count.
			char[] clauseseparators = new char[] { '。', '！', '？', '；', '，', '：' };
			for( int k = 0; k < clauseseparators.Length; k++ )
			{
				if( interpunction == clauseseparators[k] )
					return true;
			}
			return false;
		}
		
		/// <summary>
		/// 在语义孤块semanticnode的左邻居找出语义节点，查看与lastnode是否合的中心语的情况，并加入图节点
		/// </summary>
		/// <param name="semanticnode"></param>
		/// <param name="lastnode"></param>
		private void ChartPrevisous( SemanticNode semanticnode, Node lastnode )
		{
			//在semanticnode的语义岛的左方寻找其他可能合的语义节点semanticnode'，将两者组合成一个清晰的概念
			IEnumerator<ChartNode> previsousenumerator = new PrevisousChartNodesEnumerator( semanticnode );
			// Each valid chart node on a span ending just left of semanticnode, whose pattern node
			// has a child for lastnode, is extended by a chart node holding semanticnode;
			// OnChartNodeAdded may then recurse.
			while( previsousenumerator.MoveNext() )
			{
				ChartNode previsousnode = previsousenumerator.Current;	//semanticnode' previsousnode.SemanticNode
				//在这个<previsousnode.SemanticNode, lastnode>点上，其他的匹配已经达到极限
				if( !previsousnode.SemanticNode.IsValidNode() )
					continue;

				//在图节点previsousnode的子图中查找lastnode，若存在（命名）图节点，则执行概念合成动作
				if( previsousnode.PatternNode.Children.ContainsKey( lastnode.Id ) )
				{
					ChartNode oldchartnode = new ChartNode( previsousnode,
						previsousnode.PatternNode.Children[lastnode.Id], semanticnode );
					this.OnChartNodeAdded( oldchartnode );
				}
			}
		}

		private class TreeCutException : Exception
		{
			/// <summary>
			/// Width of the removed span, Column - Row + 1.
			/// </summary>
			public int Cut;

			public TreeCutException( int cut )
			{
				this.Cut = cut;
			}
		}

		/// <summary>
		/// 在一个pattern可以与某一semanticnode经过连接得到semanticnodes中的semanticnode时，
		/// 生成新的语义节点，表示连接的结果
		/// </summary>
		/// <param name="chartnode"></param>
		protected void MakeSemanticNode( ChartNode chartnode )
		{
			//如果不爆炸，则获取全部的语义节点
			if( PKer.MaxSemanticNodeNumber != -1 && this.ValidSemanticNodeNumber > PKer.MaxSemanticNodeNumber )
				throw new ExplosionException( "Exploded!" );

			// A MaxSemanticNodeNumber of -1 disables the explosion guard above.
			SemanticNodeCollection semanticnodes = new SemanticNodeCollection();	//语义节点
			List<Conception> conceptions = new List<Conception>();							//实体概念
			// Parent links are followed right to left; inserting at 0 puts constituents in
			// sentence order with conceptions aligned by index, and one failing the base check
			// drops the combination.
			ChartNode pnode = chartnode;
			//遍历语义图，从而获得应形成语义节点的基础
			while( true )
			{
				if( !base.IsValidSemanticNode( pnode.SemanticNode ) )
					return;

				semanticnodes.InsertAt( 0, pnode.SemanticNode );
				conceptions.Insert( 0, pnode.SemanticNode.Conception );
				if( pnode.Parent == null )
					break;
				pnode = pnode.Parent;
			}

			//取出将要应用语义规则
			//遍历所有可能的语义节点，看每一种匹配所用的语义模式
			//比较语义模式的概率与完成动作之后语义模式的得分，看是否需要生成语义节点
			//已经迟滞到这一阶段来抑制爆炸了
			List<SemanticPattern> patterns = null;
			// A lone Pattern is used by itself; otherwise every AmbiguousPatterns entry is tried.
			if( chartnode.PatternNode.Pattern == null )		//存在语义模式
				patterns = chartnode.PatternNode.AmbiguousPatterns;
			else
			{
				patterns = new List<SemanticPattern>();
				patterns.Add( chartnode.PatternNode.Pattern );
			}
			//看其是标准的平行岛，还是包含父子或者同位关系的平行岛
			int row = semanticnodes[0].Position.Row;
			int column = chartnode.SemanticNode.Position.Column;
			// The target spans the first constituent's Row to the last one's Column; if its top
			// node is Chaos, as segmentor words are, nothing is added.
			SemanticPosition position = chartnode.SemanticNode.Position.Pyramid[row, column];

			if( position.SemanticNodes.Count > 0 && position.SemanticNodes[0].Type == SliceType.Chaos )
				return;	//若存在更前端的语义点，则束之

			for( int k = 0; k < patterns.Count; k++ )
			{
				SemanticPattern pattern = patterns[k];
				if( !pattern.IsValid )
					continue;
				if( !this.IsPatternMeetSemanticNodes( pattern, semanticnodes ) )
					continue;

				SemanticNode semanticnode = this.MakeSemanticNode( pattern, position, semanticnodes, conceptions );
				//处理得到最终的结果
				if( semanticnode != null && semanticnode.Pattern.Type == SemanticPattern.PatternType.Erasing &&
					semanticnode.Pattern.ConceptionNode != null && semanticnode.Pattern.ConceptionNode.Value == "[注释]" )
				{
					// An erasing "[注释]" result removes its span and throws through all recursion
					// to Deserialize; Row 2 and Column 4 give Cut 3.
					int cut = position.Column - position.Row + 1;
					position.Pyramid.Cut( position );
					throw new TreeCutException( cut );
				}
				if( semanticnode == null )
					continue;				
				// With a Caliberator, a ranked node that got no Caliber stays in the pyramid but
				// is not expanded.
				this.PK( semanticnode, position );
				//求语义节点的知识指向
				if( this.Caliberator != null && semanticnode.Caliber == null )
					continue;

				if( this.IsValidSemanticNode( semanticnode ) )
				{
					this.OnSemanticNodeAdded( semanticnode );
				}
			}
		}

		/// <summary>
		/// PK。满足概率要求，放入语义金字塔，执行柯里化动作
		/// </summary>
		/// <param name="newnode"></param>
		/// <param name="position"></param>
		private void PK( SemanticNode newnode, SemanticPosition position )
		{
			// k is the insertion point keeping SemanticNodes in descending Possibility: for [0.9,
			// 0.5, 0.2] a new 0.6 stops at k = 1.
			int k = 0;
			for( ;k < position.SemanticNodes.Count; k++ )
			{
				// Nodes up to and including the first lower one are checked for the same Ego
				// value; the lower one is defeated, ties defeat neither, and a defeated newnode is
				// not compared again.
				SemanticNode oldnode = position.SemanticNodes[k];
				//由于PatternTree中对异形词、别字等的处理（使金字塔裂开），导致了异形词、别字等
				//因两方全部落选而在语义层无法吸收的问题，为了解决此问题，应适当将自由词无条件匹配（仅在金字塔的中缝上的结点）
				//使异形词、别字等通过无参照的原始匹配（词身的串比较）吸收掉（置于同槽中）
				//以便在后续的处理中通过非去形式化身份确立（假肢或者消热黏结）使其在与其他字词相结合时将其彻底融化（溶解掉）
				//PK，使概率较低的语义节点无效化，并根据DefeatedReason标识不同无效化的情况
				if( newnode.DefeatedBy == null && oldnode.Ego != null && oldnode.Ego.Value == newnode.Ego.Value )
				{
					if( oldnode.Possibility > newnode.Possibility )
					{
						this.DefeatNode( newnode, oldnode, SemanticNode.DefeatedReasonType.Same );
					}
					else if( oldnode.Possibility < newnode.Possibility )
					{
						this.DefeatNode( oldnode, newnode, SemanticNode.DefeatedReasonType.Same );
					}
				}

				//找到要放入的位置
				if( oldnode.Possibility < newnode.Possibility )
				{
					break;
				}
			}
			//检查通过，成为语义金字塔的成员
			//语义节点生成，调用知识库引擎去求解世界知识条目，并设置其概率
			//若世界知识条目不成立，则设置概率为零或知识库惩罚值
			position.SemanticNodes.InsertAt( k, newnode );
			// The counters advance even for a defeated node; ValidSemanticNodeNumber feeds the
			// explosion guard.
			newnode.Position = position;					//重新设置位置

			this.SemanticNodeNumber++;
			this.ValidSemanticNodeNumber++;
			newnode.SN = this.SemanticNodeNumber;

			//这一句引发了金字塔的扰动，本次识别程序的创新之处
			this.PKHierarchy( newnode, position );

			// Calibration and the further PK step need a valid node, and that PK runs only under
			// PCSGMinus.
			if( !this.IsValidSemanticNode( newnode ) )
				return;

			//字词校准
			if( this.Caliberator != null )
				this.Caliberator.Caliberate( newnode );

			//只有当前采用的是语义概率文法时才执行如下动作
			if( this.GrammarType == EnumGrammarType.PCSGMinus )
				this.PK( newnode );
		}

		/// <summary>
		/// 创建一个语义节点，并为之计算概率值
		/// </summary>
		protected SemanticNode MakeSemanticNode( SemanticPattern pattern, SemanticPosition position, SemanticNodeCollection semanticnodes, List<Conception> conceptions )
		{
			//计算概率
			//计算语义模式出现的概率和语义节点出现的概率
			double prob = pattern.Possibility;
			// prob starts at the pattern's Possibility; grammar types not listed keep it.
			switch( this.GrammarType )
			{
					//如果是概率上下文无关语言
				case EnumGrammarType.PCFG:
					prob = pattern.Possibility;
					// Unless prob is 0 or position is null, PCFG adds constituent possibilities
					// and rejects results under 1% of the top node: 0.1 + 0.2 + 0.3 = 0.6 against
					// 100 gives 0.006, returning null.
					if( prob != 0 && position != null )
					{
						for( int k = 0; k < semanticnodes.Count; k++ )
						{
							prob += semanticnodes[k].Possibility;
						}
						//PCFG中不计算搭配项
						if( position.SemanticNodes.Count > 0 && prob / position.SemanticNodes[0].Possibility < 0.01 )
							return null;
					}
					break;

					//PCSG：概率上下文有关语言
				case EnumGrammarType.PCSG:
				case EnumGrammarType.PCSGPlus:
				case EnumGrammarType.PCSGMinus:
					// With a collocation for this pattern, the constituent's pattern and index k,
					// that pattern's possibility is swapped for the collocation's: 0.4 against 0.7
					// adds 0.3.
					for( int k = 0; k < semanticnodes.Count; k++ )
					{
						prob += semanticnodes[k].Possibility;
						//PCSG中计算搭配项
						if( semanticnodes[k].Pattern == null )
							continue;
						PatternCollocation collocation = null;
						if( this.PatternSet.CollocationSet != null )
						{
							collocation = this.PatternSet.CollocationSet.GetPatternCollocation( pattern.PatternId, semanticnodes[k].Pattern.PatternId, k );
						}

						//存在搭配项时，以搭配概率修正
						if( collocation != null )
						{
							prob += collocation.Possibility - semanticnodes[k].Pattern.Possibility;
						}
					}
					break;
			}

			//真正的生成之
			SemanticNode newsemanticnode = this.MakeSemanticNode( pattern, semanticnodes, conceptions.ToArray() );
			// The computed prob overwrites the Possibility the node was created with.
			newsemanticnode.Possibility = prob;	//回写概率，PCSGPlus和PCSGMinus文法在合并任务中仅用来做采信依据，不作为返回值使用
			return newsemanticnode;
		}

		#region Private class PrevisousChartNodesEnumerator

		private class PrevisousChartNodesEnumerator : IEnumerator<ChartNode>
		{
			/// <summary>
			/// Position and index stay unset until the first MoveNext.
			/// </summary>
			private SemanticNode SemanticNode = null;
			private SemanticPosition CurrentPosition = null;
			private int CurrentIndex = 0;

			public PrevisousChartNodesEnumerator( SemanticNode semanticnode )
			{
				if( semanticnode.Position == null )
					throw new ArgumentNullException( "SemanticNode.Position is null!" );
				this.SemanticNode = semanticnode;
			}

			#region IEnumerator<ChartNode> 成员

			ChartNode IEnumerator<ChartNode>.Current
			{
				get
				{
					return this.CurrentPosition.ChartNodes[this.CurrentIndex];
				}
			}

			#endregion

			#region IEnumerator 成员

			/// <summary>
			/// MoveNext sees the null position, restarts and sets the index to 0, so -1 is never
			/// read.
			/// </summary>
			public void Reset()
			{
				this.CurrentPosition = null;
				this.CurrentIndex = -1;
			}

			public bool MoveNext()
			{
				// Row 0 means the node starts at the first cell, with nothing to its left.
				if( this.SemanticNode.Position.Row == 0 )
					return false;

				TELRARATree pyramid = this.SemanticNode.Position.Pyramid;
				if( this.CurrentPosition == null )
				{
					// Starts at [Row - 1, Row - 1], the cell just left of the node, then [Row - 2,
					// Row - 1] and so on, visiting every non-empty span ending there, shortest
					// first.
					int row = this.SemanticNode.Position.Row - 1;	//从非底行开始
					int column = row;
					this.CurrentPosition = pyramid[row, column];
					while( this.CurrentPosition.ChartNodes.Count == 0 )
					{
						if( this.CurrentPosition.Row == 0 )
							return false;
						this.CurrentPosition = pyramid[this.CurrentPosition.Row - 1, this.CurrentPosition.Column];
					}
					this.CurrentIndex = 0;
				}
				else
				{
					// Chart nodes of one position are yielded in list order before climbing.
					if( this.CurrentIndex < this.CurrentPosition.ChartNodes.Count - 1 )
						this.CurrentIndex++;
					else
					{
						while( this.CurrentPosition.Row > 0 )
						{
							this.CurrentPosition = pyramid[this.CurrentPosition.Row - 1, this.CurrentPosition.Column];
							if( this.CurrentPosition.ChartNodes.Count > 0 )
							{
								this.CurrentIndex = 0;
								return true;
							}
						}
						return false;
					}
				}

				return true;
			}

			object IEnumerator.Current
			{
				get
				{
					// Only the generic Current works; this one always throws.
					throw new Exception( "overriden!" );
				}
			}

			#endregion

			#region IDisposable 成员

			void IDisposable.Dispose()
			{
			}

			#endregion
		}

		#endregion

		#endregion
	}
}
