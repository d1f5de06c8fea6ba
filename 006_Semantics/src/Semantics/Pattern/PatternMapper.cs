/*
 * Rewrites a flat SemanticNodeCollection in place, replacing runs of adjacent nodes that fit a
 * pattern from PatternSet with one combined node whose children stand for the run.
 * DigitalPatternMapping matches a first role by concept suffix and may split a literal unit off
 * the run's first or last node. PatternMapping matches every role through PatternSet's role index.
 * QuantityMapping joins a number to a following measure word found in the dictionary, and
 * FireNoneCombinedChineseDigit folds a lone Chinese-digit node into adjacent text. PatternSet must
 * be set before either pattern method runs.
 */
using System;
using System.Collections;
using Semantics.Base;
using Telvenex.Mind.Pattern;
using Telvenex.Mind.Dictionary;
using Semantics.TELRARA;
using Semantics;

namespace Semantics.Pattern
{
	internal class PatternMapper
	{
		public SemanticPatternSet PatternSet;

		public void DigitalPatternMapping(SemanticNodeCollection nodes)
		{
			// The last node never starts a run, since a pattern needs a node after it; the bound
			// is reread each pass because the collection shrinks when a run is folded.
			for(int i=0;i<nodes.Count -1 ;i++)
			{
				SemanticNode node = nodes[i];
				RolePatterns r = null;

                // Conception.Value must be non-empty, as its first character is read. Plain
                // entities try suffixes from shortest to longest and keep the first that has
                // patterns: for value "abc" the lookups are "c", "bc", "abc".
                if (node.Conception.Value[0] != '[') //普通实体的查询
                {
                    for (int j = 1; j <= node.Conception.Value.Length; j++) //遍历可以与此模式匹配的子概念，次数为：当前实体概念长度
                    {
                        string subConceptionValue = node.Conception.Value.Substring(node.Conception.Value.Length - j, j);

                        RolePatterns result = PatternSet.GetRolePatterns(subConceptionValue);

                        //如果能找到，就停止
                        if (result != null)
                        {
                            r = result;
                            break;
                        }
                    }
                }
                else //第二次开始，概念节点的查询
                {
                    r = PatternSet.GetRolePatterns(nodes[i].Conception.Value);
                }
				if(r == null)
				{
					continue;
				}

				//存放：能够与现有连续的多个实体联合形成完整模式的实体模式
				SemanticPattern sp = null; 

				
				//取得其角色范围内包含此概念的实体模式，并放到备选里
				var j1 = r.GetRoleInPatterns(0);
				// Candidates are the patterns whose role 0 accepts this node; each leaves the list
				// when it fails a later node or completes.
				ArrayList posiblePatterns = new ArrayList();
				for(int j=0;j<j1.Count ;j++)
					posiblePatterns.Add(j1[j]);
				
				
				

                // Walks forward while any candidate survives; e.g. with i = 3, nodes[5] is tested
                // against role 2.
                for (int j = i + 1; j < nodes.Count; j++) //从下一个node开始
                {
                    int ri = j - i;//计算出node[j]应该匹配模式中的第几个概念。

                    //遍历模式备选集合，检测相应的实体是否符合实体模式中相应的概念
                    for (int k = posiblePatterns.Count - 1; k >= 0; k--)
                    {
                        // Candidates are scanned from the end so removing one does not shift those
                        // still to be visited.
                        SemanticPattern p1 = (SemanticPattern)posiblePatterns[k];
                        string cv = p1.Roles[ri].Conception;
                        if (cv[0] == '[') //如果实体模式的此角色是一个概念，要求node[k]的概念应当与之相等。
                        {
                            //如果node[j]的概念与此概念不等，则从备选集合中删除此模式
                            if (nodes[j].Conception.Value != cv)
                            {
                                posiblePatterns.Remove(p1);
                            }
                            else //如果实体模式的此角色是一个概念，要求node[i]的概念应当与之相等。
                            {
                                //如果这是模式的角色列表中的最后一个时，从备选列表中，筛选出最长的匹配模式。
                                if (ri == p1.Roles.Length - 1)
                                {
                                    // sp is overwritten as j grows, so the longest complete
                                    // pattern wins; two patterns completing at the same j with
                                    // equal role counts throw instead of one being picked.
                                    if (sp != null && sp.Roles.Length == p1.Roles.Length) //匹配长度相同的模式必须唯一
                                    {
                                        throw new Exception("Unexpected!同样数量角色模式多于一个!" + sp.ToString() + "|" + p1.ToString());
                                    }
                                    sp = p1;

                                    posiblePatterns.Remove(p1);
                                }
                            }
                        }
                        else//如果模式规定的概念，不是一个概念。
                        {
                            //如果这是模式的角色列表中的最后一个时，从备选列表中，删除概念值不是node概念值开头的的备选模式。
                            if (ri == p1.Roles.Length - 1)
                            {
                                //比较时：第j个node的Value值，必须以具有P的概念值表示的角色开头。
                                if (nodes[j].Value.Length >= cv.Length && nodes[j].Value.Substring(0, cv.Length) == cv)
                                {
                                    if (sp != null && sp.Roles.Length == p1.Roles.Length) //匹配长度相同的模式必须唯一
                                    {
                                        throw new Exception("Unexpected!同样数量角色模式多于一个!" + sp.ToString() + "|" + p1.ToString());
                                    }
                                    sp = p1;

                                    posiblePatterns.Remove(p1);
                                }
                                else
                                {
                                    if (nodes[j].Value != cv)
                                    {
                                        posiblePatterns.Remove(p1);
                                    }
                                }
                            }
                            else//如果模式规定的概念，不是一个概念。
                            {
                                //比较时，node[j].value必须====实体模式中的概念，
                                if (cv != nodes[j].Value)
                                {
                                    posiblePatterns.Remove(p1);
                                }
                            }
                        }
                    }
                    
                    //如果备选集合空了，则结束模式查找
                    if (posiblePatterns.Count == 0)
                    {
						break;
					}
				}



                //最后，对查找到的实体模式进行处理，将涉及到的多个语义节点打包成一个语义节点。
                if (sp != null)
                {
					
					// Children follow pattern order; a literal first or last role adds a fresh
					// node holding only the role's text, so Value is that text plus the matched
					// middle values, not the whole text of the end nodes.
					SemanticNode semanticNode = new SemanticNode();

                    //转换值，同时为实体添加子节点。
                    for (int j = i; j < i + sp.Roles.Length; j++)
                    {
                        SemanticConnection sc = new SemanticConnection();
                        sc.Parent = semanticNode;
                        //首尾角色不是概念时，以模式中的角色值作为子节点。
                        if ((j == i || j == i + sp.Roles.Length - 1) && sp.Roles[j - i].Conception[0] != '[')
                        {
                            sc.Child = new SemanticNode();
                            sc.Child.Value = sp.Roles[j - i].Conception;
                        }
                        else
                        {
                            sc.Child = nodes[j];
                        }

                        semanticNode.Value += sc.Child.Value;

                        semanticNode.Children.Add(sc);
                    }
                    //赋予概念值
                    semanticNode.Conception = new Conception(sp.Conception);

					
					
					
					
					
					Combinator.CalculateConceptionHash(semanticNode.Conception);

                    #region 重新赋值，减少多余节点

                    // Defaults to i, where the run's first node sat; moves to i + 1 when that node
                    // keeps a leftover prefix, so the new node lands after it.
                    int controlInsertPosition = i;
                    // Walks the run from its end so RemoveAt(j) never shifts a node still to be
                    // visited.
                    for (int j = i + sp.Roles.Length - 1; j >= i; j--)
                    {
                        var roleIndex = j - i;
                        string roleValue = sp.Roles[j - i].Conception;

                        //数模混合的概念。去掉前部或者后部的数字，仅留下后部或者前部的单元。
                        if ((roleIndex == 0 || roleIndex == sp.Roles.Length - 1)
                            && roleValue[0] != '[' && nodes[j].Value.Length > roleValue.Length)
                        {
                            if (roleIndex == 0)
                            {
                                // Role 0's literal is the suffix that matched the pattern, so it
                                // is cut off the end: role "ab" on value "xyab" leaves "xy" in
                                // place.
                                nodes[j].Value = nodes[j].Value.Substring(0, nodes[j].Value.Length - roleValue.Length);
                                controlInsertPosition = i + 1;
								
                            }

                            // The last role's literal was matched as a prefix, so it is cut off
                            // the front: role "cd" on value "cdef" leaves "ef".
                            if (roleIndex == sp.Roles.Length - 1)
                                nodes[j].Value = nodes[j].Value.Substring(roleValue.Length, 
									nodes[j].Value.Length - roleValue.Length);
                            // The trimmed node's concept becomes its remaining text, so later
                            // lookups use that text.
                            nodes[j].Conception.Value = nodes[j].Value;
                        }
                        else
                            nodes.RemoveAt(j);
                    }
                    // The outer loop resumes at i + 1, which is the new node itself when a prefix
                    // was left at i.
                    nodes.InsertAt(controlInsertPosition, semanticNode); //将此语义节点插入到控制节点的位置上

                    #endregion
					
                }
			}
		}
		
