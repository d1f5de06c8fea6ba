/*
 * Turns conceptions, which are trees of named attributes, into text by building a tree of
 * SemanticNode objects whose Value holds the joined words. GenerateSNText copies a snapshot of a
 * semantic network into a fresh conception tree and then renders it, while GenerateHtml walks a
 * finished node tree. MakeConceptionNode starts from a base node and wraps it in one pattern after
 * another. The patterns come from a lattice of inclusion relations, which is searched for a chain
 * as long as the attribute count. If no chain is found, attributes are expressed one at a time,
 * through relation layouts, or through a generic "是" sentence. A separate path,
 * OutputConnectionText, renders single network connections from a pattern set looked up by name.
 */
using System;
using System.Collections;

using Semantics.Base;
using Semantics.Knowledge;

namespace Semantics.Brain
{
	internal class Generator
	{
		/// <summary>
		/// Language for dictionary lookups when an Assist role names a conception.
		/// </summary>
		private string Language;
		/// <summary>
		/// Captured once at construction. IsRelationAttribute and the connection-output path read
		/// KnowledgeBase.Reference directly instead.
		/// </summary>
		private KnowledgeBase.KnowledgeSet KnowledgeSet;
		/// <summary>
		/// Source of per-attribute patterns, inclusion comparisons and the SpaceBetweenWords
		/// setting for the conception-rendering path.
		/// </summary>
		private Telvenex.Mind.Pattern.SemanticPatternSet patternSet;

		SemanticPattern OwnerShipPattern = null;

		public Generator(string lang)
		{
			Language = lang;
			KnowledgeSet = KnowledgeBase.Reference.KnowledgeSet;
			patternSet = KnowledgeSet.PatternSet;
		}

		/// <summary>
		/// Joins outgoing value, edge value and incoming value with the literal connectors "的" and
		/// "是". For example, ends "A" and "B" with edge "r" give "A的r是B".
		/// </summary>
		public string GenerateEdgeText(Edge edge, Node startPoint)
		{
			return edge.Outgoing.Value + "的" + edge.Value + "是" + edge.Incoming.Value;
		}

		/// <summary>
		/// Works on a snapshot, so the moves done by GenerateConception act on the copy and not on
		/// srcSN. The root is resolved inside that snapshot before its branches are walked.
		/// </summary>
		public string GenerateSNText(SemanticNetwork srcSN, Conception root)
		{
			Conception newconception = new Conception( root.Value );
			SemanticNetwork sn = srcSN.Snapshot();
			Conception c = sn.ResolveNode( root );
			this.GenerateConception( sn, newconception, c );

			return this.GenerateConceptionText( newconception );
		}

		//迭代转移sn conception下所有的分支到newconception下
		private void GenerateConception(SemanticNetwork sn, Conception newconception, Conception originalConception)
		{
			// Recursion ends only if the returned connections are not handed out again for the
			// same conception. Otherwise a cycle in the network would recurse without limit.
			System.Collections.Generic.List<Connection> cons = sn.MoveConceptionConnections( originalConception );
			for ( int i=0; i<cons.Count; i++ )
			{
				Connection con = (Connection)cons[i];
				// GetMirrorRelation returns its input, so incoming and outgoing connections
				// currently give the same attribute name.
				string relation = con.IsIncoming( originalConception ) ? GetMirrorRelation( con.Value ) : con.Value;
				Conception otherEnd = con.GetOtherEnd( originalConception );
				Conception c = new Conception( otherEnd.Value );
				newconception.Attributes.Add( relation, c );
				// Each other end becomes a new child conception and is expanded depth-first. The
				// result is a tree even if the network shares nodes.
				GenerateConception( sn, c, otherEnd );
			}
		}

		private string GetMirrorRelation(string relation)
		{
			return relation;
		}

		public string GenerateConceptionText(Conception conception)
		{
			// The result is only the Value of the node built at depth 0 by the two-argument
			// MakeConceptionNode.
			string text = conception.Value;

			SemanticNode node = this.MakeConceptionNode( conception, 0 );

			return node.Value;
		}

