/*
 * Rewrites a list of semantic nodes in place, merging runs of adjacent nodes into one new parent
 * node whose connections point to the merged parts. PatternMapping and DigitalPatternMapping match
 * runs against role patterns from PatternSet, which must be assigned before either is called.
 * QuantityMapping joins a digit node with the longest measure word that the knowledge base
 * dictionary finds in the following text node. FireNoneCombinedChineseDigit folds a lone,
 * uncombined Chinese digit into a neighbouring text node. Every method calls RemoveAt and InsertAt
 * on the collection it is given, so nodes after the current position shift while it runs.
 */
using Semantics.Base;
using SemanticNode = Telvenex.Mind.SemanticNode;
using SemanticNodeCollection = Telvenex.Mind.SemanticNodeCollection;
namespace Pyramid.Pattern
{
	using System;
	using System.Collections;
	using Pyramid;
	using Pyramid.TELRARA;
	using Telvenex.Mind;
    using Telvenex.Mind.Pattern;

	/// <summary>
	/// 语义模式映射器,用于将知识图节点序列映射成概念图节点
	/// </summary>
	internal class PatternMapper
	{

        /// <summary>
        /// 模式集
        /// </summary>
        public SemanticPatternSet PatternSet;

		/// <summary>
		/// 扫描数字序列节点,发现数字加名词构成模式时将转换成数量节点
		/// </summary>
		/// <param name="nodes"></param>
		public void DigitalPatternMapping( SemanticNodeCollection nodes )
		{
			int i,j,k;
			// The loop stops one node short of the end because a match needs at least one node
			// after position i.
			for( i = 0; i < nodes.Count-1; i++ )
			{
				SemanticNode onode = nodes[i];
				RolePatterns rolepats = null;
				// A value starting with '[' is looked up whole as a concept name. Otherwise the
				// suffixes of the text are tried from length 1 upward, and the shortest suffix
				// that has patterns wins. For "AB", "B" is tried before "AB".
				if( onode.Conception.Value[0] == '[' )
				{
					rolepats = this.PatternSet.GetRolePatterns( nodes[i].Conception.Value ) ; //通过概念匹配语义模式	
				}
				else
				{
					for( j = 1; j <= onode.Conception.Value.Length; j++ ) //用文本匹配语义模式
					{ //遍历所有子文本
						string str = onode.Conception.Value.Substring( onode.Conception.Value.Length - j, j );

						rolepats = this.PatternSet.GetRolePatterns( str );
						if( rolepats != null ) //对所有子文本进行模式匹配
						{ 
							break;
						}
					}
				}

				if( rolepats == null ) 
				{
					continue;
				}
				SemanticPattern spat = null;
				{
					ArrayList pats = new ArrayList();

					// The candidates are the patterns in which the start node fills role 0. They
					// are copied so that pruning them leaves the pattern set untouched.
					System.Collections.Generic.List<Telvenex.Mind.SemanticPattern> p = rolepats.GetRoleInPatterns( 0 );
					for( int v = 0; v < p.Count; v++ )
						pats.Add( p[v] );
					for( j = i+1; j < nodes.Count; j++ )
					{
						// rpos is the role index that node j must fill in each candidate.
						// Candidates are walked backwards so that Remove does not skip one.
						int rpos = j-i; //匹配的节点相对位置
						for( k = pats.Count-1; k >= 0; k-- )
						{
							SemanticPattern pat = (SemanticPattern)pats[k];

							string str = pat.Roles[rpos].Conception;
							// A bracketed role must equal the node's concept exactly. When that
							// role is the last one, the pattern is complete.
							if( str[0] == '[' )
							{
								if( nodes[j].Conception.Value != str ) //各个概念都必须相等
								{ 
									pats.Remove( pat ); //模式不符合
								}							
								else
								{
									if( rpos == pat.Roles.Length - 1 ) //当所有角色都匹配时
									{
										// Two patterns of the same role count completing at the
										// same start throw. A longer pattern completing at a later
										// j replaces spat.
										if( spat != null && spat.Roles.Length == pat.Roles.Length ) //如果已有一个同样长度的模式则报错
										{
											throw new Exception( "Unexpected!同样数量角色模式多于一个!" + spat.ToString() + "|" + pat.ToString() );
										}
										spat = pat;
										pats.Remove( pat ); //去除其余同样长度的模式
									}
								}
							}
							else
							{
								// A literal last role only needs to be a prefix of the node's
								// text. A literal role anywhere else must equal the node's text
								// exactly.
								if( rpos == pat.Roles.Length - 1 ) //模式的最后一个角色可能是叶子概念
								{ //如果当前匹配的节点为采纳其文本的入模式节点
									if( nodes[j].Value.Length >= str.Length && nodes[j].Value.Substring( 0, str.Length ) == str )
									{ 
										if( spat != null && spat.Roles.Length == pat.Roles.Length )
										{
											throw new Exception( "Unexpected!同样数量角色模式多于一个!" + spat.ToString() + "|" + pat.ToString() );
										}
										spat = pat;
										pats.Remove( pat );
									}
									else
									{ //当文本不符时删除模式
										if( nodes[j].Value != str )
											pats.Remove( pat );
									}
								}
								else
								{ //不是模式的最后一个角色则比较其他叶子概念必须不惟一地等于节点值
									if( str != nodes[j].Value )
										pats.Remove( pat );
								}
							}
						}
						if( pats.Count == 0 )
						{
							break;
						}
					}
					if( spat != null )
					{
						SemanticNode newnode = new SemanticNode();
						int k1;
						for( k1 = i; k1 < i + spat.Roles.Length; k1++ )
						{
							SemanticConnection newconn = new SemanticConnection();
							newconn.Parent = newnode;
							// At the first or last position, a literal role gets a fresh child
							// node that holds just the role text, not the original node. The new
							// node's Value therefore takes the role text there.
							if( (k1 == i || k1 == i + spat.Roles.Length - 1) && spat.Roles[k1-i].Conception[0] != '[' )
							{
								newconn.Child = new SemanticNode();
								newconn.Child.Value = spat.Roles[k1-i].Conception;
							}
							else
							{
								newconn.Child = nodes[k1];
							}
							newnode.Value += newconn.Child.Value;
							newnode.Children.Add( newconn );
						}
						newnode.Conception = new Conception( spat.Conception );
						Combinator.CalculateConceptionHash( newnode.Conception );
						// k is where the new node is inserted. Removal runs backwards so that the
						// indexes of nodes not yet visited stay valid.
						k = i;
						for( k1 = i + spat.Roles.Length-1; k1 >= i; k1-- )
						{
							int roleidx = k1-i;

							string rolestr = spat.Roles[k1-i].Conception;
							// A first or last node that is longer than its literal role is trimmed
							// and kept, not removed. For example, head text "AB" with role "B"
							// becomes "A" and the new node goes to i+1. Tail text "BC" with role
							// "B" becomes "C".
							if( (roleidx == 0 || roleidx == spat.Roles.Length-1) && //处理模式首尾叶子概念节点
								(rolestr[0] != '[' && nodes[k1].Value.Length > rolestr.Length) )
							{ //如果首尾概念的文本跟得上模式头尾则将其头尾在原概念层的节点改变
								if( roleidx == 0 )
								{ //如果是模式首位则改变原概念层节点文本并将新替代节点插入节点列表
									nodes[k1].Value = nodes[k1].Value.Substring( 0, nodes[k1].Value.Length - rolestr.Length );
									k = i+1;
								}
								if( roleidx == spat.Roles.Length-1 )
									nodes[k1].Value = nodes[k1].Value.Substring( rolestr.Length, nodes[k1].Value.Length - rolestr.Length );
								nodes[k1].Conception.Value = nodes[k1].Value;
							}
							else
							{ //如果角色不是首尾则去除原概念层产生新模式概念的构成节点
								nodes.RemoveAt( k1 );
							}
						}
						nodes.InsertAt( k, newnode );
					}
				}
			}
		}