		/// <summary>
		/// Classifies by the first character of the concept value, which must be non-empty; true
		/// when Utility.GetCharType reports SliceType.Text.
		/// </summary>
		public  static bool NodeIsText(SemanticNode node)
		{
			return Utility.GetCharType(node.Conception.Value[0]) == SliceType.Text;
		}

		public void FireNoneCombinedChineseDigit(SemanticNodeCollection nodes)
		{
			#region 去除非联合中文数字模式的缩影

			for(int i = 0; i< nodes.Count;i++)
			{
				// Only a one-character node with the "[中文数字]" concept and no children qualifies; a
				// digit already folded into a larger node is left alone.
				if(nodes[i].Value.Length == 1 && nodes[i].Conception.Value == "[中文数字]" && nodes[i].Children.Count == 0)
				{
					if(i < nodes.Count -1 && NodeIsText(nodes[i+1]))
					{
						// Joining to the following text is tried first; the digit becomes the
						// start of that node's Value, while its Conception stays as it was.
						nodes[i+1].Value =nodes[i].Value + nodes[i+1].Value; 
						nodes.RemoveAt(i);
					}
					// This runs only when the digit was not joined to the next text above.
					else if(i > 0 && Utility.GetCharType(nodes[i-1].Value[0]) == SliceType.Text)
					{
						// The preceding node is tested on its Value's first character, not its
						// concept, and receives the digit at its end.
						nodes[i-1].Value+= nodes[i].Value;
						nodes.RemoveAt(i);
					}
				}
			}

			#endregion
		}

