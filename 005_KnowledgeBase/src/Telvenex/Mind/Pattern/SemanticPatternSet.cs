/*
 * Holds a set of semantic patterns, each a conception plus an ordered list of roles, and keeps
 * indexes over them so a pattern can be found by id, by conception sequence, by role, by
 * conception attribute, by ontology node path and by relation star. Patterns come from database
 * rows, text arrays or syntax nodes. Each is resolved against the knowledge set's ontology and
 * then passed to EnrollPattern, which writes it into the indexes and raises PatternEvent.
 * EnableAmbiguity decides whether one conception sequence may map to several patterns and so what
 * shape PatternAmbiguitiesList and the pattern tree store; the coSemanticPattern accessor sets it
 * for Treebank and Propbank sets. Priority between patterns is kept as pairs of ids packed into
 * one long key and read back by PK, GetPatternSequence and GetContextPattern, while
 * FindCandidatePatterns walks the pattern tree along node ancestors to list patterns that fit a
 * node sequence.
 */
using System;
using System.Data;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Telvenex.Mind.DataAccess;
using KnowledgeBase;
using Pyramid;
using KnowledgeBase.Corpus;
using KnowledgeBase.Pattern;
using Semantics.Base;
using Semantics;
using MindObject = Semantics.Base.MindObject;

namespace Telvenex.Mind.Pattern
{
	/// <summary>
	/// Derives from Pyramid.Graph, so each enrolled pattern is also a node of this graph, and
	/// refinement edges are drawn between those nodes.
	/// </summary>
	public sealed class SemanticPatternSet : Pyramid.Graph, ICollection, IEnumerable
	{
		private CoSemanticPattern _coSemanticPattern;
		/// <summary>
		/// Created on first read and then cached. The view it wraps and the ambiguity flag depend
		/// on the knowledge set name at that moment, so changing KnowledgeSet later changes
		/// neither.
		/// </summary>
		public CoSemanticPattern coSemanticPattern
		{
			get
			{
				if (_coSemanticPattern == null)
				{
					// Building the accessor also sets EnableAmbiguity for the Treebank and
					// Propbank sets. It has to be touched before any pattern is enrolled, because
					// enrollment reads that flag to decide what PatternAmbiguitiesList stores. A set
					// of no knowledge set (PatternManager's set of all patterns) takes the default.
					switch (KnowledgeSet == null ? null : KnowledgeSet.SetName)
					{
						case "Treebank":
							this.EnableAmbiguity = true;
							_coSemanticPattern = new CoSemanticPattern("[ChineseTreebank].[SemanticPatternView]");
							break;
						case "Propbank":
							this.EnableAmbiguity = true;
							_coSemanticPattern = new CoSemanticPattern("[ChineseTreebank].[SemanticPatternView]");
							break;
						default:
							_coSemanticPattern = new CoSemanticPattern("[SemanticPatternView]");
							break;
					}
				}
				return _coSemanticPattern;
			}
		}
		/// <summary>
		/// With false, PatternAmbiguitiesList and tree nodes hold one pattern per key and a
		/// duplicate throws; with true they hold lists. Readers cast stored values by the current
		/// flag, so it must not change once patterns are enrolled.
		/// </summary>
		public bool EnableAmbiguity = false;//允许模棱两可
		/// <summary>
		/// Largest role count among enrolled patterns; EnrollPattern raises it, and neither
		/// RemovePattern nor Clear lowers it.
		/// </summary>
		public int MaxPatternRolesNumber = 0;//最大规则数定义
		public string PatternType;

		/// <summary>
		/// Conception string to the patterns enrolled under it, in enrollment order, with keys kept
		/// sorted.
		/// </summary>
		public SortedDictionary<string, List<SemanticPattern>> PatternDictionary = new SortedDictionary<string, List<SemanticPattern>>();
		/// <summary>
		/// Set to true only by the language constructor, and only for "en".
		/// </summary>
		public bool SpaceBetweenWords = false;//词语间是否用空格分开，英文是，中文否
		/// <summary>
		/// Keyed by ConceptionSequence. With EnableAmbiguity off each value is a single
		/// SemanticPattern, read by FindSemanticPattern; with it on each value is a
		/// List&lt;SemanticPattern&gt;, read by GetPattern and CalculatePossibilities.
		/// </summary>
		public SortedList PatternAmbiguitiesList = new SortedList();				//得到规则的歧义消解表
		/// <summary>
		/// PatternId to pattern. It also backs the ICollection members, and EnrollPattern rejects
		/// an id already present here.
		/// </summary>
		public Hashtable PatternIdHashtable = new Hashtable();					//保存id->semanticpattern对应表
		/// <summary>
		/// Priority pairs: the key is (above &lt;&lt; 32) + below and the value repeats the key,
		/// e.g. above 5 and below 3 give 21474836483. Only the presence of a key is ever tested.
		/// </summary>
		public Hashtable PatternPK = new Hashtable();								//规则优先级对关系表
		public SortedList<int, List<SemanticPattern>> PatternRefinement = new SortedList<int, List<SemanticPattern>>();				//规则的求精关系表
		/// <summary>
		/// Role conception string to its RolePatterns, which groups the patterns by the position
		/// that role takes in them.
		/// </summary>
		private Hashtable RolePatternsHashtable = new Hashtable();			//保存所有包含给定元素的规则的表
		/// <summary>
		/// Uses the same long key encoding as PatternPK and holds the pairs BuildPatternLattice
		/// keeps, plus any added by SetPatternSequence.
		/// </summary>
		private Hashtable PatternSequences = new Hashtable();					//概念生成树分析中概念串到规则序的Hash表
		/// <summary>
		/// Key is a conception and an attribute joined by '-', value the patterns with that
		/// pairing. AnalyzeConceptionAttribute and the Relation branch of EnrollPattern fill it;
		/// GetConceptionAttributePattern reads it.
		/// </summary>
		private Hashtable ConceptionAttributePatternHashtable = new Hashtable();	//保存所有包含给定概念属性的规则的表
		public FrameLattice FrameLattice = new FrameLattice();					//保存概念的向量空间
		/// <summary>
		/// Rebuilt by BuildPatternLattice with one connection from each upper pattern to its lower
		/// one; PatternSequenceLattice_WarnEvent cancels its redundant-path warnings.
		/// </summary>
		private Lattice PatternSequenceLattice = new Lattice();					//规则的Hierarchy对应表
		/// <summary>
		/// True while LoadFromDatabase runs. During that time PatternTreeNodeEvent is not raised
		/// for tree inserts or removals.
		/// </summary>
		private bool InProgram = false;
		public string Language = "cn";


		public PatternCollocationSet CollocationSet=null;
		public PatternConflictSet ConflictSet = null;	//规则冲突集合
		
		/// <summary>
		/// Every enrolled pattern in enrollment order; AnalyzeFrames, SearchPattern and
		/// WriteToTextFile iterate it.
		/// </summary>
		List<SemanticPattern> Patterns = new List<SemanticPattern>();						//保存所有规则的Node表
		/// <summary>
		/// Root of the star index for each star-center node, keyed by StarCenter.Ego.Id; see
		/// IndexPatternStar.
		/// </summary>
		public SortedList<int, PatternStarIndexNode> PatternStarCenters = new SortedList<int, PatternStarIndexNode>();			//规则的侦查树
		/// <summary>
		/// Node id to node for every role node met at enrollment; GetRoleNode searches it.
		/// </summary>
		public SortedList<int, Pyramid.Node> PatternRoleNodes = new SortedList<int, Pyramid.Node>();		//规则角色数
		/// <summary>
		/// Roots of the pattern tree, keyed by the node id of each pattern's first role; each
		/// deeper level follows the next role's node id.
		/// </summary>
		public SortedList<int, PatternTreeNode> PatternTree = new SortedList<int, PatternTreeNode>();				//规则树
		/// <summary>
		/// Node id to the roles resolved to that node; the inner key is (owner PatternId &lt;&lt;
		/// 32) + RoleIndex.
		/// </summary>
		public SortedList<int, SortedList<long, SemanticRole>> NodeSemanticRoles = new SortedList<int, SortedList<long, SemanticRole>>();

		/// <summary>
		/// Built in every constructor with this set as owner; Analyze clusters it and PKHierarchy
		/// reads it.
		/// </summary>
		public PatternClusterLattice ClusterLattice;				//规则集的概念格
		public KnowledgeSet KnowledgeSet = null;

		public SemanticPatternSet()
		{
			ClusterLattice = new PatternClusterLattice(this);
			this.PatternSequenceLattice.WarnEvent += new MindObject.WarningEventHandler(PatternSequenceLattice_WarnEvent);
		}
		/// <summary>
		/// The knowledge set's name later picks the database view, and its ontology is what
		/// ResolveOntology resolves against.
		/// </summary>
		public SemanticPatternSet(KnowledgeSet knowledgeset, string patterntype)
		{
			this.KnowledgeSet = knowledgeset;
			ClusterLattice = new PatternClusterLattice(this);
			PatternSequenceLattice.WarnEvent += new MindObject.WarningEventHandler(PatternSequenceLattice_WarnEvent);
			this.PatternType = patterntype;
		}
		/// <summary>
		/// Loads from the database at once. KnowledgeSet stays null here, so the default view is
		/// used and ResolveOntology resolves no nodes.
		/// </summary>
		public SemanticPatternSet(string architecture, string patterntype, string language)
		{
			ClusterLattice = new PatternClusterLattice(this);
			PatternSequenceLattice.WarnEvent += new MindObject.WarningEventHandler(PatternSequenceLattice_WarnEvent);
			this.PatternType = patterntype;
			this.Language = language;
			switch (language)
			{
				case "en":
					SpaceBetweenWords = true;
					break;
				default:
					break;
			}
			this.LoadDatabase(language);
		}


		#region ICollection

		/// <summary>
		/// Yields DictionaryEntry items of id and pattern in Hashtable order, not in enrollment
		/// order.
		/// </summary>
		IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.PatternIdHashtable.GetEnumerator();
		}

		int System.Collections.ICollection.Count
		{
			get
			{
				return this.PatternIdHashtable.Count;
			}
		}

		void System.Collections.ICollection.CopyTo(Array array, int index)
		{
		}