		/// <summary>
		/// 判断一个语义节点的内容是否是文本
		/// </summary>
		/// <param name="node">用于判断是否含有文本的语义节点</param>
		/// <returns></returns>
		public static bool NodeIsText( SemanticNode node )
		{
			// Only the first character of the concept value is classified.
			return Utility.GetCharType(node.Conception.Value[0]) == SliceType.VALUE;
		}

		/// <summary>
		/// 中文数字检测
		/// </summary>
		/// <param name="nodes"></param>
		public void FireNoneCombinedChineseDigit( SemanticNodeCollection nodes )
		{
			for( int i = 0; i < nodes.Count; i++ )
			{
				// A single-character Chinese digit with no children is merged into the next node,
				// prepended, when that node is text. Otherwise it is appended to the previous node
				// when that node's value starts with a VALUE character. If neither applies it
				// stays. Only Value changes on the node that absorbs it.
				if( nodes[i].Value.Length == 1 && nodes[i].Conception.Value == "[中文数字]" && nodes[i].Children.Count == 0 )
				{
					if( i < nodes.Count-1 && NodeIsText( nodes[i+1] ) )
					{
						nodes[i+1].Value = nodes[i].Value + nodes[i+1].Value;
						nodes.RemoveAt( i );
					}
					else if( i > 0 && Utility.GetCharType( nodes[i-1].Value[0] ) == SliceType.VALUE )
					{
						nodes[i-1].Value = nodes[i-1].Value + nodes[i].Value;
						nodes.RemoveAt( i );
					}
				}
			}
		}

