/*
 * Builds a chart over a TELRARATree pyramid whose position [r, c] holds semantic nodes spanning
 * tokens r through c. Each position starts partial pattern matches, which are ChartNode chains
 * walking the pattern tree, and these are extended into adjacent spans that begin at the next
 * column. When a chain reaches a pattern, a new semantic node is made for the combined span,
 * ranked and checked against rivals, and is then joined to partial matches ending just before it.
 * SemanticNodeNumber is shared across all of this and caps growth through ExplosionException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using KnowledgeBase;
using Telvenex.Mind;
using Telvenex.Mind.Pattern;
using Pyramid;
using Pyramid.Learn;
using Pyramid.Semantic;
using Semantics.Base;
using SemanticNode = Telvenex.Mind.SemanticNode;
using SemanticNodeCollection = Telvenex.Mind.SemanticNodeCollection;
using Context = Semantics.Context;

namespace Pyramid.TELRARA
{
	/// <summary>
	/// 图表生成算法：供HCCCProcessor对象使用
	/// </summary>
	internal class Charter : SemanticWSD
	{
		/// <summary>
		/// Chooses the possibility formula in MakeSemanticNode, and when set to PCSGMinus it
		/// enables the PK pass on each new node.
		/// </summary>
		public EnumGrammarType GrammarType;
		
		/// <summary>
		/// PK compares a new node's Value length with this tree's Text length to decide whether the
		/// node covers the whole sentence.
		/// </summary>
		public TELRARATree ParseTree;

		/// <summary>
		/// Optional; when it is null, new nodes are not calibrated. Chart(TELRARATree) does not
		/// clear it, so a caliberator passed to an earlier call stays in use.
		/// </summary>
		protected Pyramid.Learn.Caliberator Caliberator;
		
		/// <summary>
		/// 创建图表生成器对象，指定：图表生成中使用的知识和模式
		/// </summary>
		public Charter(KnowledgeSet knowledgeset, SemanticPatternSet patternset, EnumGrammarType grammartype) : base(knowledgeset)
		{
			// A null pattern set falls back to the one owned by the knowledge set.
			if (patternset == null)
				this.PatternSet = this.KnowledgeSet.PatternSet;
			else
				this.PatternSet = patternset;
			GrammarType = grammartype;

			// Caps how many semantic nodes one chart may create before MakeSemanticNode throws
			// ExplosionException; a value of -1 disables the cap.
			PKer.MaxSemanticNodeNumber = 2000;
		}

		/// <summary>
		/// 生成语义图节点图表
		/// </summary>
		/// <param name="caliberator"></param>
		/// <param name="hccctree"></param>
		public void Chart(Caliberator caliberator, TELRARATree hccctree)
		{
			Caliberator = caliberator;
			this.Chart(hccctree);
		}

		/// <summary>
		/// 生成语义图节点图表
		/// </summary>
		/// <param name="hccctree"></param>
		public void Chart(TELRARATree hccctree)
		{
			// Reset for each tree so that the explosion cap and the SN ids given to new nodes
			// count from this chart only.
			SemanticNodeNumber = 0;

			// The outer index i is the end column of the starting span; spans ending at the last
			// column are skipped because no span can follow them.
			for (int i = 0; i <  hccctree.Dimension - 1; ++i)
			{
				// Start rows run from i down to 0, so for each end column the shortest span is
				// charted first; for example, i = 2 visits [2,2], then [1,2], then [0,2].
				for (int j = i; j >= 0; --j)
				{
					SemanticPosition pos = hccctree[j, i];
					this.Chart(hccctree, pos);
				}	
			}
		}

		//生成一个起始节点(位置pos)的图表，实质上就是生成图表的一个分支
		private void Chart(TELRARATree hccctree,SemanticPosition startpos)
		{
			//针对该起始节点，搜索其每个对应惯例节点在语用知识库中匹配的模式节点，作为一个分支的起点
			List<ChartNode> parentchartnodes = SearchPatternOfFirstNode(startpos);
			if(parentchartnodes.Count == 0)
				//若没有，说明该起始节点不能作为一个图表分支；否则，看其是否构成语用模式，若是则派生语义图节点
				return;

			//：针对每个新位置，为前面每个局部匹配分支派生连续出现的节点，直至出现直接语用节点，或执行终止
			int col4row = startpos.Column + 1;
			// Both indices are Column + 1 because successor spans start one past this span's end,
			// and the loop varies their end column; for example, startpos [1,2] in a 5-token tree
			// is followed by [3,3] and [3,4].
			int row4col = startpos.Column + 1;

			for(int i = row4col ; i < hccctree.Dimension  ; ++i)
			{
				SemanticPosition nextPos = hccctree[col4row, i];
				this.ChartNextPosition(parentchartnodes, nextPos);
			}

			//将最新分支挂到该节点之下
			startpos.ChartNodes.AddRange(parentchartnodes);
		}

		//第2步：在语用知识库中针对起始节点搜索所有匹配的模式
		private List<ChartNode> SearchPatternOfFirstNode(SemanticPosition startpos)
		{
			List<ChartNode> newChartNodes = new List<ChartNode>();
			// One root chart node is made for each valid semantic node and each conception in its
			// hierarchy, so one node can start several pattern branches.
			foreach(SemanticNode semanticNode in startpos.SemanticNodes)
			{
				//对于每个语义节点，将其对应的每个惯例转换为图表节点
				if(!this.IsValidSemanticNode(semanticNode))
					continue;
				// A valid node without a ConceptionHierarchy aborts the whole charting run.
				if(semanticNode.ConceptionHierarchy == null)
					throw new Exception("Unexpected! SemanticNode '" + semanticNode + "' at SemanticPosition '" + startpos + "' has no ConceptionHierarchy!");
				foreach(Node node in semanticNode.ConceptionHierarchy.Values)
				{
					//对于每个惯例，在语用知识库中搜索能从该节点开始的所有模式
					try
					{
						// A conception that starts no pattern makes this lookup throw
						// KeyNotFoundException, which the catch below swallows, so that conception
						// is simply skipped.
						PatternTreeNode patternNode = this.PatternSet.PatternTree[node.Id];
						// A null parent marks the root of a branch; MakeSemanticNode stops its
						// walk there.
						ChartNode newChartNode = new ChartNode(null, patternNode, semanticNode);
						newChartNodes.Add(newChartNode);
					}
					catch(KeyNotFoundException)
					{
						//已经从搜索关键值中删除惯例，是正常现象
					}
				}
			}
			return newChartNodes;
		}

		//第3步：派生后续节点
		private void ChartNextPosition(List<ChartNode> parentchartnodes, SemanticPosition currentPos)
		{
			//1) 派生当前位置上所有语义图节点，作为本轮图表节点。若无，终止
			List<ChartNode> newchartnodes = new List<ChartNode>();
			// Each valid node here is tried as the next element of every partial match in
			// parentchartnodes.
			foreach(SemanticNode semanticNode in currentPos.SemanticNodes)
			{
				if(!this.IsValidSemanticNode(semanticNode))
					continue;
				List<ChartNode> newnodes=Chart(currentPos, parentchartnodes, semanticNode);
				newchartnodes.AddRange(newnodes);
			}
			// Results are also stored on the position so that ChartPreviousPosition can later
			// extend them with nodes derived afterwards.
			currentPos.ChartNodes.AddRange(newchartnodes);

			// The test covers everything stored at this position, not just this round's nodes, so
			// recursion still runs when earlier rounds left chart nodes here. If newchartnodes is
			// empty, the recursive calls find no parents and add nothing.
			if(currentPos.ChartNodes.Count == 0)
				return;

			//2) 递归派生垂直位置语义图节点
			int col4row = currentPos.Column + 1;
			// This follows the same adjacency rule as the start branch: continue into every span
			// that starts at Column + 1.
			int row4col = currentPos.Column + 1;
			for(int i = row4col ; i < currentPos.Pyramid.Dimension  ; ++i)
			{
				SemanticPosition nextPos = currentPos.Pyramid[col4row, i];
				this.ChartNextPosition(newchartnodes, nextPos);
			}
		}

		private List<ChartNode> Chart(SemanticPosition pos, List<ChartNode> parentchartnodes, SemanticNode semanticnode)
		{
			List<ChartNode> newChartNodes = new List<ChartNode>();
			//2) 派生和VA其它对应惯例匹配的语义图节点
			foreach(DictionaryEntry entry in semanticnode.ConceptionHierarchy)
			{
				try
				{
					Node node = (Node)entry.Value;
					//对于每个惯例node

					//a) 挑选父链图上匹配的语义节点，和当前节点的VA惯例一起参与派生
					//匹配节点在语用知识库中的父节点
					for(int i = 0 ; i < parentchartnodes.Count ; ++i)
					{
						//对于上一轮每个图表节点

						//匹配图表节点代表的语义图节点必须有效
						ChartNode parentnode = parentchartnodes[i] as ChartNode;
						// Parents whose semantic node has been invalidated are not extended.
						if(!this.IsValidSemanticNode(parentnode.SemanticNode))
							continue;

						//在语用知识库中找出当前节点对应的惯例作为图表节点
						PatternTreeNode patternnode = null;
						// The pattern tree is walked one conception at a time; a child keyed by
						// this conception's Id means the match can continue.
						if(parentnode.PatternNode.Children.ContainsKey(node.Id))
							patternnode = (PatternTreeNode)(parentnode.PatternNode.Children[node.Id]);
						else//指定惯例不能作为后续节点模式
							continue;
						ChartNode newChartNode = new ChartNode(parentnode, patternnode, semanticnode);
						newChartNodes.Add(newChartNode);

						//有模式匹配，生成语义图节点
						if(patternnode.Pattern != null || patternnode.AmbiguousPatterns.Count > 0)
						{
							this.MakeSemanticNode(newChartNode);
						}
					}
				}
				catch(Exception e)
				{
					
					throw e;
				}
			}

			//3) 返回最新派生的图表节点
			return newChartNodes;
		}

		private void MakeSemanticNode(ChartNode chartnode)
		{
			// Once more nodes than the cap have been made in this chart, the whole run aborts.
			if (( PKer.MaxSemanticNodeNumber != -1 )&&( SemanticNodeNumber > PKer.MaxSemanticNodeNumber ))
				throw new ExplosionException ( "Exploded!" );

			SemanticNodeCollection childsemanticnodes = new SemanticNodeCollection();
			List<Conception> childconceptions = new List<Conception>();
			// Walks from the last matched chart node up to the root, inserting at index 0 so that
			// children and conceptions end up in text order. If any node on the chain is no longer
			// valid, nothing is made.
			ChartNode tempnode = chartnode;
			while ( true )
			{
				if(!this.IsValidSemanticNode(tempnode.SemanticNode))
					return;
				childsemanticnodes.InsertAt( 0, tempnode.SemanticNode );
				childconceptions.Insert( 0, tempnode.SemanticNode.Conception );
				if ( tempnode.Parent == null ) break;
				tempnode = tempnode.Parent;
			} // while

			List<SemanticPattern> patterns = null;
			// Without an exact pattern the ambiguous list is used, so each candidate pattern may
			// yield its own node.
			if ( chartnode.PatternNode.Pattern == null )
			{
				patterns = chartnode.PatternNode.AmbiguousPatterns;
			}
			else
			{
				patterns = new List<SemanticPattern>();
				patterns.Add(chartnode.PatternNode.Pattern);
			}

			//获得新语义节点的位置
			int row = childsemanticnodes[0].Position.Row;
			int col = chartnode.SemanticNode.Position.Column;
			SemanticPosition position = chartnode.SemanticNode.Position.Pyramid[row, col];

			for (int i = 0; i < patterns.Count; ++i)
			{
				if(!patterns[i].IsValid)
					continue;
				//如果有多个匹配模式，逐一生成

				//利用模式匹配检查当前图表规则步骤
				if(this.IsPatternMeetSemanticNodes(patterns[i], childsemanticnodes) == false)
					continue;

				//生成新语义图节点
				SemanticNode newnode = this.MakeSemanticNode(patterns[i], position, childsemanticnodes, childconceptions);


				// Null means the PCFG branch pruned this candidate as too unlikely.
				if (newnode == null) continue;
		
				//把新生的节点插入同一位置的语义节点集合中
				int j = 0;
				// The loop below does two jobs. First, nodes with the same conception are compared
				// by Possibility: the lower one is passed first to DefeatNode, and equal ones are
				// left alone. Second, insertAt records the first node that is less likely than the
				// new one, which keeps the list in descending Possibility. For example, [0.9, 0.5]
				// with a new 0.7 inserts at index 1; with no lower node, j ends at Count and the
				// node is appended.
				int insertAt = -1;
				for (; j < position.SemanticNodes.Count; j++)
				{
					SemanticNode node = position.SemanticNodes[j];
					// Once the new node is defeated, no further same-conception comparisons are
					// made for it.
					if (newnode.DefeatedBy == null && node.Conception.Value == newnode.Conception.Value)
					{
						if ( node.Possibility > newnode.Possibility )
							DefeatNode(newnode, node, SemanticNode.DefeatedReasonType.WeekerConception); //WeekerConception
						else
							if ( node.Possibility < newnode.Possibility )
								DefeatNode(node, newnode, SemanticNode.DefeatedReasonType.WeekerConception); //WeekerConception
					}

					if (insertAt == -1 && node.Possibility < newnode.Possibility) 
					{
						insertAt = j;
					} // if (node.Possibility < newnode.Possibility) 
				} // for (; j < position.SemanticNodes.Count; j++)
				if (insertAt != -1)
					j = insertAt;

				position.SemanticNodes.InsertAt(j, newnode);
				// ChartPreviousPosition reads this Position to find the column just before the
				// node.
				newnode.Position = position;

				//统计节点数
				this.SemanticNodeNumber++;

				//新节点ID
				newnode.SN = SemanticNodeNumber;
			
				//父节点PK
				this.PKHierarchy( newnode, position);

				//歧义解决
				if(!this.IsValidSemanticNode(newnode))
					continue;
				// Calibration and the PCSGMinus PK run after the hierarchy check. A node is joined
				// to earlier partial matches only if it is still valid after all of them.
				if(this.Caliberator != null)
					Caliberator.Caliberate(newnode);
				//PK
				if (GrammarType == EnumGrammarType.PCSGMinus )
					this.PK(newnode);

				//如果旧节点没有被PK掉
				if(this.IsValidSemanticNode(newnode))
				{
					//如果都PK了我在下面一个位置查找连线
					this.ChartPreviousPosition(newnode);
				}
			}	// for (int i = 0; i < patterns.Count; ++i)
		}

		protected bool IsPatternMeetSemanticNodes(SemanticPattern pattern, SemanticNodeCollection semanticnodes)
		{
			// Only patterns whose conception starts with "PP" are checked; any other pattern, or
			// one shorter than two characters, accepts any children.
			if(pattern.Conception.Length < 2) 
				return true;
			if(pattern.Conception.Substring(0,2) != "PP")
				return true;
			for (int i = 0; i < semanticnodes.Count; i++)
			{
				if(semanticnodes[i].Conception.Value.Length < 2)
					continue;
				// A child conception of the form "p@ID/INDEX" may appear only as child INDEX of
				// pattern ID; for example, "p@12/1" passes only when PatternId is 12 and the node
				// is the second child. A non-numeric part makes Convert.ToInt32 throw.
				if(semanticnodes[i].Conception.Value.Substring(0,2) == "p@")
				{
					//需要匹配
					string standard = semanticnodes[i].Conception.Value.Substring(2);
					char[] splitchar = new char[]{'/'};
					string[] values = standard.Split(splitchar);
					if((Convert.ToInt32(values[0])!=pattern.PatternId)||(Convert.ToInt32(values[1])!=i))
						return false;
				}
			}
			return true;
		}

		protected void PKHierarchy(SemanticNode newnode, SemanticPosition position)
		{
			SemanticNodeCollection rivals = position.SemanticNodes;
			foreach(SemanticNode rivalnode in rivals)
			{
				// Rivals are the other valid nodes at the same position with the same number of
				// children.
				if (rivalnode == newnode || !rivalnode.IsValidNode()
					|| rivalnode.Children.Count != newnode.Children.Count)
					continue;

				// Finds the first index where both nodes hold the same child object; if none is
				// shared (i reaches Count), the pair is not compared.
				int i = 0;
				for (; i < rivalnode.Children.Count; i++)
				{
					if (rivalnode.Children[i].Child == newnode.Children[i].Child)
						break;
				}
				if (i == rivalnode.Children.Count)
				{
					continue;
				}
				// The pattern set decides which pattern wins, and the loser is passed first to
				// DefeatNode. A lost new node ends the scan, while a win keeps checking further
				// rivals; any other result leaves both nodes alone.
				switch (this.PatternSet.PKHierarchy( newnode.Pattern, rivalnode.Pattern))
				{
					case SemanticPattern.PKResult.Me: // ME
						this.DefeatNode(rivalnode, newnode, SemanticNode.DefeatedReasonType.Hierarchy); // ME
						break;
					case SemanticPattern.PKResult.Rival: // RIVAL
						this.DefeatNode(newnode, rivalnode, SemanticNode.DefeatedReasonType.Hierarchy); // RIVAL
						return;
				}
			}
		}
		protected void PK(SemanticNode newnode)
		{
			SemanticConnection semanticConnection ;
			//新加入的语义节点要和语言描述PK
			if (newnode.Value.Length == ParseTree.Text.Length)
			{
				// For a node spanning the whole sentence, WSD is run on a connection holding only
				// the node as Child; a false result skips the rest of PK.
				semanticConnection = new SemanticConnection();
				semanticConnection.Child = newnode;
				if (this.WSD(semanticConnection) == false)
					return;
			}
			// Each child connection is disambiguated when it is not the pattern's core role
			// (CoreRole -1 means none). The new node is then compared with every other valid
			// parent that shares that child.
			foreach (SemanticConnection con in newnode.Children)
			{
				//消歧考虑
				if (newnode.Pattern.CoreRole != -1 && con.Role != newnode.Pattern.CoreRole)
				{
					if (WSD(con) == false) return;
				}
				//在PK之前，同胞节点中语义关系性质相同的节点PK掉
				SemanticNode child = con.Child;

				foreach (SemanticConnection rival in child.Parents)
				{
					//这个孩子节点有一个双亲用于比较
					if (rival.Parent == newnode)
						continue;
					if (!this.IsValidSemanticNode(rival.Parent))
						continue;
					// The loser of the role contest is passed first to DefeatNode; if the new node
					// loses, PK stops.
					switch ( PKSemanticConnection(con, rival))
					{
						case SemanticPattern.PKResult.Me: // ME
							DefeatNode(rival.Parent, newnode, SemanticNode.DefeatedReasonType.SemanticRole); // ME
							break;
						case SemanticPattern.PKResult.Rival: // RIVAL
							DefeatNode(newnode, rival.Parent, SemanticNode.DefeatedReasonType.SemanticRole); // RIVAL
							return;
					}
				}
			}
		} // PK

		private SemanticPattern.PKResult PK(SemanticNode me, SemanticNode rival)
		{
			if ( me.Star.AccumulatedScore > rival.Star.AccumulatedScore)
			{
				return SemanticPattern.PKResult.Me;
			}
			else if ( me.Star.AccumulatedScore < rival.Star.AccumulatedScore)
			{
				return SemanticPattern.PKResult.Rival;
			}
			return SemanticPattern.PKResult.Nobody;
		}

		private SemanticPattern.PKResult PK_NodeList(NodeList me, NodeList rival)
		{
			return SemanticPattern.PKResult.Nobody;
		}

		private SemanticPattern.PKResult PKSemanticConnection(SemanticConnection con, SemanticConnection competent)
		{
			// Equal roles never decide a winner. Otherwise, a restraining edge leaving this role
			// toward the competitor's role makes this connection win, and an entering one makes it
			// lose. The outgoing edge is checked first, so it prevails if both exist.
			if (con.SemanticRole == competent.SemanticRole) return SemanticPattern.PKResult.Nobody;
			Edge semantickowledge = con.SemanticRole.GetEdge(Context.SpecialNodes.RelationNodeRestrain, Edge.EdgeDirection.Out, competent.SemanticRole);
			if (semantickowledge != null)
				return SemanticPattern.PKResult.Me;
			else
			{
				Edge semanticKnowledge_Reverse = con.SemanticRole.GetEdge(Context.SpecialNodes.RelationNodeRestrain, Edge.EdgeDirection.In, competent.SemanticRole);
				if (semanticKnowledge_Reverse != null)
					return SemanticPattern.PKResult.Rival;
				else
					return SemanticPattern.PKResult.Nobody;
			}
		}

		private SemanticNode MakeSemanticNode(SemanticPattern pattern, 
			SemanticPosition position, 
			SemanticNodeCollection semanticnodes, 
			List<Conception> conceptions)
		{
			// Grammar types other than the listed ones keep just the pattern's own possibility.
			double possible = pattern.Possibility;
			switch (GrammarType)
			{
				case EnumGrammarType.PCFG:
				{
					possible = pattern.Possibility;
					// A zero pattern possibility stays zero with no pruning. Otherwise, the
					// children's possibilities are added, and the candidate is dropped when it
					// falls below 1% of the position's first node, which MakeSemanticNode's
					// ordering keeps as the highest. For example, 0.4 against 50 gives 0.008 and
					// returns null.
					if(possible != 0)
					{
						for (int i = 0; i < semanticnodes.Count; i++)
						{
							possible += semanticnodes[i].Possibility;
						}
						if (position.SemanticNodes.Count > 0 && possible /position.SemanticNodes[0].Possibility < 0.01) 
							return null;
					}
					break;
				}
				case EnumGrammarType.PCSG:
				case EnumGrammarType.PCSGPlus:
				case EnumGrammarType.PCSGMinus:
				{
					for (int i = 0; i < semanticnodes.Count; i++)
					{
						possible += semanticnodes[i].Possibility;
						if (semanticnodes[i].Pattern == null ) continue;
						// A collocation for this pattern, the child's pattern and the child's
						// index swaps the child pattern's possibility for the collocation's. For
						// example, pattern 1.0 with children 2.0 and 3.0, where child 1 has
						// pattern 0.5 and collocation 0.8, gives 1 + 2 + 3 + 0.3 = 6.3.
						PatternCollocation pc = this.PatternSet.CollocationSet.GetPatternCollocation(pattern.PatternId, semanticnodes[i].Pattern.PatternId , i);
						if ( pc != null)
						{
							possible += pc.Possibility - semanticnodes[i].Pattern.Possibility;
						}
					}
					break;
				}	
			}
			// The node is built first, and its Possibility is then overwritten with the value
			// computed here.
			SemanticNode newnode = new Combinator(KnowledgeSet).MakeSemanticNode(pattern, semanticnodes, conceptions.ToArray());
			newnode.Possibility = possible;

			return newnode;
		}

		private void ChartPreviousPosition(SemanticNode semanticnode)
		{
			//找出语义节点的VA惯例和位置上一行的每个图表节点匹配的惯例，派生新的图表节点。没有则终止
			int row = semanticnode.Position.Row - 1;
			// Partial matches that could take this node next must end at column Row - 1; a node
			// starting at row 0 has none.
			if(row < 0)
				return;

			//: 派生符合语用知识库规则的图表
			foreach(DictionaryEntry entry in semanticnode.ConceptionHierarchy)
			{
				// Each conception of the new node is tried against the partial matches in every
				// span ending at that column, Pyramid[i, row] for i from row down to 0; for
				// example, a node at [3,5] looks at [2,2], [1,2] and [0,2].
				Node node = (Node)entry.Value;
				//每个节点ConceptionHierarchy包含双亲惯例层次关系表和衍生惯例层次关系表值为双亲概念值的节点和衍生概念值的节点

				for(int i = row ; i >= 0 ; --i)
				{
					//搜索上一行已有的每个图表节点
					SemanticPosition parentPosition = semanticnode.Position.Pyramid[i,row];
					List<ChartNode> newChartNodes = new List<ChartNode>();
					for(int k = 0 ; k < parentPosition.ChartNodes.Count ; ++k)
					{
						//对于每个图表节点
						ChartNode inode = parentPosition.ChartNodes[k];

						//搜索该图表节点的VA惯例节点在后续图表节点语用知识库中匹配的模式节点
						//确信新图表节点代表的语义图节点有效
						ChartNode parentnode = inode;
						// An invalidated node anywhere on the chain excludes the whole partial
						// match.
						bool semanticnodevalid = true;
						while(parentnode != null)
						{
							if(!this.IsValidSemanticNode(parentnode.SemanticNode))
							{
								semanticnodevalid = false;
								break;
							}
							parentnode = parentnode.Parent;
						}
						if(!semanticnodevalid)
							continue;

						PatternTreeNode patternnode = null;
						if(inode.PatternNode.Children.ContainsKey(node.Id))
							patternnode = (PatternTreeNode)inode.PatternNode.Children[node.Id];
						else//指定惯例不能作为后续节点模式
							continue;
						ChartNode newChartNode = new ChartNode(inode, patternnode, semanticnode);
						// The extension is stored on the new node's own position so that later
						// ChartPreviousPosition calls can keep extending it.
						semanticnode.Position.ChartNodes.Add(newChartNode);
						newChartNodes.Add(newChartNode);

						//当语用知识库中存在模式节点与语义图匹配时，推导出语义图节点
						if(patternnode.Pattern != null || patternnode.AmbiguousPatterns.Count > 0)
						{
							// This recursion lets nodes derived during charting take part in
							// matches that began earlier, which may produce further nodes.
							this.MakeSemanticNode(newChartNode);
						}
					}
					//找到匹配模式，生成语义图图表
					if(newChartNodes.Count > 0)
					{
						// New partial matches are extended to the columns after this node, the
						// same way Chart(TELRARATree, SemanticPosition) does.
						int col4row = semanticnode.Position.Column + 1;
						int row4col = semanticnode.Position.Column + 1;
						for(int j = row4col ; j < semanticnode.Position.Pyramid.Dimension  ; ++j)
						{
							SemanticPosition nextPos = semanticnode.Position.Pyramid[col4row, j];
							this.ChartNextPosition(newChartNodes, nextPos);
						}
					}
				}

			}
		}

	}
}