		bool System.Collections.ICollection.IsSynchronized
		{
			get { return PatternIdHashtable.IsSynchronized; }
		}

		object System.Collections.ICollection.SyncRoot
		{
			get { return PatternIdHashtable.SyncRoot; }
		}

		#endregion

		#region 基础操作
		/// <summary>
		/// Returns null when no enrolled pattern has a role with this conception.
		/// </summary>
		public RolePatterns GetRolePatterns(string role)
		{
			object obj = this.RolePatternsHashtable[role];
			if (obj == null)
				return null;
			return (RolePatterns)obj;
		}


		/// <summary>
		/// Each row holds pattern text, conception and an optional type name. The row index becomes
		/// the PatternId, so ids run from 0 to n-1 and a second call without Clear throws on id 0.
		/// Patterns whose role nodes stay unresolved are left out of the pattern tree.
		/// </summary>
		public void InitializePatterns(string[][] PatternsText)
		{
			for (int i = 0; i < PatternsText.GetLength(0); i++)
			{
				SemanticPattern pattern = new SemanticPattern(i, PatternsText[i][0], PatternsText[i][1], false);
				if (PatternsText[i].Length == 3)
					pattern.Type = SemanticPattern.PatternTypeFromString(PatternsText[i][2]);
				ResolveOntology(pattern, null);
				EnrollPattern(pattern);
			}
		}
		public SemanticPattern GetPatternById(int patternid)
		{
			object obj = this.PatternIdHashtable[patternid];
			if (obj == null)
				return null;
			return (SemanticPattern)obj;
		}


		/// <summary>
		/// Joins the right nodes' values with '-' to form the sequence key, e.g. NP, VP and PU give
		/// "NP-VP-PU", then matches the left node's value as the conception. rightnodes must not be
		/// empty.
		/// </summary>
		public SemanticPattern GetPattern(Node leftnode, INodeList rightnodes)
		{
			string rightpattenstring = rightnodes[0].Value;
			for (int i = 1; i < rightnodes.Count; i++)
				rightpattenstring += "-" + rightnodes[i].Value;
			return GetPattern(leftnode.Value, rightpattenstring);
		}
		/// <summary>
		/// Reads the list form of PatternAmbiguitiesList, which is present when EnableAmbiguity is
		/// on. Returns the first pattern in the list whose conception is equal, or null.
		/// </summary>
		public SemanticPattern GetPattern(string conception, string patternstring)
		{
			List<SemanticPattern> list = (List<SemanticPattern>)this.PatternAmbiguitiesList[patternstring];
			if (list == null)
				return null;
			for (int i = 0; i < list.Count; i++)
			{
				SemanticPattern pattern = (SemanticPattern)list[i];
				if (pattern.Conception == conception)
					return pattern;
			}
			return null;
		}

		
		/// <summary>
		/// Orders the table's patterns by stored priority through insertion. Scanning the result
		/// from its end, each new pattern goes just after the first entry against which PK reports
		/// Bigger, or is appended when there is none. Example: list [A] with pair (A above B)
		/// stored; PK(B, A) is Bigger, so B is inserted at index 1. Patterns with no stored pair
		/// keep Hashtable order.
		/// </summary>
		public List<SemanticPattern> GetActingPatterns(Hashtable patterns)
		{
			List<SemanticPattern> patternlist = new List<SemanticPattern>();
			IEnumerator e = patterns.GetEnumerator();
			while (e.MoveNext())
			{
				SemanticPattern pattern = (SemanticPattern)((DictionaryEntry)e.Current).Value;
				if (patternlist.Count == 0)
				{//第一个
					patternlist.Add(pattern);
				}
				else
				{
					int i = patternlist.Count - 1;
					for (; i >= 0; i--)
					{
						SemanticPattern.PKResult res = this.PK(pattern, patternlist[i].PatternId);
						if (res == SemanticPattern.PKResult.Bigger)
						{
							patternlist.Insert(i + 1, pattern);
							break;
						}
					}
					if (i == -1)//这个规则还不是最大的
					{
						patternlist.Add(pattern);
					}
				}
			}
			return patternlist;
		}
		/// <summary>
		/// Walks from the conception's node up through its parents and collects the lists stored
		/// under "node value-attribute name", nearest node first. E.g. a node [cat] under [animal]
		/// with attribute color looks up "[cat]-color" and then "[animal]-color". A conception
		/// without a node gives an empty list.
		/// </summary>
		public List<SemanticPattern> GetConceptionAttributePattern(Conception conception, ConceptionAttribute attribute)
		{
			List<SemanticPattern> attributepatternlist = new List<SemanticPattern>();//保存某一概念属性的规则集合
			for (Node node = conception.Node; node != null; node = node.Parent)
			{
				string conceptionattributestring = node.Value + "-" + attribute.Name;
				List<SemanticPattern> added = (List<SemanticPattern>)this.ConceptionAttributePatternHashtable[conceptionattributestring];
				if (added != null)
					attributepatternlist.AddRange(added);
			}
			return attributepatternlist;
		}
		
		/// <summary>
		/// Doubles single quotes so the value can sit inside an SQL string literal, e.g. O'Neil
		/// becomes O''Neil; null passes through.
		/// </summary>
		private static string QuoteSql(string value)
		{
			if (value == null)
				return null;
			return value.Replace("'", "''");
		}

		/// <summary>
		/// 指出规则是否已知，用于严格模式的规则注册，某一段文本的语义模式，GUID反算
		/// </summary>
		/// <param name="pattern"></param>
		/// <returns></returns>
		private bool ResolvePattern(SemanticPattern pattern)
		{
			SemanticPattern existed = GetPattern(pattern.Conception, pattern.ConceptionSequence);
			// Looks for another row with the same conception and pattern text; the id inequality
			// keeps the pattern's own row from matching itself.
			DataRow row = coSemanticPattern.GetDataRow(coSemanticPattern.PatternTableName, "(PatternId <> " + pattern.PatternId + ") AND ("
				+ "Conception='" + QuoteSql(pattern.Conception) + "') AND " + "(Pattern='" + QuoteSql(pattern.Pattern) + "')");
			// With no such row, the pattern's own row is updated to its current conception and
			// text, and true is returned.
			if (row == null)//是新的规则
			{
				coSemanticPattern.UpdateField("ChineseTreebank.SemanticPattern", "Conception='" + QuoteSql(pattern.Conception) + "', " +
					"Pattern='" + QuoteSql(pattern.Pattern) + "'",
					"PatternId=" + pattern.PatternId);
				return true;
			}
			else
			{
				// A matching row exists, so source rows that point at this pattern's id are
				// repointed to that row's id, this pattern is deleted, and false is returned.
				int PatternId = (int)row["PatternId"];
				bool res = coSemanticPattern.UpdateField("ChineseTreebank.SemanticPatternSource", "PatternId=" + PatternId, "PatternId=" + pattern.PatternId);
				coSemanticPattern.DeletePattern(pattern);
				return false;
			}
		}