		public System.Collections.Generic.List<SemanticNode> MakeConceptionNodes( Conception conception )
		{
			System.Collections.Generic.List<SemanticNode> nodes = new System.Collections.Generic.List<SemanticNode>();

			System.Collections.Generic.List<Conception> concs = new System.Collections.Generic.List<Conception>();
			concs.Add( conception );
			// Count is re-read on each pass, so rest conceptions that MakeConceptionNode appends
			// to concs are processed too. Each one yields its own node in the result.
			for ( int i=0; i<concs.Count; i++ )
			{
				SemanticNode node = this.MakeConceptionNode( concs[i], concs, 0 );
				nodes.Add( node );
			}

			return nodes;
		}
	
		
		/// <summary>
		/// Unlike the two-argument overload, this one has no depth limit and no relation shortcut.
		/// When no pattern chain covers all attributes, the unexpressed remainder is pushed onto
		/// rootconceptions instead of being forced into this node.
		/// </summary>
		public SemanticNode MakeConceptionNode(Conception conception, System.Collections.Generic.List<Conception> rootconceptions, int deepth)
		{
			//创建Head
			SemanticNode baseNode = this.MakeBaseNode( conception, deepth );

			if (conception.Attributes.Count == 0)
			{
				return baseNode;
			}
			else if (conception.Attributes.Count == 1)
			{
				ConceptionAttribute att = (ConceptionAttribute)conception.Attributes[0];
				return this.MakeConceptionAttributeNode(baseNode, conception, att, rootconceptions, deepth);
			}
			else
			{
				//搜索可容纳的最大的概念子集。如果子集为空，则容纳第一个概念属性
				System.Collections.Generic.List<ConceptionAttribute> path = new System.Collections.Generic.List<ConceptionAttribute>();
				System.Collections.Hashtable leafs = new System.Collections.Hashtable();
				// Gets the node for whatever could be expressed. path receives only attributes
				// that were expressed singly. A successful full chain leaves path empty.
				SemanticNode node = this.MakeMaxStarNode(baseNode, conception, path, leafs, deepth);

				// Example: attributes a, b and c with no covering chain. path holds a, and rest
				// keeps b and c. rest is queued so MakeConceptionNodes renders it as its own
				// sentence.
				Conception rest = this.Drop(conception, path);
				if (path.Count > 0)
					rootconceptions.Add(rest);

				// For each handled attribute whose value has more than one attribute and whose
				// node id has a connection in leafs, that connection's child is rebuilt one level
				// deeper with the same root list.
				for (int i=0; i<path.Count; i++)
				{
					Conception c = path[i].Value;
					SemanticConnection con = (SemanticConnection)leafs[c.Node.Id];
					if (con != null && c.Attributes.Count > 1)
					{
						con.Child = this.MakeConceptionNode(c, rootconceptions, deepth + 1);
					}
				}

				return node;
			}
		}
		/// <summary>
		/// Works on a copy so the caller's conception keeps all its attributes. Attributes are
		/// removed by name, so handled must hold attributes that exist in conception.
		/// </summary>
		private Conception Drop(Conception conception, System.Collections.Generic.List<ConceptionAttribute> handled)
		{
			Conception newone = conception.Copy();
			for (int i=0; i<handled.Count; i++)
			{
				newone.Attributes.Remove(newone.Attributes[handled[i].Name]);
			}

			return newone;
		}

		/// <summary>
		/// When SearchPath succeeds, every pattern of the chain is layered in order and handled
		/// stays empty. When it fails, only the first attribute is expressed and recorded in
		/// handled.
		/// </summary>
		private SemanticNode MakeMaxStarNode(SemanticNode baseNode, Conception conception, System.Collections.Generic.List<ConceptionAttribute> handled, Hashtable leafNodes, int deepth)
		{
			System.Collections.Generic.List<SemanticPattern> path = new System.Collections.Generic.List<Semantics.Base.SemanticPattern>();
			SemanticNode node = baseNode;

			if (this.SearchPath(path, conception))
			{
				//路径能够覆盖整个概念
				for (int i=0; i<path.Count; i++)
				{
					node = this.MakeSemanticNode(node, (SemanticPattern)path[i], conception, deepth, null);
				}
			}
			else
			{
				Conception newone = conception.Copy();
				// The loop counts down to index 1 so removals do not shift the indices still to be
				// visited. The copy keeps only its first attribute.
				for (int i=newone.Attributes.Count-1; i>0; i--)
				{
					newone.Attributes.RemoveAt(i);
				}
				node = this.MakeConceptionAttributeNode(node, newone, newone.Attributes[0], null, deepth);
				handled.Add(conception.Attributes[0]);
			}

			return node;
		}