		/// <summary>
		/// 扫描文本,如果发现其前一个节点是数字则将其组合成数量
		/// </summary>
		/// <param name="nodes"></param>
		/// 事实上,文本中的量词是通过这里Mapping进图的,词典中只是给出了量词集合
		public void QuantityMapping( SemanticNodeCollection nodes )
		{
			int i = 0;
			while( i < nodes.Count-1 )
			{
				// Only a digit node followed by a text node is considered, so the loop never reads
				// past the end.
				if( nodes[i].Conception.Value == "[数字]" ||
					nodes[i].Conception.Value == "[中文数字]" )
				{
					if( NodeIsText( nodes[i+1] ) )
					{
						//数量的单位直接从输入句子中得到
						Word[] words = ((Telvenex.Mind.Dictionary.IDictSeg)KnowledgeBase.Reference.Dictionary).MatchWords( nodes[i+1].Value, "q" );
						if( words.Length > 0 )
						{
							//製取最大匹配的量词
							Word maxw = words[0];
							// The longest matched word is kept, and among words of equal length
							// the earliest wins.
							int k = 1;
							while( k < words.Length )
							{
								if( words[k].Text.Length > maxw.Text.Length )
									maxw = words[k];
								k++;
							}
							//合并为数量概念
							SemanticNode newnode = new SemanticNode();
							newnode.Value = nodes[i].Value + maxw.Text;
							newnode.Conception = new Conception( maxw.Text );
							newnode.Conception.Parent = new Conception( "[数量]" );
							// The new quantity node links to the original digit node and to a
							// fresh node holding the measure word, both with back-links through
							// Parents.
							SemanticConnection conn = new SemanticConnection();
							conn.Child = nodes[i];
							conn.Parent = newnode;
							newnode.Children.Add( conn );
							nodes[i].Parents.Add( conn );
							SemanticNode childnode = new SemanticNode();
							childnode.Value = maxw.Text;
							childnode.Conception = new Conception( childnode.Value );
							childnode.Conception.Parent = new Conception( "q" );
							SemanticConnection conn2 = new SemanticConnection();
							conn2.Child = childnode;
							conn2.Parent = newnode;
							newnode.Children.Add( conn2 );
							childnode.Parents.Add( conn2 );
							// The digit node's slot is taken by the quantity node. The digit node
							// survives only as its child.
							nodes.RemoveAt( i );

							nodes.InsertAt( i, newnode );

							// The measure word is cut from the front of the text node. If text
							// "XY" has word "X", the node becomes "Y" and the extra i++ steps past
							// it. If nothing remains, the text node is removed.
							if( nodes[i+1].Value.Length == maxw.Text.Length )
								nodes.RemoveAt( i+1 );
							else
							{
								nodes[i+1].Value = nodes[i+1].Value.Substring( maxw.Text.Length, nodes[i+1].Value.Length - maxw.Text.Length );
								nodes[i+1].Conception.Value = nodes[i+1].Value;
								i++; //调过刚刚添加的节点
							}
						}
					}
				}
				i++;
			}
		}