		public void QuantityMapping(SemanticNodeCollection nodes)
		{
			// Stops one short of the end because each numeric node is paired with the node after
			// it.
			for(int i=0;i<nodes.Count -1 ;i++)
			{
				if(nodes[i].Conception.Value != "[数字]" && nodes[i].Conception.Value != "[中文数字]")
					continue;

				if(NodeIsText(nodes[i+1]))
				{
					// Asks the dictionary for words tagged "q" that match the following text; the
					// longest is kept, and the earliest found wins a tie.
					Word[] ws = ((IDictSeg)KnowledgeBase.Reference.Dictionary).MatchWords(nodes[i+1].Value, "q");
					if(ws.Length == 0)
						continue;
					Word w = ws[0];
					for(int j =1;j<ws.Length;j++)
						if (ws[j].Text.Length > w.Text.Length)
							w = ws[j];
					
					// n4 stands for number plus word: Value joins both texts, its concept is the
					// word with parent "[数量]", and its children are the number node and a new n5
					// for the word, each linked both ways through a SemanticConnection.
					SemanticNode n4 = new SemanticNode();
					n4.Value = nodes[i].Value+ w.Text;
					n4.Conception = new Conception(w.Text);
					n4.Conception.Parent = new Conception("[数量]");
					SemanticConnection c3 = new SemanticConnection();
					c3.Child = nodes[i];
					c3.Parent = n4;
					n4.Children.Add(c3);

					nodes[i].Parents.Add(c3);

					
					SemanticNode n5 = new SemanticNode();
					n5.Value = w.Text;
					n5.Conception = new Conception(n5.Value);
					n5.Conception.Parent = new Conception("q");
					SemanticConnection c8 = new SemanticConnection();
					c8.Child = n5;
					c8.Parent = n4;
					n4.Children.Add(c8);

					n5.Parents.Add(c8);

					// n4 replaces the number node at i, leaving the text node at i + 1.
					nodes.RemoveAt(i);
					nodes.InsertAt(i,n4);

					// The word is taken as the leading part of the text: text "abcd" with word
					// "ab" becomes "cd" and i is advanced past it, while an exact match removes
					// the text node.
					if(nodes[i+1].Value.Length == w.Text.Length)
						nodes.RemoveAt(i+1);
					else
					{
						nodes[i+1].Value = nodes[i+1].Value.Substring(w.Text.Length, nodes[i+1].Value.Length-w.Text.Length);
						nodes[i+1].Conception.Value = nodes[i+1].Value;
						i++;
					}
				}		
			}
		}