		/// <summary>
		/// Sets go through MakeConceptionSetNode. Any other conception becomes a leaf whose
		/// conception keeps only Value and Node. Its attributes are left for the patterns layered
		/// on top.
		/// </summary>
		private SemanticNode MakeBaseNode(Conception conception, int deepth)
		{
			if (conception is ConceptionSet)
			{
				return this.MakeConceptionSetNode((ConceptionSet)conception, deepth);
			}
			else
			{
				SemanticNode node = new SemanticNode();
				node.Conception = new Conception(conception.Value);
				node.Conception.Node = conception.Node;
				node.Value = conception.Value;
				return node;
			}
		}

		/// <summary>
		/// Same steps as MakeConceptionNode(conception, deepth). Depth 0 is the top, each nested
		/// value adds one, and depth 11 throws.
		/// </summary>
		public SemanticNode MakeConceptionNode(Conception conception, int deepth, System.Collections.Generic.List<SemanticNode> nodes)
		{
			if (deepth > 10)
				throw new Exception("Too deep!");

			SemanticNode baseNode = this.MakeBaseNode( conception, deepth );

			//处理全部概念属性
			if (conception.Attributes.Count == 0)
			{
				return baseNode;				
			}
			else if (conception.Attributes.Count == 1)
			{
				ConceptionAttribute att = (ConceptionAttribute)conception.Attributes[0];
				return this.MakeConceptionAttributeNode(baseNode, conception, att, null, deepth);
			}
			else
			{
				//处理部分概念特征
				if ( conception.Attributes.Count == 2 )
				{					
					// A conception with exactly two attributes whose node is a "关系" is laid out as
					// first value, relation word, second value, and no pattern is used.
					if ( conception.Node.Is( "关系" ) )
					{
						return this.MakeRelationNode( conception, deepth );
					}
				}

				System.Collections.Generic.List<SemanticPattern> path = new System.Collections.Generic.List<SemanticPattern>();
				SemanticNode node = baseNode;

				if (this.SearchPath(path, conception))
				{
					for (int i=0; i<path.Count; i++)
					{
						node = this.MakeSemanticNode(node, (SemanticPattern)path[i], conception, deepth, null);
					}
				}
				else
				{
					// Fallback without a chain: each attribute wraps the node built so far. The
					// first attribute is innermost and the last is outermost.
					for (int i=0; i<conception.Attributes.Count; i++)
					{
						node = this.MakeConceptionAttributeNode(node, conception, ((ConceptionAttribute)conception.Attributes[i]), null, deepth);
					}
				}
				return node;
			}
		}

		/// <summary>
		/// Builds the node tree for one conception. With no attributes it returns the base node.
		/// With one attribute it uses that attribute's pattern. With more, it applies a lattice
		/// chain or chains the attributes one by one. Nested calls pass deepth + 1, so more than
		/// ten levels of nesting throw "Too deep!".
		/// </summary>
		public SemanticNode MakeConceptionNode(Conception conception, int deepth)
		{
			if (deepth > 10)
				throw new Exception("Too deep!");

			SemanticNode baseNode = this.MakeBaseNode( conception, deepth );

			//处理全部概念属性
			if (conception.Attributes.Count == 0)
			{
				return baseNode;
			}
			else if (conception.Attributes.Count == 1)
			{
				ConceptionAttribute att = (ConceptionAttribute)conception.Attributes[0];
				return this.MakeConceptionAttributeNode(baseNode, conception, att, null, deepth);
			}
			else
			{
				//处理部分概念特征
				if ( conception.Attributes.Count == 2 )
				{
					if ( conception.Node.Is( "关系" ) )
					{
						return this.MakeRelationNode( conception, deepth );
					}
				}

				System.Collections.Generic.List<SemanticPattern> path = new System.Collections.Generic.List<SemanticPattern>();
				SemanticNode node = baseNode;

				if (this.SearchPath(path, conception))
				{
					for (int i=0; i<path.Count; i++)
					{
						node = this.MakeSemanticNode(node, (SemanticPattern)path[i], conception, deepth, null);
					}
				}
				else
				{
					for (int i=0; i<conception.Attributes.Count; i++)
					{
						node = this.MakeConceptionAttributeNode(node, conception, ((ConceptionAttribute)conception.Attributes[i]), null, deepth);
					}
				}
				return node;
			}
		}
	