		/// <summary>
		/// 根据模式将知识图的Node合成Concept
		/// </summary>
		/// <param name="nodes"></param>
		public void PatternMapping( SemanticNodeCollection nodes )
		{
			int i, j, k;
			for( i = 0; i < nodes.Count; i++ )
			{	
				// Patterns are looked up by the exact concept string, with no suffix matching as
				// in DigitalPatternMapping.
				RolePatterns rolepats = this.PatternSet.GetRolePatterns( nodes[i].Conception.Value ) ; //Conception字串匹配图谱
				if( rolepats == null ) 
				{
					continue;
				}

				SemanticPattern spat = null;
				{
					System.Collections.Generic.List<Telvenex.Mind.SemanticPattern> p2 = rolepats.GetRoleInPatterns( 0 );
					System.Collections.Generic.List<Telvenex.Mind.SemanticPattern> pats = new System.Collections.Generic.List<Telvenex.Mind.SemanticPattern>();
					for( int v = 0; v < p2.Count; v++ )
						pats.Add( p2[v] );
					//对图谱进行遍历,匹配各个概念,注意越界
					for( j = i+1; j < nodes.Count; j++ )
					{
						// Matching stops at the first following node whose concept has no patterns
						// at all.
						Telvenex.Mind.Pattern.RolePatterns patterms2 = PatternSet.GetRolePatterns( nodes[j].Conception.Value );
						if( patterms2 == null )
						{
							break;
						}
						System.Collections.Generic.List<Telvenex.Mind.SemanticPattern> subpats2 = patterms2.GetRoleInPatterns( j-i );
						//用后向找到的概念寻找和之前发现的模式匹配符的模式
						for( k = pats.Count-1; k >= 0; k-- )
						{
							SemanticPattern pat = (SemanticPattern)pats[k];
							int m = 0;
							for( ; m < subpats2.Count; m++ )
							{
								if( pat.PatternId == subpats2[m].PatternId )
								{
									break;
								}
							}
							// A candidate survives only if its PatternId is among the patterns
							// that use this node's concept at role j-i.
							if( m == subpats2.Count )
								pats.Remove( pat );
							else
							{
								// When j-i+1 equals the role count, the pattern is complete. With
								// patterns [X,Y] and [X,Y,Z] over nodes X Y Z, the first completes
								// at j=i+1, and the second replaces it at j=i+2 because 2 < 3.
								if( j-i+1 == ((SemanticPattern)pats[k]).Roles.Length ) //用位置判断模式构成
								{ //概念序列长度符合模式长度
									if( spat != null && spat.Roles.Length >= pat.Roles.Length )
									{
										throw new Exception( "Unexpected!同样数量角色模式多于一个!" + spat.ToString() + "|" + pat.ToString() );
									}
									spat = pat;
									pats.Remove( pat ); //清除发现的相同长度模式中不相同而在位置较前的模式
								}
							}
							if( pats.Count == 0 )
							{
								break;
							}
						}
						if( pats.Count == 0 )
						{
							break;
						}
					}
					//如果存在符合的模式则生成相应节点,否则进行下次迭代
					if( spat != null )
					{
						SemanticNode newnode = new SemanticNode();
						// The new node's children are the original matched nodes, and its Value is
						// their concatenated text.
						for( j = i; j < i + spat.Roles.Length; j++ )
						{
							SemanticConnection newconn = new SemanticConnection();
							newconn.Child = nodes[j];
							newconn.Parent = newnode;
							newnode.Value += newconn.Child.Value;
							newnode.Children.Add( newconn );
						}
						newnode.Conception = new Conception( spat.Conception );
						//移除构成模式的节点
						j = i + spat.Roles.Length-1;
						// Removing from the highest index down keeps the lower indexes valid until
						// the new node is inserted at i.
						for( ; j >= i; j-- )
						{
							nodes.RemoveAt( j );
						}
						nodes.InsertAt( i, newnode );
					}
				}
			}
		}
	}
}