		public void PatternMapping(SemanticNodeCollection nodes)
		{
			//剩余的语义节点集合，
			// 1.每一个语义节点查找出最长的，与其开头匹配的模式，
			// 2.如果同时与其他语义节点与其开头匹配的模式，则直到找到完全符合的模式，
			// 3.然后，转化语义节点的值和概念。
			//实际工程中没有使用notune来输入用户的原始语句，因而在概念中加"[个体户]"等等。

            for (int i = 0; i < nodes.Count; i++) // 循环遍历语义节点集合
            {
                // Unlike DigitalPatternMapping, each lookup uses the node's whole concept value,
                // and the last node is also tried as a start.
                RolePatterns r = PatternSet.GetRolePatterns(nodes[i].Conception.Value);
                if (r == null)
                {
                    continue;
                }
                SemanticPattern sp = null; //存放：能够与现有连续的多个实体联合形成完整模式的实体模式
				#region 模式对比过程

				//取得其角色范围内包含此概念的实体模式，并放到备选里
				var j1 = r.GetRoleInPatterns(0);
                ArrayList posiblePatterns = new ArrayList();
                for (int j = 0; j < j1.Count; j++)
                    posiblePatterns.Add(j1[j]);

                for (int j = i + 1; j < nodes.Count; j++) //查找的过程中，先移动节点查找，如果找到或者到最后，则打包，并从打包结束的效责重新开始查找
                {
                    // A following node with no patterns at all ends the search for this run.
                    RolePatterns p = PatternSet.GetRolePatterns(nodes[j].Conception.Value);
                    if (p == null)
                    {
                        break;
                    }
                    //取得指定角色相关的模式
                    var j2 = p.GetRoleInPatterns(j - i);

                    //遍历模式备选集合
                    for (int k = posiblePatterns.Count - 1; k >= 0; k--)
                    {
                        SemanticPattern p1 = (SemanticPattern)posiblePatterns[k];
                        // A candidate survives only if its PatternId is among the patterns listing
                        // nodes[j]'s concept at role j - i.
                        int l = 0;
                        for (; l < j2.Count; l++)
                        {
                            if (p1.PatternId == j2[l].PatternId)
                            {
                                break;
                            }
                        }

                        if (l == j2.Count)
                            posiblePatterns.Remove(p1);
                        else
                        {
                            // j - i + 1 is the run length so far: a pattern with that many roles
                            // is complete, e.g. i = 2, j = 4 completes a three-role pattern.
                            if (j - i + 1 == ((SemanticPattern)posiblePatterns[k]).Roles.Length)
                            {
                                // An earlier complete pattern is never longer, so this throws only
                                // when two patterns complete at the same j; later, longer matches
                                // replace sp.
                                if (sp != null && sp.Roles.Length >= p1.Roles.Length)
                                {
                                    throw new Exception("Unexpected!同样数量角色模式多于一个!" + sp.ToString() + "|" + p1.ToString());
                                }

                                sp = p1;
                                posiblePatterns.Remove(p1);
                            }
                        }

                        if (posiblePatterns.Count == 0)
                        {
                            break;
                        }
                    }
                    if (posiblePatterns.Count == 0)
                    {
                        break;
                    }
                }

				#endregion

				#region 转换和替换

				if (sp != null)
                {
                    // Every child is an original node, so the combined Value is the exact
                    // concatenation of the run's values; no concept hash is computed here.
                    SemanticNode semanticNode = new SemanticNode();
                    for (int j = i; j < i + sp.Roles.Length; j++)
                    {
                        SemanticConnection sc = new SemanticConnection();
                        sc.Child = nodes[j];
                        sc.Parent = semanticNode;

                        semanticNode.Value += sc.Child.Value;

                        semanticNode.Children.Add(sc);
                    }

                    semanticNode.Conception = new Conception(sp.Conception);

                    // Removed from the end so earlier indexes stay valid; the combined node then
                    // takes index i and the outer loop continues after it.
                    for (int j = i + sp.Roles.Length - 1; j >= i; j--)
                    {
                        nodes.RemoveAt(j);
                    }

                    nodes.InsertAt(i, semanticNode); //将此语义节点插入到控制节点的位置上
                }
				#endregion


			}
		}
	}
}