		/// <summary>
		/// Resolves a throwaway Node named after the attribute in the ontology. An unresolved name
		/// counts as not a relation.
		/// </summary>
		private bool IsRelationAttribute(ConceptionAttribute attribute)
		{
			Node attnode = new Node();
			attnode.Value = attribute.Name;
			Node onode = KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode( attnode );
			if ( onode!=null && onode.Is( "关系" ) )
				return true;
			else
				return false;
		}
		/// <summary>
		/// Takes the first pattern of each attribute and drops repeated PatternIds. It throws when
		/// any attribute has none, then layers the ordered patterns at depth 0 without a root list.
		/// </summary>
		private SemanticNode Test(Conception conception)
		{
			Hashtable pathTable = new Hashtable();

			foreach (ConceptionAttribute att in conception.Attributes)
			{				
				System.Collections.Generic.List<SemanticPattern> pattern = this.patternSet.GetConceptionAttributePattern(conception, att);
				if (pattern.Count == 0)
				{
					throw new Exception("Found no pattern to express attribute '" + att.Name + "' of conception '" + conception.Value + "'!");
				}
				else
				{
					SemanticPattern sPattern = (SemanticPattern)pattern[0];
					if (pathTable[sPattern.PatternId] == null)
						pathTable.Add(sPattern.PatternId, sPattern);//上一步未读过的模式，保存到pathTable中
				}
			}

			System.Collections.Generic.List<SemanticPattern> path = this.patternSet.GetActingPatterns(pathTable);//按模式包容性关系排序组成模式序列

			SemanticNode baseNode = new SemanticNode();
			baseNode.Conception = new Conception(conception.Value);
			baseNode.Value = conception.Value;

			SemanticNode node = baseNode;			
			for (int i=0; i<path.Count; i++)
			{
				node = this.MakeSemanticNode(node, (SemanticPattern)path[i], conception, 0, null);
			}

			return node;
		}

		/// <summary>
		/// The chain must contain exactly as many lattice nodes as the conception has attributes.
		/// Only the length is checked, not which attributes each pattern covers.
		/// </summary>
		private bool SearchPath(System.Collections.Generic.List<SemanticPattern> path, Conception conception)
		{
			Lattice lattice = this.BuildLattice(conception);
			return this.SearchPath(path, (Lattice)lattice, conception.Attributes.Count);
		}

		private Lattice BuildLattice(Conception conception)
		{
			Lattice lattice = new Lattice();

			foreach (ConceptionAttribute att in conception.Attributes)
			{				
				// Every candidate pattern of every attribute becomes a lattice node keyed by
				// PatternId.
				System.Collections.Generic.List<SemanticPattern> attPatterns = this.patternSet.GetConceptionAttributePattern(conception, att);
				for (int i=0; i<attPatterns.Count; i++)
				{
					SemanticPattern pattern = (SemanticPattern)attPatterns[i];
					lattice.InsertNode(pattern.PatternId, pattern);
				}
			}

			//根据模式间的包容性关系建立单项注入网
			for (int i=0; i<lattice.Nodes.Count-1; i++)
			{
				LatticeNode node1 = (LatticeNode)lattice.Nodes[i];
				for (int j=i+1; j<lattice.Nodes.Count; j++)
				{
					LatticeNode node2 = (LatticeNode)lattice.Nodes[j];
					// Each unordered pair is compared once, and a connection is inserted in one
					// direction at most. Results other than the two inclusion cases add nothing.
					switch (this.patternSet.GetPatternSequence((int)node1.Key, (int)node2.Key))
					{
						case SemanticPattern.PKResult.ABIncludeB:
							lattice.InsertConnection(node1, node2);
							break;
						case SemanticPattern.PKResult.ABIncludeA:
							lattice.InsertConnection(node2, node1);
							break;
						case SemanticPattern.PKResult.ABWithout:
							break;
					}
				}
			}

			return lattice;
		}