		/// <summary>
		/// Adds the pattern to the base graph first and then to this set's tables in turn; the
		/// role-count and id checks throw before any table of this set is touched. Roles must
		/// already carry their nodes and attributes, because the role, tree and star indexes read
		/// them. PatternEnrolled is raised last.
		/// </summary>
		public void EnrollPattern(SemanticPattern pattern)
		{
			base.EnrollNode(pattern);
			// For Treebank sets the conception, role conceptions and attributes are rewritten
			// through Ontomap before the sequence key is read below.
			if (KnowledgeSet != null && KnowledgeSet.SetName == "Treebank")
			{
				MapOntology(pattern);											 //注意，要进行词库转换
			}
			if (pattern.Roles.Length < 2)											 //规则中的角色数目必须从2以上
				throw new Exception("Invalid Pattern, too few roles!'" + pattern + "'");
			if (this.PatternIdHashtable[pattern.PatternId] != null)				//规则id已经被占用
				throw new Exception("Pattern already exist in set!");

			if (pattern.Roles.Length > this.MaxPatternRolesNumber)
				this.MaxPatternRolesNumber = pattern.Roles.Length;

			this.Patterns.Add(pattern);
			this.PatternIdHashtable.Add(pattern.PatternId, pattern);
		
			//保存规则串和规则的Hash表
			try
			{
				// Non-ambiguous mode: a second pattern with the same sequence throws, and the
				// stored value is the pattern itself rather than a list.
				if (!this.EnableAmbiguity)
				{
					object m = this.PatternAmbiguitiesList[pattern.ConceptionSequence];
					if (m != null)
					{
						throw new Exception("Found duplicated pattern conception sequence '" + pattern.ConceptionSequence + "' with '"
							+ m + "' when enrolling pattern " + pattern);
					}
					PatternAmbiguitiesList.Add(pattern.ConceptionSequence, pattern);
				}
				else
				{
					// Ambiguous mode: patterns that share a sequence are collected in one list, in
					// enrollment order.
					List<SemanticPattern> list = (List<SemanticPattern>)PatternAmbiguitiesList[pattern.ConceptionSequence];
					if (list == null)
						list = new List<SemanticPattern>();
					PatternAmbiguitiesList[pattern.ConceptionSequence] = list;
					list.Add(pattern);
				}
			}
			catch (Exception e)
			{
				throw e;
			}

			//保存角色Node到RolePatterns的Hash表，并把规则加入角色Node对应的RolePatterns，以加速规则集中规则的检索
			for (int i = 0; i < pattern.Roles.Length; i++)
			{
				SemanticRole role = pattern.Roles[i];
				// A role node is recorded once per node id, however many patterns use it.
				if (role.Node != null && !this.PatternRoleNodes.ContainsKey(role.Node.Id))
					this.PatternRoleNodes.Add(role.Node.Id, role.Node);
				RolePatterns rolepatterns = GetRolePatterns(role.Conception);
				if (rolepatterns == null)
				{
					rolepatterns = new RolePatterns(role.Conception);
					try
					{
						this.RolePatternsHashtable.Add(role.Conception, rolepatterns);
					}
					catch (Exception e)
					{
						throw e;
					}
				}
				// The pattern is filed under the role's position i, so a role conception that
				// appears at two positions files the pattern in two position lists.
				List<SemanticPattern> rolein = rolepatterns.GetRoleInPatterns(i);
				rolein.Add(pattern);
			}
			//属性语义标记
			switch (pattern.Type)
			{
				// Reference and Frame patterns pair their core role's conception with each
				// slot-filler attribute. Relation patterns pair the first role's attribute with
				// the second role's conception, e.g. attribute X and conception Y give "X-Y".
				case SemanticPattern.PatternType.Reference://Conception:[陈世美]  指称		Pattern:[陈世美]  指称
				case SemanticPattern.PatternType.Frame://Conception:[与-#-NP-#1/P-#0/CD] 情景 Pattern:[与-#-NP-#1/P-#0/CD]
					AnalyzeConceptionAttribute(pattern);
					break;
				case SemanticPattern.PatternType.Relation://Conception:[症状] 关系 Pattern:[谁的-症状]
					{
						// Roles 0 and 1 always exist here, because a pattern with fewer than two
						// roles has already thrown.
						string conceptionattributestring = (string)pattern.Roles[0].Attribute + "-" + (string)pattern.Roles[1].Conception;
						List<SemanticPattern> attribute_conceptionlist = (List<SemanticPattern>)ConceptionAttributePatternHashtable[conceptionattributestring];
						if (attribute_conceptionlist == null)
						{
							attribute_conceptionlist = new List<SemanticPattern>();
							ConceptionAttributePatternHashtable.Add(conceptionattributestring, attribute_conceptionlist);
						}
						attribute_conceptionlist.Add(pattern);
					}
					break;
			}
			//插入规则树
			InsertPatternTree(pattern);
			//规则星索引
			IndexPatternStar(pattern);
			List<SemanticPattern> patternlist = null;
			if (PatternDictionary.ContainsKey(pattern.Conception))
				patternlist = PatternDictionary[pattern.Conception];
			else
			{
				patternlist = new List<SemanticPattern>();
				PatternDictionary.Add(pattern.Conception, patternlist);
			}
			patternlist.Add(pattern);
			//上报
			if (PatternEvent != null)
				PatternEvent(this, new PatternEventArgs(pattern, PatternEventArgs.SemanticPatternEventType.PatternEnrolled));
		}
		/// <summary>
		/// 求精关系定义
		/// </summary>
		/// <param name="original"></param>
		/// <param name="refined"></param>
		public void RefinePattern(SemanticPattern original, SemanticPattern refined)
		{
			// Draws an edge from refined to original through the refine relation node;
			// GetPatternRefine finds that same edge from the original's side as an incoming edge.
			if (original == null || refined == null)
				throw new ArgumentNullException();
			Edge.ConnectNode(refined, Context.SpecialNodes.RelationNodePatternRefine, original);
			//这里有个规则求精问题，进行新规则入库时必须调用本方法；在从库中调出时，系统会自行调用此方法进行运行时的规则产生和求精。
		}
		/// <summary>
		/// 获取两个规则的求精关系
		/// </summary>
		/// <param name="original"></param>
		/// <param name="refined"></param>
		/// <returns></returns>
		public Edge GetPatternRefine(SemanticPattern original, SemanticPattern refined)
		{
			return original.GetEdge(Context.SpecialNodes.RelationNodePatternRefine, Edge.EdgeDirection.Incoming, refined);
		}
		/// <summary>
		/// 计算带一个有面积的概念和有多个属性的规则
		/// </summary>
		/// <param name="pattern"></param>
		private void AnalyzeConceptionAttribute(SemanticPattern pattern)
		{
			//一个一元概念，必须要求它
			try
			{
				// CoreRole must be a valid role index or the lookup throws. Only SlotFiller roles
				// produce keys, so a pattern without them adds nothing.
				string conception = pattern.Roles[pattern.CoreRole].Conception;
				for (int j = 0; j < pattern.Roles.Length; j++)
				{ //循环计算规则中的属性角色个数
					if (pattern.Roles[j].RoleType == SemanticRole.SemanticRoleType.SlotFiller)
					{//这是一个语义槽属性
						string conceptionattributestring = conception + "-" + (string)pattern.Roles[j].Attribute;
						List<SemanticPattern> attribute_patternlist = (List<SemanticPattern>)ConceptionAttributePatternHashtable[conceptionattributestring];
						if (attribute_patternlist == null)
						{
							attribute_patternlist = new List<SemanticPattern>();
							ConceptionAttributePatternHashtable.Add(conceptionattributestring, attribute_patternlist);
						}
						attribute_patternlist.Add(pattern);
					}
				}
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Rebuilds FrameLattice from scratch out of the Frame patterns, in enrollment order.
		/// Enrollment does not run it, so it has to be called again after patterns change.
		/// </summary>
		public void AnalyzeFrames()
		{
			FrameLattice.Clear();
			for (int i = 0; i < Patterns.Count; i++)
			{
				if (Patterns[i].Type == SemanticPattern.PatternType.Frame)
					AnalyzeFrame(Patterns[i]);
			}
		}
		/// <summary>
		/// Frames are shared per core-role conception: the first Frame pattern creates the frame,
		/// and later ones add their slot-filler roles to it. When the pattern has no conception
		/// node, the frame takes the pattern's conception string instead.
		/// </summary>
		private void AnalyzeFrame(SemanticPattern pattern)
		{
			//一个一元概念，必须要求它
			string conception = pattern.Roles[pattern.CoreRole].Conception;
			Frame frameNode = null;
			if (FrameLattice[conception] == null)
			{
				frameNode = new Frame(pattern.ConceptionNode);
				if (frameNode.Node == null)//本体中没有
					frameNode.Conception = pattern.Conception;
				FrameLattice.InsertFrame(frameNode);
			}
			else
				frameNode = (Frame)FrameLattice[conception].Value;
			for (int j = 0; j < pattern.Roles.Length; j++)//循环计算规则中的属性角色个数
			{
				if (pattern.Roles[j].RoleType == SemanticRole.SemanticRoleType.SlotFiller)//这是一个语义槽属性
				{
					frameNode.EnrolleAttribute(pattern.Roles[j]);
				}
			}
		}
		/// <summary>
		/// In ambiguous mode a pattern whose sequence has no list throws, and the sequence key is
		/// dropped once its list becomes empty. In non-ambiguous mode the sequence key is removed
		/// outright. Of the tables, only the sequence index, the id table and the pattern tree are
		/// updated here.
		/// </summary>
		public void RemovePattern(SemanticPattern pattern)
		{
			if (this.EnableAmbiguity)
			{
				List<SemanticPattern> list = (List<SemanticPattern>)PatternAmbiguitiesList[pattern.ConceptionSequence];
				if (list == null) throw new Exception("Pattern:'" + pattern + "'在PatternSet中不存在!");
				list.Remove(pattern);
				if (list.Count == 0)
					this.PatternAmbiguitiesList.Remove(pattern.ConceptionSequence);
			}
			else
				this.PatternAmbiguitiesList.Remove(pattern.ConceptionSequence);
			this.PatternIdHashtable.Remove(pattern.PatternId);
			RevovePatternFromPatternTree(pattern);
			if (PatternEvent != null)
				PatternEvent(this, new PatternEventArgs(pattern, PatternEventArgs.SemanticPatternEventType.PatternRemoved));
		}
		#endregion
		#region 规则优先级对操作
		/// <summary>
		/// Returns the live table and not a copy, so a caller's changes show up in PK.
		/// </summary>
		public Hashtable DumpPatternPK()
		{
			return this.PatternPK;
		}
		/// <summary>
		/// Replaces the whole table; its keys must follow the (above &lt;&lt; 32) + below encoding
		/// that PK reads.
		/// </summary>
		public void ReadPatternPK(Hashtable pk)
		{
			this.PatternPK = pk;
		}
		/// <summary>
		/// Removes the pair that has upper above lower; a missing pair is ignored.
		/// </summary>
		public void DeletePatternPK(SemanticPattern lower, SemanticPattern upper)
		{
			long keyhash = ((long)upper.PatternId << 32) + lower.PatternId;
			if (this.PatternPK[keyhash] != null)
				this.PatternPK.Remove(keyhash);
		}
		#endregion
		/// <summary>
		/// 为参与规则建立规则星索引
		/// 注意：算法要顺序考虑规则星的边＝规则树从根到叶的路径
		/// </summary>
		/// <param name="pattern"></param>
		private void IndexPatternStar(SemanticPattern pattern)
		{
			// AnalyzeSemanticStar adds star edges only to Relation and Relational patterns whose
			// three roles resolved, so other patterns are not indexed.
			if (pattern.StarEdges == null)
				return;
			PatternStarIndexNode patternstarindex = null;
			if (this.PatternStarCenters.ContainsKey(pattern.StarCenter.Ego.Id))
			{//本节点已有星索引根节点
				patternstarindex = this.PatternStarCenters[pattern.StarCenter.Ego.Id];
			}
			else
			{
				patternstarindex = new PatternStarIndexNode();
				this.PatternStarCenters.Add(pattern.StarCenter.Ego.Id, patternstarindex);
			}

			//这个返回值肯定是某一规则的规则星的头部边索引的PatternStarIndexNode，这个规则一定已经执行了规则星的扩展
			//在扩展中，为所有规则星的边建立了索引结点，在这里可以直接进行索引节点的提取。所以不会出现空指针。
			PatternStarIndexNode placed = GetPatternStarIndexNode(patternstarindex,
				patternstarindex.Children,
				pattern.StarEdges,
				0,
				pattern.StarCenter,
				true);//顺序创建
			// The index node at the end of the edge path can hold several patterns that share that
			// path.
			if (placed.Patterns == null)
				placed.Patterns = new List<SemanticPattern>();
			placed.Patterns.Add(pattern);
		}
		/// <summary>
		/// Descends one index level per edge, in order. Each level is keyed by Edge.MakeEdgeKey of
		/// the edge's Ego id and the Ego id of its other end as seen from center. With
		/// createIfNotExist false a missing level returns null; otherwise the level is created with
		/// Parent and Edge set. Returns the node for the last edge, so edges must not be empty.
		/// </summary>
		public PatternStarIndexNode GetPatternStarIndexNode(PatternStarIndexNode parent,
			SortedList<long, PatternStarIndexNode> patternstarindex,
			List<Edge> edges,
			int currentedge,
			Node center,
			bool createIfNotExist)//顺序创建
		{
			PatternStarIndexNode nextlevel = null;
			/*以edges数组的第一项为例，从 center开始扩展*/
			Edge edge = edges[currentedge];
			Node otherend = edge.GetOtherEnd(center);
			long edgekey = Edge.MakeEdgeKey(edge.Ego.Id, otherend.Ego.Id);
			if (patternstarindex.ContainsKey(edgekey))
				nextlevel = patternstarindex[edgekey];
			else if (createIfNotExist)
			{
				nextlevel = new PatternStarIndexNode();
				nextlevel.Parent = parent;
				nextlevel.Edge = edge;
				patternstarindex.Add(edgekey, nextlevel);
			}
			else
				return null;//一条路径已被中止
			//最后一条边登记
			if (currentedge == edges.Count - 1)
				return nextlevel;
			return GetPatternStarIndexNode(nextlevel,
				nextlevel.Children,
				edges,
				currentedge + 1,
				center,
				createIfNotExist);
		}
		//查找某一节点或其父概念是否是规则的角色节点
		public Node GetRoleNode(Node node)
		{
			// Returns the first node, going up from the given one through its parents, whose id is
			// in PatternRoleNodes; reaching the top without a match throws.
			Node parent = node;
			while (parent != null)
			{
				if (PatternRoleNodes.ContainsKey(parent.Id))
					return parent;
				parent = parent.Parent;
			}
			throw new Exception("Impossible!");

		}
		/// <summary>
		/// A tree node is pruned only when it holds no patterns and has no children. In
		/// non-ambiguous mode its Pattern field is cleared.
		/// </summary>
		private void RevovePatternFromPatternTree(SemanticPattern pattern)
		{
			// The node is looked up without creating any, so a pattern that is not in the tree is
			// ignored.
			PatternTreeNode patterntreenode = GetPatternTreeNode(pattern);
			if (patterntreenode != null)
			{
				if (this.EnableAmbiguity)
				{
					patterntreenode.AmbiguousPatterns.Remove(pattern);
					if ((patterntreenode.AmbiguousPatterns.Count == 0) && (patterntreenode.Children.Count == 0))
						RemovePatternTreeNode(patterntreenode);
				}
				else
				{
					patterntreenode.Pattern = null;
					if (patterntreenode.Children.Count == 0)
						RemovePatternTreeNode(patterntreenode);
				}
			}
		}
		public event PatternTreeNode.PatternTreeNodeEventHandler PatternTreeNodeEvent;

		/// <summary>
		/// After removing a node, empty ancestors (no children, no patterns) are removed one by one
		/// up to the root entry in PatternTree.
		/// </summary>
		private void RemovePatternTreeNode(PatternTreeNode treenode)
		{
			// A node without a Parent is a root, and it is removed from PatternTree by its node
			// id.
			if (treenode.Parent == null)
			{
				PatternTree.Remove(treenode.Node.Id);
				if (PatternTreeNodeEvent != null && !InProgram)
					PatternTreeNodeEvent(this, treenode, PatternTreeNode.PatternTreeNodeEventType.Remove);
				return;
			}
			treenode.Parent.Children.Remove(treenode.Node.Id);
			if (PatternTreeNodeEvent != null && !InProgram)
				PatternTreeNodeEvent(this, treenode, PatternTreeNode.PatternTreeNodeEventType.Remove);
			if (treenode.Parent.Children.Count == 0 && treenode.Parent.Pattern == null && treenode.Parent.AmbiguousPatterns.Count == 0)
				RemovePatternTreeNode(treenode.Parent);
		}
		private void InsertPatternTree(SemanticPattern pattern)
		{
			string conception = pattern.Roles[0].Conception;
			if (PatternType == "Treebank" && conception == "P")
				conception = "P@" + pattern.PatternId + "/0";
			PatternTreeNode concentionNode = null;
			// A pattern with any role lacking a node is not placed in the tree, and the method
			// returns without error.
			for (int j = 0; j < pattern.Roles.Length; j++)
				if (pattern.Roles[j].Node == null)
					return;
			Node node = pattern.Roles[0].Node;
			// The first role's node id picks the root and each later role picks a child by node
			// id, so patterns with the same leading node path share tree nodes. Example: roles on
			// nodes 4, 9 and 2 end at node 2, under node 9, under root 4.
			if (this.PatternTree.ContainsKey(node.Id))
			{
				concentionNode = (PatternTreeNode)this.PatternTree[node.Id];
			}
			else
			{
				concentionNode = new PatternTreeNode(node);
				this.PatternTree.Add(node.Id, concentionNode);
			}
			PatternTreeNode treenode = GetPatternTreeNode(concentionNode, pattern, 1, true);
			if (this.EnableAmbiguity)
			{
				treenode.AmbiguousPatterns.Add(pattern);
			}
			else
			{
				// Without ambiguity a tree node holds one pattern, and a second pattern on the
				// same node path throws.
				if (treenode.Pattern != null)
					throw new Exception("Duplicated pattern!");
				treenode.Pattern = pattern;
			}
		}
		#region 规则树操作
		/// <summary>
		/// Exact match only: each node's id must be a key at its level, with no parent lookup,
		/// unlike FindCandidatePatterns.
		/// </summary>
		public PatternTreeNode GetPatternTreeNode(INodeList nodelist)
		{
			if (this.PatternTree.ContainsKey(nodelist[0].Id))
				return GetPatternTreeNode(nodelist, 1, (PatternTreeNode)this.PatternTree[nodelist[0].Id]);
			else
				return null;
		}
		/// <summary>
		/// Follows nodelist from currentRole to its end and returns null at the first missing
		/// child.
		/// </summary>
		public PatternTreeNode GetPatternTreeNode(INodeList nodelist, int currentRole, PatternTreeNode parentNode)
		{
			PatternTreeNode treenode = null;
			if (parentNode.Children.ContainsKey(nodelist[currentRole].Id))
				treenode = (PatternTreeNode)parentNode.Children[nodelist[currentRole].Id];
			else
				return null;
			if (currentRole == nodelist.Count - 1)
				return treenode;//is treenode.goal!
			return GetPatternTreeNode(nodelist, currentRole + 1, treenode);
		}

		/// <summary>
		/// Looks up, without creating anything, the tree node where the pattern's role node path
		/// ends. Returns null when the first role has no node or has no root.
		/// </summary>
		public PatternTreeNode GetPatternTreeNode(SemanticPattern pattern)
		{
			if (pattern.Roles[0].Node == null)
				return null;
			PatternTreeNode conceptionnode;
			this.PatternTree.TryGetValue(pattern.Roles[0].Node.Id, out conceptionnode);
			if (conceptionnode == null)
				return null;
			return GetPatternTreeNode(conceptionnode, pattern, 1, false);
		}
		/// <summary>
		/// Walks or builds the branch for the roles from index onward; a role without a node ends
		/// the walk with null. Each new node raises an Insert event unless InProgram is set.
		/// </summary>
		private PatternTreeNode GetPatternTreeNode(PatternTreeNode parent, SemanticPattern pattern, int index, bool createWhenNotFound)
		{
			if (pattern.Roles[index].Node == null) return null;
			try
			{
				string conception = pattern.Roles[index].Conception;
				if (conception == "P" && PatternType == "Treebank")
					conception = "P@" + pattern.PatternId + "/" + index;
				PatternTreeNode treenode = null;
				if (parent.Children.ContainsKey(pattern.Roles[index].Node.Id))
				{//匹配关系
					treenode = (PatternTreeNode)parent.Children[pattern.Roles[index].Node.Id];
				}
				else
				{//不匹配的关系
					if (!createWhenNotFound)
						return null;
					treenode = new PatternTreeNode(pattern.Roles[index].Node);
					parent.Children.Add(pattern.Roles[index].Node.Id, treenode);
					treenode.Parent = parent;
					if (this.PatternTreeNodeEvent != null && !InProgram)
						PatternTreeNodeEvent(this, treenode, PatternTreeNode.PatternTreeNodeEventType.Insert);
				}
				if (index == pattern.Roles.Length - 1)
					return (PatternTreeNode)treenode;
				return GetPatternTreeNode(treenode, pattern, index + 1, createWhenNotFound);
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		#endregion
		/// <summary>
		/// 清除规则库
		/// </summary>
		public void Clear()
		{
			// Empties the pattern tables and the base graph. EnableAmbiguity,
			// MaxPatternRolesNumber, the cached database accessor and the collocation and conflict
			// sets are kept, and PatternSequences is emptied only by BuildPatternLattice.
			this.Patterns.Clear();
			this.ConceptionAttributePatternHashtable.Clear();
			this.PatternAmbiguitiesList.Clear();
			this.PatternIdHashtable.Clear();
			this.PatternPK.Clear();
			this.RolePatternsHashtable.Clear();
			this.PatternStarCenters.Clear();
			this.PatternTree.Clear();
			this.FrameLattice.Clear();
			this.ClusterLattice.Clear();
			this.PatternDictionary.Clear();
			this.PatternRoleNodes.Clear();
			this.PatternRefinement.Clear();
			this.NodeSemanticRoles.Clear();
			base.Clear();
		}
		/// <summary>
		/// Each row adds a pair with PatternHigh above PatternLow; a pair that is already present
		/// makes Hashtable.Add throw.
		/// </summary>
		private void BuildRulePKTable(DataSet ds)
		{
			for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
			{
				DataRow row = ds.Tables[0].Rows[i];
				EnrollPKPair((int)row["PatternHigh"], (int)row["PatternLow"]);
			}
		}
		/// <summary>
		/// Packs prior into the high and post into the low 32 bits, e.g. 2 and 7 give 8589934599.
		/// Adding a pair that is already present is caught and has no effect.
		/// </summary>
		public void SetPatternSequence(int prior, int post)
		{
			long sequencekey = prior;
			sequencekey <<= 32;
			sequencekey += post;
			try
			{
				PatternSequences.Add(sequencekey, sequencekey);
			}
			catch (ArgumentException e)
			{
				string msg = e.Message;
			}
		}
		/// <summary>
		/// 从规则序中获取两规则的优先级关系
		/// </summary>
		/// <param name="first"></param>
		/// <param name="competent"></param>
		/// <returns></returns>
		public SemanticPattern.PKResult GetPatternSequence(int first, int competent)
		{
			// A stored pair with first in the high half reports Smaller, the reverse pair Bigger,
			// and neither NoRelation; this is the same convention as PK.
			long patternpkkey = first;
			patternpkkey <<= 32;
			patternpkkey += competent;
			if (this.PatternSequences[patternpkkey] != null) return SemanticPattern.PKResult.Smaller;
			patternpkkey = competent;
			patternpkkey <<= 32;
			patternpkkey += first;
			if (this.PatternSequences[patternpkkey] != null) return SemanticPattern.PKResult.Bigger;
			return SemanticPattern.PKResult.NoRelation;
		}
		public void EnrollPKPair(int above, int below)
		{
			long patternpkkey = above;
			patternpkkey <<= 32;
			patternpkkey += below;
			PatternPK.Add(patternpkkey, patternpkkey);
		}
		/// <summary>
		/// Uses the cluster lattice rather than stored pairs: pattern being a child of competent
		/// gives Smaller, and the reverse gives Bigger.
		/// </summary>
		public SemanticPattern.PKResult PKHierarchy(SemanticPattern pattern, SemanticPattern competent)
		{
			if (ClusterLattice.IsChildOf(pattern.PatternId, competent.PatternId))
				return SemanticPattern.PKResult.Smaller;
			if (ClusterLattice.IsChildOf(competent.PatternId, pattern.PatternId))
				return SemanticPattern.PKResult.Bigger;
			return SemanticPattern.PKResult.NoRelation;
		}
		/// <summary>
		/// A stored pair decides first. Otherwise roles are compared position by position: equal
		/// nodes are skipped, a position where either node is missing needs equal conceptions, and
		/// Is in one direction gives -1 or 1. All differing positions must agree in direction, else
		/// it throws; no differing position also throws. The result is stored through EnrollPKPair
		/// so that PK returns it later. Positions follow pattern's role count, so competent needs
		/// at least as many roles.
		/// </summary>
		private SemanticPattern.PKResult PKHierarchyOld(SemanticPattern pattern, SemanticPattern competent)
		{
			if (pattern == competent)
				return SemanticPattern.PKResult.NoRelation;
			SemanticPattern.PKResult res = PK(pattern, competent.PatternId);
			if (res != SemanticPattern.PKResult.NoRelation)
				return res;
			int refinesequence = 0;
			for (int j = 0; j < pattern.Roles.Length; j++)
			{
				int seq = 0;
				Node patternnode = pattern.Roles[j].Node;
				Node competentnode = competent.Roles[j].Node;
				if (patternnode == null || competentnode == null)
				{
					if (pattern.Roles[j].Conception != competent.Roles[j].Conception)
						return SemanticPattern.PKResult.NoRelation;
					//如果都是NULL就算相等
				}
				else
				{
					if (competentnode == patternnode)
						continue;
					if (patternnode.Is(competentnode))
						seq = -1;
					else if (competentnode.Is(patternnode))
						seq = 1;
					else
						return SemanticPattern.PKResult.NoRelation;
					if (refinesequence != 0 && seq != refinesequence)//错误检查：某一节点只能出现一种继承序
					{ //举例：[D-[不-是-dispute]-[not-be-争议]]，此例中就出现了规则继承错误，这个必须借助本体对词的关系的确定来解决；
						string errorlog = "同一组节点的不同概念序列组合适用的模式发生了序列交错!PatterIDs=" + pattern + ":" + competent;
						throw new Exception(errorlog);
					}
					refinesequence = seq;

				}
			}
			// Direction -1 stores pattern above competent, which PK reports as Smaller for
			// pattern; direction 1 stores the reverse and reports Bigger.
			if (refinesequence == -1)
			{
				EnrollPKPair(pattern.PatternId, competent.PatternId);
				return SemanticPattern.PKResult.Smaller;
			}
			else if (refinesequence == 0)
			{
				throw new Exception("impossible");
			}
			EnrollPKPair(competent.PatternId, pattern.PatternId);
			return SemanticPattern.PKResult.Bigger;
		}

		/// <summary>
		/// A pair with pattern above competent gives Smaller, and the reverse gives Bigger.
		/// Example: after EnrollPKPair(5, 3), PK on pattern 5 with 3 finds key 21474836483 and
		/// returns Smaller, while PK on pattern 3 with 5 returns Bigger. The low id is added as an
		/// int, so the encoding holds for non-negative ids.
		/// </summary>
		public SemanticPattern.PKResult PK(SemanticPattern pattern, int competent)
		{
			long patternpkkey = pattern.PatternId;
			patternpkkey <<= 32;
			patternpkkey += competent;
			if (this.PatternPK[patternpkkey] != null)
				return SemanticPattern.PKResult.Smaller;
			patternpkkey = competent;
			patternpkkey <<= 32;
			patternpkkey += pattern.PatternId;
			if (this.PatternPK[patternpkkey] != null)
				return SemanticPattern.PKResult.Bigger;
			return SemanticPattern.PKResult.NoRelation;
		}

		#region 优先规则查询
		/// <summary>
		/// Scans every pair. Smaller returns the patterns stored below the given one, Bigger those
		/// stored above it, and NoRelation an empty list. An id that is not in PatternIdHashtable
		/// adds null to the list.
		/// </summary>
		public List<SemanticPattern> GetContextPattern(SemanticPattern pattern, SemanticPattern.PKResult pk)
		{
			List<SemanticPattern> patterns = new List<SemanticPattern>();
			IEnumerator e = PatternPK.GetEnumerator();
			while (e.MoveNext())
			{
				long pkkey = (long)((DictionaryEntry)e.Current).Key;
				switch (pk)
				{
					case SemanticPattern.PKResult.Smaller://FirstInitiative:
						if ((pkkey >> 32) == pattern.PatternId)
						{ //二进制表左移32位反算就是高序位
							int below = (int)pkkey;
							SemanticPattern competent = GetPatternById(below);
							patterns.Add(competent);
						}
						break;
					case SemanticPattern.PKResult.Bigger:// FirstSubmissive:
						if ((int)pkkey == pattern.PatternId)
						{
							int above = (int)(pkkey >> 32);
							SemanticPattern competent = GetPatternById(above);
							patterns.Add(competent);
						}
						break;
					case SemanticPattern.PKResult.NoRelation:
						break;
				}
			}
			return patterns;
		}
		//寻找模式名和概念中某一关键字匹配的所有模式
		public List<SemanticPattern> SearchPattern(string keyword)
		{
			// Substring match on pattern text or conception with the culture-sensitive string
			// IndexOf; an empty keyword matches every pattern.
			List<SemanticPattern> patternlist = new List<SemanticPattern>();
			for (int i = 0; i < Patterns.Count; i++)
			{
				SemanticPattern pattern = (SemanticPattern)Patterns[i];
				if (pattern.Pattern.IndexOf(keyword) != -1 || pattern.Conception.IndexOf(keyword) != -1)
					patternlist.Add(pattern);
			}
			return patternlist;
		}
		#endregion
		/// <summary>
		/// 从数据库读取语法规则和语义规则
		/// </summary>

		public void LoadFromDatabase()
		{
			// InProgram mutes tree events for the whole reload. The patterns of PatternType are
			// enrolled and Analyze runs. Treebank sets then load the ontology map, collocations,
			// conflicts, refinements and priority pairs, and with ambiguity on, possibilities are
			// computed last.
			InProgram = true;
			Clear();
			DsSemanticPattern dsSemanticPattern = new DsSemanticPattern();
			int i = coSemanticPattern.GetPatterns(dsSemanticPattern, PatternType, null);
			LoadFromDataSet(dsSemanticPattern);
			Analyze();
			if (this.KnowledgeSet != null)
				switch (KnowledgeSet.SetName)
				{
					case "Treebank":
						_ontomap = new CTB(this.KnowledgeSet).GetPOSConceptionHashtable();
						if (CollocationSet == null) CollocationSet = new PatternCollocationSet(this);
						CollocationSet.LoadDatabase();
						if (ConflictSet == null) ConflictSet = new PatternConflictSet();
						ConflictSet.LoadDatabase();
						LoadRefinement();
						LoadPatternPK();
						break;
					case "订餐小秘书":
						break;
				}
			if (EnableAmbiguity)
				CalculatePossibilities();
			InProgram = false;
		}
		/// <summary>
		/// 从数据库读取pattern的优先规则
		/// </summary>
		private void LoadPatternPK()
		{
			// Priority pairs come from SemanticPatternPK. A PatternLattice is then loaded for the
			// set PatternManager holds, and any error from that load is caught and dropped.
			DataSet ds = new DataSet();
			int i = coSemanticPattern.FillDataSet("SemanticPatternPK", ds);
			BuildRulePKTable(ds);
			//使用优先级构造规则集的格
			PatternLattice pl = new PatternLattice(KnowledgeBase.Reference.PatternManager.AllSemanticPatternSet);
			try
			{
				pl.LoadDatabase();
			}
			catch (Exception e)
			{
				string msg = e.Message;
			}
		}
		#region 本体映射
		/// <summary>
		/// 映射本体
		/// </summary>
		private void MapOntology()
		{
			// Applies the per-pattern mapping to every pattern in the id table, in Hashtable
			// order.
			IDictionaryEnumerator e = this.PatternIdHashtable.GetEnumerator();
			while (e.MoveNext())
			{
				SemanticPattern pattern = (SemanticPattern)e.Value;
				try
				{
					MapOntology(pattern);
				}
				catch (Exception exp)
				{
					throw exp;
				}
			}
		}

		private Hashtable _ontomap = null;
		private Hashtable Ontomap
		{
			get { return _ontomap; }
		}
		/// <summary>
		/// A string is mapped only when its first character's type is SholllkLatin; the node field
		/// then takes the Ontomap entry, null when there is none, and the string is replaced by the
		/// node's value when one is found. Each checked string must be non-empty.
		/// RebuildPatternString refreshes the text forms after the replacements.
		/// </summary>
		private void MapOntology(SemanticPattern pattern)
		{
			if (Utility.GetCharType((char)(pattern.Conception[0])) == SliceType.SholllkLatin)
			{
				pattern.ConceptionNode = (Node)this.Ontomap[pattern.Conception];
				if (pattern.ConceptionNode != null)
					pattern.Conception = pattern.ConceptionNode.Value;
			}
			for (int i = 0; i < pattern.Roles.Length; i++)
			{
				SemanticRole role = pattern.Roles[i];
				if (Utility.GetCharType((char)(role.Conception[0])) == SliceType.SholllkLatin)
				{
					role.Node = (Node)this.Ontomap[role.Conception];
					if (role.Node != null)
						role.Conception = role.Node.Value;
				}
				if (Utility.GetCharType((char)(role.Attribute[0])) == SliceType.SholllkLatin)
				{
					role.AttributeNameNode = (Node)this.Ontomap[role.Attribute];
					if (role.AttributeNameNode != null)
						role.Attribute = role.AttributeNameNode.Value;
				}
			}
			pattern.RebuildPatternString();//更新内存表述
		}
		#endregion
		/// <summary>
		/// 从数据库读取规则求精关系
		/// </summary>
		private void LoadRefinement()
		{
			// Each row names two patterns by conception and conception sequence, trimmed of
			// trailing blanks; rows where either pattern is not found are skipped. GetPattern
			// needs the list form, which is present because Treebank sets enable ambiguity.
			DataSet ds = new DataSet();
			coSemanticPattern.FillDataSet("ChineseTreebank.SemanticPatternRefine", ds);
			for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
			{
				DataRow row = ds.Tables[0].Rows[i];
				string originalleft = ((string)row["OriginalPatternLeft"]).TrimEnd();
				string originalright = ((string)row["OriginalPatternRight"]).TrimEnd();
				string refinedleft = ((string)row["RefinedPatternLeft"]).TrimEnd();
				string refinedright = ((string)row["RefinedPatternRight"]).TrimEnd();
				SemanticPattern original = GetPattern(originalleft, originalright);
				SemanticPattern refined = GetPattern(refinedleft, refinedright);
				if (original != null && refined != null)
					RefinePattern(original, refined);
			}
		}
		/// <summary>
		/// 从数据集读取规则
		/// </summary>
		/// <param name="ds"></param>
		public void LoadFromDataSet(DsSemanticPattern ds)
		{
			// Every row is parsed, which also records its resolved roles in NodeSemanticRoles, but
			// only rows with a non-blank conception are enrolled.
			for (int i = 0; i < ds.SemanticPatternView.Rows.Count; i++)
			{
				DsSemanticPattern.SemanticPatternViewRow row = (DsSemanticPattern.SemanticPatternViewRow)ds.SemanticPatternView.Rows[i];
				SemanticPattern pattern = RetrieveSemanticPattern(row);
				if (row.Conception.TrimEnd().Length != 0)
					EnrollPattern(pattern);
			}
		}
		private SemanticPattern RetrieveSemanticPattern(DsSemanticPattern.SemanticPatternViewRow row)
		{
			bool issentence = !row.IsIsSentenceNull() && row.IsSentence;
			SemanticPattern pattern = new SemanticPattern(row.PatternId, row.Pattern.TrimEnd(), row.Conception.TrimEnd(), issentence);
			if (!(row["Type"] is DBNull))
				pattern.Type = SemanticPattern.PatternTypeFromString(((string)row["Type"]).TrimEnd());
			// PatternXml, when present, is applied before the Nodes column is checked against the
			// role count.
			if (!row.IsPatternXmlNull())
				XmlSemanticPattern.XmlToSemanticPattern(pattern, row.PatternXml);
			if (!(row["Example"] is DBNull))
				pattern.Example = ((string)row["Example"]).TrimEnd();
			if (!(row["PatternType"] is DBNull))
				pattern.PatternLevel = ((string)row["PatternType"]).TrimEnd();
			if (!row.IsIsTransitiveNull())
				pattern.IsTransitive = row.IsTransitive;
			if (!row.IsCoreNull())
				pattern.CoreRole = row.Core;
			// A null IsSentence ends up true, replacing the false that was passed to the
			// constructor.
			if (row.IsIsSentenceNull())
				pattern.IsSentence = true;
			else
				pattern.IsSentence = row.IsSentence;
			string[] nodesstrings = null;
			if (!row.IsNodesNull())
			{
				// Nodes holds one ontology node id per role joined by '-', e.g. "12-40-7" for
				// three roles; any other count throws.
				nodesstrings = row.Nodes.TrimEnd().Split('-');
				if (nodesstrings.Length != pattern.Roles.Length)
					throw new Exception("Wrong Nodes!");
			}
			// Roles are resolved before AnalyzeSemanticStar, which needs their nodes.
			ResolveOntology(pattern, nodesstrings);
			AnalyzeSemanticStar(pattern);
			return pattern;
		}
		/// <summary>
		/// 建立规则的语义星
		/// </summary>
		/// <param name="pattern"></param>
		private void AnalyzeSemanticStar(SemanticPattern pattern)
		{
			// Relation patterns get one star edge from the [A] (or [主体]) role to the [B] (or [客体])
			// role through the [关系] role's node. If any of the three cannot be resolved to a node,
			// no star is built. Frame patterns get one edge constructor from the core role to each
			// SlotFiller role. A pattern with a [关系] role is typed Relational as its roles are read.
			switch (pattern.Type)
			{
				case SemanticPattern.PatternType.Relational:
				case SemanticPattern.PatternType.Relation:
					SemanticPattern.AttributePattern attributepattern = new SemanticPattern.AttributePattern();
					attributepattern.RelationRole = new Semantics.GraphGrammar.Element(pattern.GetSemanticRole("[关系]"));
					SemanticRole outgoingrole = pattern.GetSemanticRole("[A]");
					if (outgoingrole == null)
						outgoingrole = pattern.GetSemanticRole("[主体]");
					attributepattern.OutgoingRole = new Semantics.GraphGrammar.Element(outgoingrole);
					SemanticRole incomingrole = pattern.GetSemanticRole("[B]");
					if (incomingrole == null)
						incomingrole = pattern.GetSemanticRole("[客体]");
					attributepattern.IncomingRole = new Semantics.GraphGrammar.Element(incomingrole);
					if (attributepattern.OutgoingRole.ExplicitRole == null || attributepattern.OutgoingRole.ExplicitRole.Node == null
						|| attributepattern.IncomingRole.ExplicitRole == null || attributepattern.IncomingRole.ExplicitRole.Node == null
						|| attributepattern.RelationRole.ExplicitRole == null || attributepattern.RelationRole.ExplicitRole.Node == null)
						return;
					pattern.AttributePatterns.Add(attributepattern);
					// New nodes carry the role values, with Ego pointing at the ontology nodes;
					// the star index keys on those Ego ids.
					Node outgoing = new Node(attributepattern.OutgoingRole.ExplicitRole.Node.Value);
					outgoing.Ego = attributepattern.OutgoingRole.ExplicitRole.Node;
					Node incoming = new Node(attributepattern.IncomingRole.ExplicitRole.Node.Value);
					incoming.Ego = attributepattern.IncomingRole.ExplicitRole.Node;
					Edge staredge = Edge.ConnectNode(outgoing, attributepattern.RelationRole.ExplicitRole.Node, incoming);
					if (pattern.StarEdges == null)
						pattern.StarEdges = new List<Edge>();
					pattern.StarEdges.Add(staredge);
					// The outgoing end is the star center, so IndexPatternStar files the pattern
					// under the outgoing role's ontology node id.
					pattern.StarCenter = outgoing;
					break;
				case SemanticPattern.PatternType.Frame:
					pattern.GraphGrammar = new Semantics.GraphGrammar();
					for (int i = 0; i < pattern.Roles.Length; i++)
					{
						SemanticRole role = pattern.Roles[i];
						if (role.RoleType == SemanticRole.SemanticRoleType.SlotFiller)
						{
							Semantics.GraphGrammar.EdgeConstructor constructor = new Semantics.GraphGrammar.EdgeConstructor();
							// Each constructor runs from the core role to one slot filler.
							constructor.Outgoing.ExplicitRole = pattern.Roles[pattern.CoreRole];
							constructor.Outgoing.Type = Semantics.GraphGrammar.Element.ElementType.Explicit;
							constructor.Incoming.ExplicitRole = role;
							constructor.Incoming.Type = Semantics.GraphGrammar.Element.ElementType.Explicit;
							if (pattern.GraphGrammar.Edges == null)
								pattern.GraphGrammar.Edges = new List<Semantics.GraphGrammar.EdgeConstructor>();
							pattern.GraphGrammar.Edges.Add(constructor);
						}
					}
					break;
			}
		}
		/// <summary>
		/// 把规则的概念和角色解析到本体节点
		/// </summary>
		/// <param name="pattern"></param>
		/// <param name="nodesstrings"></param>
		private void ResolveOntology(SemanticPattern pattern, string[] nodesstrings)
		{
			// Without a knowledge set ontology nothing is resolved and the role nodes are left as
			// they were.
			Pyramid.Graph ontology = null;
			if (KnowledgeSet != null)
				ontology = KnowledgeSet.Ontology;
			if (ontology != null)
			{
				pattern.ConceptionNode = ontology.ResolveNode(pattern.Conception);
				for (int i = 0; i < pattern.Roles.Length; i++)
				{
					SemanticRole role = pattern.Roles[i];
					// Attribute nodes are always resolved by name. Role nodes are resolved by id
					// from Nodes when it is given, else by the role's conception.
					role.AttributeNameNode = ontology.ResolveNode(pattern.Roles[i].Attribute);
					if (nodesstrings != null)
					{
						// Convert.ToInt32 throws FormatException on a non-numeric id.
						int nodeid = Convert.ToInt32(nodesstrings[i]);
						role.Node = ontology.ResolveNode(nodeid);
					}
					else
						role.Node = ontology.ResolveNode(pattern.Roles[i].Conception);
					if (role.Node != null)
						StoreSemanticRole(role);
				}
			}
		}
		private void StoreSemanticRole(SemanticRole semanticrole)
		{
			// Two-level index: node id, then (owner PatternId << 32) + RoleIndex, e.g. pattern 7
			// role 2 gives 30064771074. Storing the same role twice makes SortedList.Add throw.
			SortedList<long, SemanticRole> roles = null;
			if (NodeSemanticRoles.ContainsKey(semanticrole.Node.Id))
				roles = NodeSemanticRoles[semanticrole.Node.Id];
			else
			{
				roles = new SortedList<long, SemanticRole>();
				NodeSemanticRoles.Add(semanticrole.Node.Id, roles);
			}
			long rolekey = ((long)semanticrole.OnwerPattern.PatternId << 32) + semanticrole.RoleIndex;
			roles.Add(rolekey, semanticrole);
		}
		public void Analyze()
		{
			// The sequence lattice is built from the current priority pairs before the cluster
			// lattice is formed.
			BuildPatternLattice();
			ClusterLattice.Clustering();
		}
		/// <summary>
		/// Redundant-path warnings are marked cancelled; other warnings are left as raised.
		/// </summary>
		private void PatternSequenceLattice_WarnEvent(MindObject sender, MindObject.Warning warning)
		{
			if (warning is Lattice.RedundantPathWarning)
				warning.Cancel = true;
		}
		/// <summary>
		/// 计算歧义规则的可能性
		/// </summary>
		private void CalculatePossibilities()
		{
			// Casts each value to a list, so it runs only with ambiguity on. Each pattern's
			// possibility is log10 of its share of incoming edges among the patterns that share
			// its sequence: counts 3 and 1 give log10(0.75) ≈ -0.125 and log10(0.25) ≈ -0.602. A
			// group with no edges is left unchanged, and a zero count in a group with edges gives
			// negative infinity.
			IDictionaryEnumerator e = PatternAmbiguitiesList.GetEnumerator();
			while (e.MoveNext())
			{
				List<SemanticPattern> patterns = (List<SemanticPattern>)e.Value;
				int total = 0;
				for (int i = 0; i < patterns.Count; i++)
					total += patterns[i].InEdges.Count;
				if (total > 0)
				{
					for (int i = 0; i < patterns.Count; i++)
						patterns[i].Possibility = Math.Log10((double)patterns[i].InEdges.Count / (double)total);
				}
			}
		}
		/// <summary>
		/// 使用优先级构造规则序的格
		/// </summary>
		private void BuildPatternLattice()
		{
			// Only pairs whose ids both resolve to Reference patterns of the same conception are
			// kept; e.g. a pair with 12 above 8 becomes a connection from 12's lattice node to
			// 8's. Lattice nodes are created on first use and keyed by PatternId.
			PatternSequenceLattice.Clear();
			PatternSequences.Clear();
			IEnumerator e = PatternPK.GetEnumerator();
			while (e.MoveNext())
			{
				long pkkey = (long)((DictionaryEntry)e.Current).Key;
				int below = (int)pkkey;
				int above = (int)(pkkey >> 32);
				SemanticPattern lower = GetPatternById(below);
				SemanticPattern upper = GetPatternById(above);
				if (lower != null && lower.Type == SemanticPattern.PatternType.Reference
					&& upper != null && upper.Type == SemanticPattern.PatternType.Reference
					&& lower.Conception == upper.Conception)
				{
					PatternSequences.Add(pkkey, pkkey);
					LatticeNode lowernode = PatternSequenceLattice[lower.PatternId];
					if (lowernode == null)
						lowernode = PatternSequenceLattice.InsertNode(lower.PatternId, lower);
					LatticeNode uppernode = PatternSequenceLattice[upper.PatternId];
					if (uppernode == null)
						uppernode = PatternSequenceLattice.InsertNode(upper.PatternId, upper);
					PatternSequenceLattice.InsertConnection(uppernode, lowernode);
				}
			}
		}
		/// <summary>
		/// Reads the single-pattern form of PatternAmbiguitiesList, which is the form stored when
		/// ambiguity is off.
		/// </summary>
		public SemanticPattern FindSemanticPattern(string right)
		{
			object obj = PatternAmbiguitiesList[right];
			if (obj == null)
				return null;
			return (SemanticPattern)obj;
		}
		/// <summary>
		/// 从数据库读取规则集合
		/// </summary>
		/// <param name="language"></param>
		public void LoadDatabase(string language)
		{
			//规则
			Clear();
			// Priority pairs are read before the patterns. A failure while reading patterns is
			// caught, and whatever the dataset holds is still enrolled.
			DataSet ds = new DataSet();
			int i = coSemanticPattern.FillDataSet("SemanticPatternPK", ds); //与语法树的对应规则
			BuildRulePKTable(ds);
			//使用优先级构造规则集的格
			PatternLattice pl = new PatternLattice(this);
			DsSemanticPattern dsSemanticPattern = new DsSemanticPattern();
			try
			{
				int j = this.coSemanticPattern.GetPatterns(dsSemanticPattern, null, language);
			}
			catch (Exception e)
			{
				string msg = e.Message;
			}
			LoadFromDataSet(dsSemanticPattern);
			// Collocations load only when PatternType is Treebank, after the patterns have been
			// enrolled.
			if (PatternType == "Treebank")
			{
			
				if (CollocationSet == null) CollocationSet = new PatternCollocationSet(this);
				CollocationSet.LoadDatabase();
			}
		}
		/// <summary>
		/// 写入文本文件
		/// </summary>
		/// <param name="filename"></param>
		public void WriteToTextFile(string filename)
		{
			// Builds one ToText line per pattern in enrollment order, each ending in CRLF, and
			// writes it as GB2312 bytes; an existing file is overwritten.
			string patternstring = "";
			for (int i = 0; i < Patterns.Count; i++)
			{
				patternstring += Patterns[i].ToText();
				patternstring += "\r\n";
			}
			FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
			byte[] bytes = Encoding.GetEncoding("gb2312").GetBytes(patternstring);
			fs.Write(bytes, 0, bytes.Length);
			fs.Close();
		}
		/// <summary>
		/// 从文本文件读取
		/// </summary>
		/// <param name="filename"></param>
		public void ReadFromTextFile(string filename)
		{
			FileStream fs = new FileStream(filename, FileMode.Open);
			byte[] bytes = new byte[fs.Length];
			fs.Read(bytes, 0, (int)fs.Length);
			fs.Close();
			string patternstring = Encoding.GetEncoding("gb2312").GetString(bytes);
			// Splits the GB2312-decoded text on CRLF, and the last line may lack one. Each line
			// goes through SemanticPattern.FromText.
			int cur = 0;
			while (cur < patternstring.Length)
			{
				int eol = patternstring.IndexOf("\r\n", cur);
				if (eol == -1)
					eol = patternstring.Length;
				string line = patternstring.Substring(cur, eol - cur);
				SemanticPattern content = SemanticPattern.FromText(line);
				// Skips both CRLF characters; once past the end of the text the loop stops.
				cur = eol + 2;//space
			}
		}
		[Serializable]
		public class SemanticPatternSetXMLWrapper
		{
			public List<SemanticPattern> Patterns; 
		}

		/// <summary>
		/// Dump成XML格式
		/// </summary>
		/// <param name="filename"></param>
		public void ToXmlFile(string filename)
		{
			SemanticPatternSet.SemanticPatternSetXMLWrapper spsxmlwrapper = new SemanticPatternSet.SemanticPatternSetXMLWrapper();
			spsxmlwrapper.Patterns = this.Patterns;
			XmlSerializer formatter = new XmlSerializer(typeof(SemanticPatternSetXMLWrapper));
			XmlTextWriter writer = new XmlTextWriter(filename, System.Text.Encoding.UTF8);
			// The list is serialized directly, not the wrapper.
			formatter.Serialize(writer, Patterns);
			writer.Close();
		}
		public List<SemanticPattern> FromXmlFile(string filename)
		{
			// Deserializes a List<SemanticPattern> with DTD processing prohibited and no resolver,
			// so a file that contains a DTD raises XmlException. The patterns are returned and not
			// enrolled.
			XmlSerializer formatter = new XmlSerializer(Patterns.GetType());
			FileStream stream = new FileStream(filename, FileMode.Open);
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Prohibit;
			settings.XmlResolver = null;
			Object CATObject = formatter.Deserialize(XmlReader.Create(stream, settings));
			stream.Close();
			return (List<SemanticPattern>)CATObject;
		}

		#region 规则求精-20080227
		/// <summary>
		/// 求精重构
		/// </summary>
		/// <param name="pattern"></param>
		/// <returns></returns>
		public List<SemanticNode> GetPatternSources(SemanticPattern pattern)
		{
			// Only the Propbank branch builds a result, one frame per source row from its
			// SourceId, FrameIndex and TreePath; other types return null.
			switch (PatternType)
			{
				case "Propbank":
					DataSet ds = new DataSet();
					coSemanticPattern.FillDataSetWithCondition("[ChineseTreebank].[SemanticPatternFrameSource]", "PatternId=" + pattern.PatternId, ds);
					List<SemanticNode> sources = new List<SemanticNode>();
					for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
					{
						DataRow row = ds.Tables[0].Rows[i];
						SemanticNode source = KnowledgeBase.Reference.CPBInporter.GetCPBFrame((int)row["SourceId"], ((string)row["FrameIndex"]).TrimEnd(), ((string)row["TreePath"]).TrimEnd());
						sources.Add(source);
					}
					return sources;
				case "Treebank":
					ds = new DataSet();
					coSemanticPattern.FillDataSetWithCondition("[ChineseTreebank].[SemanticPatternSource]", "PatternId=" + pattern.PatternId, ds);
					break;
			}
			return null;
		}
		#endregion
		#region 语义规则操作
		#region 事件相关
		public event PatternEventHandler PatternEvent;
		#endregion
		public Node GetWordNode(string text, string pos)
		{
			Word word;
			// Picks a lookup by the first character's type. English looks up the dictionary word
			// for text and pos. Numeral tries the dictionary first, then returns the [数字] node
			// when every character is a numeral, e.g. "123" with no entry, but null for "12a".
			// NoneAlphabetNucleicAcidSymbols resolves the text in the ontology. Other types and
			// misses give null, and text must not be empty.
			switch (Utility.GetCharType(text[0]))
			{
				case SliceType.English:
					word = KnowledgeSet.Dictionary.GetWord(text, pos);
					if (word != null)
						return word.Node;
					break;
				case SliceType.Numeral://Number
					word = KnowledgeSet.Dictionary.GetWord(text, pos);
					if (word != null)
						return word.Node;
					int i;
					for (i = 1; i < text.Length; i++)
					{
						if (Utility.GetCharType(text[i]) != SliceType.Numeral)
						{
							break;
						}
					}
					if (i == text.Length)
						return KnowledgeSet.Ontology.ResolveNode("[数字]");
					break;
				case SliceType.NoneAlphabetNucleicAcidSymbols:
					return this.KnowledgeSet.Ontology.ResolveNode(text);
			}
			return null;
		}

		public SemanticPattern AnalyzePattern(SemanticNode node)
		{
			if (node.Children.Count == 0)
				throw new Exception("分析节点模式时错误:叶结点(Children.Count==0)不包含规则");
			if (node.NodeConception == null)
				throw new ArgumentException("分析节点模式时错误:节点没有设定NodeConception成员!");
			// Each child connection becomes a role: the attribute comes from the connection, and
			// the conception from its node or else its conception. The role keeps the node even
			// when it is null.
			string conception = node.NodeConception;
			SemanticPattern pattern = new SemanticPattern();
			List<SemanticRole> rolelist = new List<SemanticRole>();
			for (int j = 0; j < node.Children.Count; j++)
			{
				SemanticConnection con = (SemanticConnection)node.Children[j];
				SemanticRole role = new SemanticRole();
				if (con.Attribute == null)
					throw new Exception("分析节点模式时错误:子节点没有设定角色！");
				role.Attribute = con.Attribute;
				if (con.Node != null)
					role.Conception = con.Node.Value;
				else if (con.Conception != null)
					role.Conception = con.Conception.Value;
				else
					throw new Exception("分析节点模式时错误:子节点没有设定有效概念！");
				role.Node = con.Node;
				rolelist.Add(role);
			}
			pattern.Conception = conception;
			pattern.Roles = rolelist.ToArray();
			pattern.MakePatternString();
			//我们只支持中心语，如果有多个中心语，那么必须指出。
			int headcount = 0;
			int headindex = -1;
			// Heads are roles whose conception equals the node's conception. Exactly one head
			// makes a Reference pattern with that CoreRole; zero or several make a Syntax pattern.
			// E.g. conception NP with roles DT, NP gives CoreRole 1, while roles NP, NP give
			// Syntax.
			for (int i = 0; i < pattern.Roles.Length; i++)
			{
				if (pattern.Roles[i].Conception == pattern.Conception)
				{
					headindex = i;
					headcount++;
				}
			}
			if (headcount == 1)
			{
				pattern.CoreRole = headindex;
				pattern.Type = SemanticPattern.PatternType.Reference;
			}
			else
				pattern.Type = SemanticPattern.PatternType.Syntax;
			pattern.Example = node.Value;
			List<SemanticPattern.ExampleClass> exampleclasslist = new List<SemanticPattern.ExampleClass>();
			SemanticPattern.ExampleClass ec = new SemanticPattern.ExampleClass();
			ec.Text = node.Value;
			ec.Tag = node;
			pattern.Examples = exampleclasslist.ToArray();
			return pattern;
		}
		/// <summary>
		/// 这是一个语义决策的主程序
		/// 在句法处理矩阵中寻找所有可能的规则
		/// 有了规则还要组织规则之间的PK（优先规则）从而获得之解，因此这是一个复杂的分析算法。
		/// </summary>
		/// <param name="nodes"></param>
		/// <returns></returns>
		public List<SemanticPattern> FindCandidatePatterns(INodeList nodes)
		{
			// Roots are gathered for the first node and for each of its ancestors, so a pattern
			// written on a parent conception also matches; the recursive overload narrows them
			// role by role. Each terminal tree node yields its list or its single pattern, by
			// ambiguity mode.
			List<PatternTreeNode> treenodes = new List<PatternTreeNode>();
			Node node = nodes[0];
			while (node != null)
			{
				if (this.PatternTree.ContainsKey(node.Id))
					treenodes.Add((PatternTreeNode)this.PatternTree[node.Id]);
				node = node.Parent;
			}
			List<PatternTreeNode> rt = FindCandidatePatterns(nodes, 1, treenodes);
			List<SemanticPattern> sps = new List<SemanticPattern>();
			for (int i = 0; i < rt.Count; i++)
			{
				if (EnableAmbiguity)
					sps.AddRange(rt[i].AmbiguousPatterns);
				else
				{
					if (rt[i].Pattern != null)
						sps.Add(rt[i].Pattern);
				}
			}
			return sps;

		}
		/// <summary>
		/// 这是寻找候选规则的主要算法
		/// 为了快速性透彻的解析，采用Rete的算法思想，借助规则分析树的 广义广度优先查找 从规则树的根开始查找
		/// 简单描述一下算法：
		/// 针对句法模式中的每一个具体的节点，查找规则树（虚拟）中与之对应的根节点，
		///   有一个根节点就向下继续，没有就查找该节点的父节点，
		///     如果还没有就扩大查找范围
		/// 可以有效利用Hash，控制发散，灵活匹配节点父子关系。
		/// </summary>
		/// <param name="nodes"></param>
		/// <param name="parentTreeNode"></param>
		/// <returns></returns>
		private List<PatternTreeNode> FindCandidatePatterns(INodeList nodes, int roleindex, List<PatternTreeNode> parentTreeNodes)
		{
			// At each role, the node and each of its ancestors are tried against the children of
			// every tree node still in play; an empty list carries forward and ends with no
			// candidates. Example: nodes dog and run, with dog under animal and a tree path animal
			// then run: the roots are [animal], then run matches a child there, and that terminal
			// node is returned.
			List<PatternTreeNode> currentTreeNodes = new List<PatternTreeNode>();
			Node node = nodes[roleindex];
			while (node != null)
			{
				for (int i = 0; i < parentTreeNodes.Count; i++)
				{
					if (parentTreeNodes[i].Children != null && parentTreeNodes[i].Children.ContainsKey(node.Id))
					{

						currentTreeNodes.Add(parentTreeNodes[i].Children[node.Id]);
					}
				}
				node = node.Parent;
			}
			if (roleindex == nodes.Count - 1)//到最后一个角色，　得到规则集的终点其中的规则树节点
				return currentTreeNodes;
			return FindCandidatePatterns(nodes, roleindex + 1, currentTreeNodes);
		}
		#endregion

		/// <summary>
		/// An existing restrain edge from winner to loser is returned as it is. If the opposite
		/// edge exists, an EDConflictWarning is raised through Warn, and a handler answering Ignore
		/// makes the call return null. Any other answer adds a winner-to-loser edge, and the
		/// opposite edge stays in place.
		/// </summary>
		public Edge ApplyCaliberation(SemanticRole winrole, SemanticRole lostrole, EDInstance edinstance)
		{
			Edge winedge = winrole.GetEdge(Context.SpecialNodes.RelationNodeRestrain, Edge.EdgeDirection.Outgoing, lostrole);
			if (winedge != null)
				return winedge;
			Edge loseedge = lostrole.GetEdge(Context.SpecialNodes.RelationNodeRestrain, Edge.EdgeDirection.Outgoing, winrole);
			if (loseedge != null)
			{
				EDConflictWarning warning = new EDConflictWarning(loseedge, edinstance);
				base.Warn(warning);
				if (warning.Decision == System.Windows.Forms.DialogResult.Ignore)
					return null;
			}
			Edge newed = Edge.ConnectNode(winrole, Context.SpecialNodes.RelationNodeRestrain, lostrole);
			return newed;
		}
		#region EDConflictWarning
		/// <summary>
		/// A restrain edge whose outgoing end is the winning connection and whose incoming end is
		/// the losing one; WinCon and LostCon cast those ends back. ToString reads each side's
		/// Parent and SemanticRole, so both must be set.
		/// </summary>
		public class EDInstance : Pyramid.Edge
		{
			public EDInstance(SemanticConnection wincon, SemanticConnection lostcon)
				: base(Context.SpecialNodes.RelationNodeRestrain, wincon, lostcon)
			{
			}
			public SemanticConnection WinCon
			{
				get
				{
					return (SemanticConnection)this.Outgoing;
				}
			}
			public SemanticConnection LostCon
			{
				get
				{
					return (SemanticConnection)this.Incoming;
				}
			}
			public override string ToString()
			{
				return "Winner:SentenceId" + this.WinCon.Parent.SentenceId + "'" + this.WinCon.Parent + "'"
					+ "(Pattern:" + this.WinCon.SemanticRole.OnwerPattern + "/Role:" + this.WinCon.SemanticRole + ");\r\n"
					+ "LoserSentenceId:SentenceId" + this.LostCon.Parent.SentenceId + "'" + this.LostCon.Parent + "'"
					+ "(Pattern:" + this.LostCon.SemanticRole.OnwerPattern + "/Role:" + this.LostCon.SemanticRole + ")";
			}
		}
		public class EDConflictWarning : MindObject.Warning
		{
			public Edge OriginalED;
			public EDInstance ConflictInstance;
			public System.Windows.Forms.DialogResult Decision;
			public EDConflictWarning(Edge existed, EDInstance conflictinstance)
			{
				this.OriginalED = existed;
				this.ConflictInstance = conflictinstance;
				// The message lists the existing edge, the outgoing end of its first incoming
				// instance edge when there is one, and the new instance. Decision is left for the
				// warning handler to set, and ApplyCaliberation reads it after Warn returns.
				string msg = "Error Driven Conflict!\r\n";
				msg += "Exist ED:" + existed + "\r\n";
				List<Edge> instances = existed.GetEdges(Context.SpecialNodes.RelationNodeInstance_Pattern, Edge.EdgeDirection.Incoming, false);
				if (instances != null && instances.Count > 0)
					msg += "Exist Instance:" + instances[0].Outgoing + "\r\n";
				msg += "New Instance:" + conflictinstance + "\r\n";
				this.Message = msg;
			}
		}
		#endregion
	}
}