		private bool SearchPath(System.Collections.Generic.List<SemanticPattern> path, Lattice lattice, int distance)
		{
			for (int i=0; i<lattice.Nodes.Count; i++)
			{
				LatticeNode n = (LatticeNode)lattice.Nodes[i];
				// Chains start only at nodes with no children and at least one parent. A lone,
				// unconnected pattern can therefore never begin a chain.
				if (n.Children.Count > 0 || n.Parents.Count == 0)
					continue;

				System.Collections.Generic.List<LatticeNode> p = new System.Collections.Generic.List<LatticeNode>();
				p.Add(n);
				// Returns the first chain found. Its patterns are applied from the start node
				// outward, so the start pattern wraps the base node first.
				if (this.SearchPath(n, p, distance))//判断各模式是否可覆盖概念
				{
					for (int j=0; j<p.Count; j++)
						path.Add((SemanticPattern)((LatticeNode)p[j]).Value);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Depth-first search with backtracking up the Parents links. Example with distance 3:
		/// start n, add parent p1 (count 2), recurse and add p2 (count 3), and succeed. A dead end
		/// pops the last node and tries the next parent. Because the check follows an add, the
		/// shortest chain returned has two nodes.
		/// </summary>
		private bool SearchPath(LatticeNode start, System.Collections.Generic.List<LatticeNode> path, int distance)
		{
			for (int i=0; i<start.Parents.Count; i++)
			{
				path.Add((LatticeNode)start.Parents[i]);
				if (path.Count == distance)
				{
					return true;
				}
				else
				{
					if (this.SearchPath((LatticeNode)start.Parents[i], path, distance))
						return true;
					else
						path.RemoveAt(path.Count - 1);
				}
			}
			return false;
		}
		
		private SemanticNode MakeConceptionAttributeNode(SemanticNode baseNode, Conception conception, ConceptionAttribute attribute, System.Collections.Generic.List<Conception> rootConceptions, int deepth)
		{
			if (this.IsRelationAttribute(attribute))
				return this.MakeRelationAttributeNode(conception, attribute, deepth);

			System.Collections.Generic.List<SemanticPattern> patterns = this.patternSet.GetConceptionAttributePattern(conception, attribute);

			//试做：只保存包含句子的node
			if (deepth == 0)
			{
				for (int i=patterns.Count-1; i>=0; i--)
				{
					if (!((SemanticPattern)patterns[i]).IsSentence)
						patterns.RemoveAt(i);
				}
			}

			if (patterns.Count == 0)
			{
				return this.MakeUniversialConceptionAttributeNode(baseNode, conception, attribute, deepth);
			}
			
			if (conception.Node != null)
				baseNode.Conception.Node = conception.Node;
			
			// Only the first remaining pattern is used.
			return this.MakeSemanticNode(baseNode, patterns[0], conception, deepth, rootConceptions);
		}

		/// <summary>
		/// Rewrites attribute X = V of conception C as the relation "是" with [A] = X whose "所有者" is
		/// C without X, and [B] = V. MakeRelationNode then renders [A], "是", [B] in that order.
		/// </summary>
		private SemanticNode MakeUniversialConceptionAttributeNode(SemanticNode baseNode, Conception conception, ConceptionAttribute attribute, int deepth)
		{
			Conception oe = conception.Copy();
			oe.Attributes.Remove(oe.Attributes[attribute.Name]);
			Conception ca = new Conception(attribute.Name);
			KnowledgeBase.Reference.KnowledgeSet.MakeConceptionHierarchy( ca );
			ca.Attributes.Add( "所有者", oe );
			Conception condition = new Conception( "是" );
			condition.Attributes.Add( "[A]", ca );
			condition.Attributes.Add( "[B]", attribute.Value );
			return MakeRelationNode( condition, deepth );
		}
		/// <summary>
		/// Produces three children: the conception's own Value without its other attributes, the
		/// attribute name, and the attribute value rendered one level deeper.
		/// </summary>
		private SemanticNode MakeRelationAttributeNode(Conception conception, ConceptionAttribute attribute, int deepth)
		{
			SemanticNode node = new SemanticNode();
			node.Conception = conception;

			SemanticNode node1 = new SemanticNode();
			node1.Conception = conception.Copy();
			node1.Conception.Attributes.Remove(node1.Conception.Attributes[attribute.Name]);
			node1.Value = node1.Conception.Value;
			
			SemanticNode node2 = new SemanticNode();
			node2.Value = attribute.Name;
			node2.Conception = new Conception(attribute.Name);

			SemanticNode node3 = this.MakeConceptionNode(attribute.Value, deepth + 1);

			node.AddChildNode(node1);
			node.AddChildNode(node2);
			node.AddChildNode(node3);

			return node;
		}
		/// <summary>
		/// Members are rendered one level deeper with a "、" node before every member but the first.
		/// Three members give five children, and an empty set gives a node with no children.
		/// </summary>
		private SemanticNode MakeConceptionSetNode( ConceptionSet set, int deepth )
		{
			SemanticNode node = new SemanticNode();
			node.Conception = set;
			for (int i=0; i<set.Members.Count; i++)
			{
				if (i>0)
				{
					SemanticNode m = new SemanticNode();
					m.Conception = new Conception("、");
					m.Value = m.Conception.Value;
					node.AddChildNode(m);
				}
				SemanticNode child = this.MakeConceptionNode((Conception)set.Members[i], deepth + 1);
				node.AddChildNode(child);
			}
			return node;
		}
		/// <summary>
		/// Reads the first two attributes by position, so insertion order decides which value comes
		/// first. The relation word is placed between them.
		/// </summary>
		private SemanticNode MakeRelationNode(Conception conception, int deepth)
		{
			SemanticNode node = new SemanticNode();
			node.Conception = conception;

			SemanticNode node1 = new SemanticNode();
			node1.Conception = new Conception(conception.Value);
			node1.Value = conception.Value;
			
			SemanticNode node2 = this.MakeConceptionNode(((ConceptionAttribute)conception.Attributes[0]).Value, deepth + 1);
			SemanticNode node3 = this.MakeConceptionNode(((ConceptionAttribute)conception.Attributes[1]).Value, deepth + 1);

			node.AddChildNode(node2);
			node.AddChildNode(node1);
			node.AddChildNode(node3);

			return node;
		}

		private SemanticNode MakeSemanticNode(SemanticNode baser, SemanticPattern pattern, Conception conception, int deepth, System.Collections.Generic.List<Conception> rootConceptions)
		{
			// The head conception is copied before wrapping, and the new node takes it at the end.
			// Patterns layered later therefore still see the original head.
			Conception headConception = baser.Conception.Copy();
			SemanticNode node = new SemanticNode();
			node.Pattern = pattern;

			for (int i=0; i<pattern.Roles.Length; i++)
			{
				SemanticRole role = pattern.Roles[i];
				SemanticConnection con = new SemanticConnection();
				con.Parent = node;
				con.Role = i;

				switch (role.RoleType)
				{
					case SemanticRole.SemanticRoleType.This:
						// The previously built node is nested here, which is how chained patterns
						// wrap one another.
						con.Child = baser;
						break;

					case SemanticRole.SemanticRoleType.Expend:
					{
						// Attributes are looked up by the role's attribute name. A pattern that
						// names an attribute the conception lacks throws.
						ConceptionAttribute att = conception.Attributes[role.Attribute];
						if (att == null)
							throw new Exception("Conception ''" + conception + "' has no attribute '" + role.Attribute + "' for pattern '" + pattern + "'!");
						// Without a rootConceptions list, an expanded value is built one level deeper.
						if (rootConceptions==null)
							con.Child = this.MakeConceptionNode(att.Value, deepth + 1);
						else
							con.Child = this.MakeConceptionNode(att.Value, rootConceptions, deepth + 1);
						break;
					}

					case SemanticRole.SemanticRoleType.Assist:
					{
						SemanticNode assistNode = new SemanticNode();
						assistNode.Conception = new Conception(role.Conception);
						if ( role.WordsOrConception == SemanticRole.EnumWordsOrConception.Conception )
						{
							// Conception-type assist words are looked up in the dictionary for
							// this generator's language. Otherwise the role's fixed words are used
							// as they stand.
							Word conWord = KnowledgeBase.Reference.Dictionary.GetConceptionWord( role.Conception, this.Language );
							if ( conWord==null )
								throw new Exception( "找不到概念'"+role.Conception+"'的词语!" );
							assistNode.Value = conWord.Text;
						}
						else
						{
							assistNode.Value = role.Words;
						}
						con.Child = assistNode;
						break;
					}
					default:
						throw new Exception("Unhandled!");
				}

				node.Children.Add(con);
				// The text is the role texts in order. With spaces enabled, roles This "X", Assist
				// "w" and Expend "red" give "X w red", and without spaces they give "Xwred".
				if ( this.patternSet.SpaceBetweenWords && i > 0 )
					node.Value += " ";
				node.Value += con.Child.Value;
			}
			node.Conception = headConception;
			return node;
		}
		private string AdoptAttributeText(string texts, string valueConceptionText, SemanticPattern pattern, ConceptionAttribute attribute)
		{
			// The second replacement runs on the output of the first. Text inserted for texts that
			// contains the attribute value's text is replaced as well.
			string newText = pattern.Pattern.Replace(pattern.Conception, texts);
			newText = newText.Replace(attribute.Value.Value, valueConceptionText);
			return newText;
		}
	
		
		#region Temp: Generate SemanticText, Generate SemanticNetworks

		/// <summary>
		/// Concatenates the text of every connection with no separator. The first connection with
		/// no matching pattern throws.
		/// </summary>
		private string TempGeneratorSNText(SemanticNetwork network)
		{
			string relationText = "";

			for (int i=0; i<network.Connections.Count; i++)
			{
				Connection con = (Connection)network.Connections[i];
				relationText += this.OutputConnectionText(con);
			}

			return relationText;
		}

		#endregion Temp: Generate SemanticText, Generate SemanticNetworks

		/// <summary>
		/// Leaves contribute their text, wrapped in a link carrying Class.Id when Class is set.
		/// Inner nodes concatenate their children depth-first in role order.
		/// </summary>
		public string GenerateHtml( SemanticNode node )
		{
			if ( node.Children.Count == 0 )
			{
				if ( node.Class != null )
				{
					return "<A href='?nodeid=" + node.Class.Id + "'>" + node.Value + "</A>";
				}
				else
					return node.Value;
			}
			else
			{
				string html = "";
				foreach ( SemanticConnection con in node.Children )
				{
					html += GenerateHtml( con.Child );
				}
				return html;
			}
		}

		private string OutputConnectionText(Connection con)
		{
			// Uses a pattern set fetched by name from the pattern manager, not the patternSet
			// field.
			Telvenex.Mind.Pattern.SemanticPatternSet patternSet=KnowledgeBase.Reference.PatternManager.GetPatternSet("语义模式");
			
			Semantics.Base.Conception outgoing=KnowledgeBase.Reference.ConceptionHierarchy.FindConception(con.Outgoing.Value);
			Semantics.Base.Conception incoming=KnowledgeBase.Reference.ConceptionHierarchy.FindConception(con.Incoming.Value);
			// Tries keys from most to least specific outgoing ancestor. For each one, every
			// incoming ancestor is tried before the outgoing side is generalized. With chains
			// A1→A2 and B1→B2 the order is A1-B1, A1-B2, A2-B1, A2-B2. An unresolved outgoing
			// conception skips straight to the throw.
			while(outgoing!=null)
			{
				Base.Conception temp=incoming;
				while(temp!=null)
				{
					string sKey=outgoing.Value+"-"+temp.Value;
					Semantics.Base.SemanticPattern pattern=patternSet.FindSemanticPattern(sKey);
					if(pattern!=null)
					{
						return this.OutputConnectionText(con,pattern);
					}
					temp=temp.Parent;
				}
				outgoing=outgoing.Parent;
			}
			throw (new Exception("找不到Connection对应的输出模式！"));
		}


		/// <summary>
		/// Assist roles append role.Conception as literal text, with no dictionary lookup. Other
		/// roles append the value of the matching connection end. No spaces are inserted.
		/// </summary>
		private string OutputConnectionText(Connection con,Semantics.Base.SemanticPattern pattern)
		{
			string strText="";
			for(int i=0;i<pattern.Roles.Length;i++)
			{
				Semantics.Base.SemanticRole role=pattern.Roles[i];
				switch(role.RoleType)
				{
					case Semantics.Base.SemanticRole.SemanticRoleType.Assist:
						strText+=role.Conception;
						break;
					default:
						Semantics.Base.Conception roleConception=this.GetRoleConception( con,role );
						strText+=roleConception.Value;
						break;

				}
			}
			return strText;
		}

		private Semantics.Base.Conception GetRoleConception(Connection con,Semantics.Base.SemanticRole role)
		{
			// Incoming is tested first, so it wins when both ends satisfy the role's conception.
			if(con.Incoming.Is(role.Conception))
				return con.Incoming;
			else if(con.Outgoing.Is(role.Conception))
				return con.Outgoing;
			else
				throw(new Exception("Can't find conception for role!"));
		}
	}
}
