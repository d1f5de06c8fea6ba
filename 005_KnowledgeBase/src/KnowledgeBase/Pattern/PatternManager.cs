/*
 * Caches semantic pattern sets by name in a hashtable. Each set is built on its first request,
 * either from the built-in quantity tables or from the database. A separate combined set also
 * receives patterns added through EnrollPattern. Writes go through a lazily created
 * CoSemanticPattern whose constructor depends on the knowledge set name, and are then mirrored
 * into the cached sets. LoadFromDatabase clears and refills the cache in a fixed order, while
 * PatternPK and Analyze fan out to every cached set.
 */
using System;
using System.Collections;
using Telvenex.Mind;
using Telvenex.Mind.Pattern;
using Telvenex.Mind.DataAccess;

namespace KnowledgeBase.Pattern
{
	/// <summary>
	/// Summary description for PatternManager
	/// </summary>
	public class PatternManager 
	{
		/// <summary>
		/// Null when the parameterless constructor is used. The coSemanticPattern getter reads its
		/// SetName, so any database write needs the other constructor.
		/// </summary>
		private KnowledgeSet KnowledgeSet;
		private CoSemanticPattern _coSemanticPattern=null;
		/// <summary>
		/// Keys are set names or PatternLevel values, and values are SemanticPatternSet instances.
		/// A key stays cached until Clear runs.
		/// </summary>
		private Hashtable m_PatternSetHashtable = new Hashtable();
		/// <summary>
		/// Created lazily, either by the AllSemanticPatternSet getter, which loads it, or by
		/// EnrollPattern, which leaves it empty.
		/// </summary>
		private SemanticPatternSet m_AllSemanticPatternSet;
		private CoSemanticPattern coSemanticPattern
		{
			get
			{
				// Built once. A knowledge set named "Treebank" passes a fixed name to the
				// constructor; any other name uses the default constructor.
				if (_coSemanticPattern==null)
				{
					switch(this.KnowledgeSet.SetName)
					{
						case "Treebank":
							_coSemanticPattern=new CoSemanticPattern("ChineseTreebank.SemanticPattern");
							break;
						default:
							_coSemanticPattern=new CoSemanticPattern();
							break;
					}
				}
				return _coSemanticPattern;
			}
		}

		/// <summary>
		/// Constructor of PatternManager
		/// </summary>
		public PatternManager()
		{
 		}

		/// <summary>
		/// Constructor
		/// </summary>
		public PatternManager(KnowledgeSet knowledgeset)
		{
			this.KnowledgeSet=knowledgeset;
		}

		public SemanticPatternSet GetDefaultPatternSet()
		{
			// Null while no set has been requested or enrolled.
			if (m_PatternSetHashtable.Count==0)
				return null;
			else
			{
				// Hashtable enumeration order does not follow insertion order. The "default" set
				// is therefore whichever value comes first, not necessarily the first one
				// requested.
				IEnumerator e=m_PatternSetHashtable.Values.GetEnumerator();
				e.MoveNext();
				return (SemanticPatternSet)e.Current;
			}
		}

		public SemanticPatternSet GetPatternSet(string patternset)
		{
			if (m_PatternSetHashtable==null)
				m_PatternSetHashtable=new Hashtable();

			SemanticPatternSet set = (SemanticPatternSet)m_PatternSetHashtable[patternset];
			// On a cache miss the set is built, stored and returned. Later calls with the same key
			// return that same instance without reloading it.
			if (set==null)
			{
				switch(patternset)
				{
					case "基本数量":
						set=LoadPatternSetQuantities();
						break;
					case "复合数量":
						set=LoadPatternSetCompositeQuantities();
						break;
					case "所有模式":
						// Caching the combined set under this key means loops over the hashtable
						// will also reach it.
						set=this.AllSemanticPatternSet;
						break;
					default:
						set=new SemanticPatternSet(this.KnowledgeSet,patternset);
						set.LoadFromDatabase();
						break;
				}
				m_PatternSetHashtable[patternset]=set;
				return set;
			}
			return set;
		}

		public SemanticPatternSet GetPatternSetByLanguage(string lang)
		{
			// Creates a new set with no knowledge set on every call and never adds it to the
			// cache.
			SemanticPatternSet set= new SemanticPatternSet(null,lang);
			return set;
		}
		/// <summary>
		/// Set the sequence of pattern pair retrieval by priority
		/// </summary>
		/// <param name="prior">0-parent high 1-child higher</param>
		/// <param name="post">0-parent high 1-child higher</param>
		public void SetPatternSequence(int prior,int post)
		{
			// This is a static call, so the sequence applies to every SemanticPatternSet, not only
			// the ones held here.
			SemanticPatternSet.SetPatternSequence(prior,post);
		}

		/// <summary>
		/// Semantic pattern set, the general pattern without any constraint
		/// </summary>
		public SemanticPatternSet SemanticPatternSet
		{
			get 
			{
				// Goes through the cache, so the first access builds this set through the default
				// branch, which loads it from the database.
				return GetPatternSet("语义模式");
			}
		}

		public SemanticPatternSet AllSemanticPatternSet
		{
			get
			{
				// Loaded from the database for the set's own Language the first time it is read.
				if (m_AllSemanticPatternSet==null)
				{
					m_AllSemanticPatternSet=new SemanticPatternSet();
					m_AllSemanticPatternSet.LoadDatabase(m_AllSemanticPatternSet.Language);
				}
				return m_AllSemanticPatternSet;
			}
		}

		/// <summary>
		/// Create SemanticPatternSet for Quantities
		/// </summary>
		public SemanticPatternSet LoadPatternSetQuantities()
		{
			// Rows hold either two or three strings, so InitializePatterns has to accept both
			// lengths.
			string[][] AllPatterns=new string[][]{
				new string[]{"[整数]:[数字]-.:.-[小数]:[数字]","[数字]"},
				new string[]{"[整数]:[中文数字]-.:点-[小数]:[中文数字]","[数字]"},
				new string[]{"[分母]:[中文数字]-[分号]:分之-[分子]:[中文数字]","[分数]"},
				new string[]{"第:第-[序数]:[中文数字]","[序数]","第一"},
				new string[]{"[数字]:[数字]-[年]:年","日期","2002年"},
				new string[]{"[数字]:[数字]-[年]:年-[数字]:[数字]-[月]:月","日期","2007年10月"},
				new string[]{"[数字]:[数字]-[月]:月-[数字]:[数字]-[日]:日","日期"},
				new string[]{"[数字]:[数字]-[年]:年-[数字]:[数字]-[月]:月-[数字]:[数字]-[日]:日","日期","1937年7月7日"},
				new string[]{"[数字]:[中文数字]-月份:[月]","日期","二月份"},
				new string[]{"[数字]:[数字]-[年代]:年代","日期","八十年代"},
				new string[]{"[数字]:[中文数字]-[号]:号","[编号]","一号"},
				new string[]{"[数字]:[中文数字]-[天]:天","[时长]","三天"},
				new string[]{"[数字]:[中文数字]-[届]:届","[届]","三天"},
				new string[]{"[星期]:周-[数字]:[中文数字]","日期","周四"},
				new string[]{"[星期]:周-[数字]:[数字]","日期","周5"},
				new string[]{"[星期]:星期-[数字]:[中文数字]","日期","星期二"},
				new string[]{"[星期]:星期-[数字]:[数字]","日期","星期3"},
				new string[]{"[数字]:[数字]-[时]:点-[数字]:[数字]-[分]:分","[时刻]","11点50分"},
				new string[]{"[数字]:[数字]-[时]:时-[数字]:[数字]-[分]:分","[时刻]","11时50分"},
				new string[]{"[序数]:[中文数字]-[中学]:中","中学","三天"},
				new string[]{"[序数]:[数字]-[中学]:中","中学","三天"},
			};
			// Built purely in memory with no knowledge set; nothing here reads the database.
			SemanticPatternSet patternset=new SemanticPatternSet(null,"基本数量");
			patternset.InitializePatterns(AllPatterns);
			return patternset;
		}

		/// <summary>
		/// Create SemanticPatternSet for composite Quantities
		/// </summary>
		public SemanticPatternSet LoadPatternSetCompositeQuantities()
		{
			string[][] AllPatterns=new string[][]{
				new string[]{"[日期]:日期-[日期]:日期","日期",""},
				new string[]{"[日期]:[日期]-[时刻]:[时刻]","[时刻]",""},
				new string[]{"[上午]:上午-[时刻]:[时刻]","[时刻]",""},
				new string[]{"[时间]:[时间]-[起始]:[起始]","[时间]"},
				new string[]{"[时间]:[时间]-[时间范围]:之间","[时间]",""},
				new string[]{"[时长]:[时长]-[时间范围]:之内","[时长]",""},
				new string[]{"[数量]:[数量]-[时间单位]:小时","[时长]",""},
				new string[]{"[姓氏]:[姓氏]-[某]:某","[人物]",""},
				new string[]{"第:第-[序数]:[中文数字]","[序数]","第一"},
			};
			// Also built in memory. Its last row repeats a row from the basic quantity table.
			SemanticPatternSet patternset=new SemanticPatternSet(null,"复合数量");
			patternset.InitializePatterns(AllPatterns);
			return patternset;
		}

		/// <summary>
		/// Load Pattern from Database
		/// </summary>
		public void LoadFromDatabase()
		{
			// Empties the cache first, so each of the following calls rebuilds its set through
			// GetPatternSet instead of reusing a stale instance.
			Clear();
			//Be attenion the sequence of loading the PatternSet
			GetPatternSet("命名实体").LoadFromDatabase();
			GetPatternSet("语义模式").LoadFromDatabase();
			GetPatternSet("频繁词组").LoadFromDatabase();
			GetPatternSet("Treebank").LoadFromDatabase();

			// The combined set object survives Clear and was only emptied, so it is refilled here
			// for "cn".
			AllSemanticPatternSet.LoadDatabase("cn");
			// Reads the set cached under the same key loaded above, so this runs after the loading
			// step.
			SemanticPatternSet.AnalyzeFrames();
		}

		/// <summary>
		/// Save semantic pattern to database
		/// </summary>
		public SemanticPattern SaveSemanticPattern(SemanticPattern pattern)
		{
			// The id returned by the insert is stored on the pattern before enrolling, so the
			// cached set sees the saved id. Only the set behind SemanticPatternSet receives the
			// pattern; the combined set does not.
			pattern.PatternId=coSemanticPattern.InsertPattern(pattern);
			SemanticPatternSet.EnrollPattern(pattern);
			return pattern;
		}

		/// <summary>
		/// Save semantic Example
		/// </summary>
		public void SavePatternExample(int patternid,string example)
		{
			// Single quotes are doubled so the text cannot end the SQL string literal; for
			// example, it's becomes it''s. A null example concatenates as nothing, giving
			// Example=''.
			string escaped=example==null ? null : example.Replace("'","''");
			coSemanticPattern.ExecuteSql(
				"UPDATE " + coSemanticPattern.PatternTableName + " SET Example='" + escaped +
				"' WHERE PatternId=" + patternid);
		}

		/// <summary>
		/// Clear All semantic patterns and release the relevant resources
		/// </summary>
		public void Clear()
		{
			// Both objects are emptied in place rather than replaced. References already handed
			// out stay valid but hold no patterns.
			if (m_AllSemanticPatternSet!=null)
				m_AllSemanticPatternSet.Clear();

			if (m_PatternSetHashtable!=null)
				m_PatternSetHashtable.Clear();
		}

		/// <summary>
		/// Enroll Pattern into relevant pattern sets
		/// </summary>
		public void EnrollPattern(SemanticPattern pattern)
		{
			if (pattern.PatternLevel==null)
				throw new Exception("Pattern category is empty");

			if (m_PatternSetHashtable==null)
				m_PatternSetHashtable=new Hashtable();
			SemanticPatternSet set=(SemanticPatternSet)m_PatternSetHashtable[pattern.PatternLevel];
			// A set created here starts empty and is not loaded from the database. A later
			// GetPatternSet with this name returns it as it stands.
			if (set==null)
			{
				set=new SemanticPatternSet(this.KnowledgeSet,pattern.PatternLevel);
				m_PatternSetHashtable[pattern.PatternLevel]=set;
			}
			set.EnrollPattern(pattern);
			if (m_AllSemanticPatternSet==null)
				m_AllSemanticPatternSet=new SemanticPatternSet();
			m_AllSemanticPatternSet.EnrollPattern(pattern);
		}

		public void DeletePattern(SemanticPattern pattern)
		{
			this.coSemanticPattern.DeletePattern(pattern);
			// Removes the pattern from each cached set that holds its id. The combined-set getter
			// used after the loop loads that set from the database if it does not exist yet.
			IEnumerator ide=m_PatternSetHashtable.GetEnumerator();
			while(ide.MoveNext())
			{
				SemanticPatternSet set=(SemanticPatternSet)((DictionaryEntry)ide.Current).Value;
				if (set.GetPatternById(pattern.PatternId)!=null)
					set.RemovePattern(pattern);
			}
			this.AllSemanticPatternSet.RemovePattern(pattern);
		}

		public void DeletePatternPK(SemanticPattern lower,SemanticPattern upper)
		{
			// Deletes the stored pair row first, then the in-memory pair from each cached set. The
			// combined set is only reached if it was cached under its key.
			this.coSemanticPattern.ExecuteSql("DELETE FROM [SemanticPatternPK] WHERE PatternLow=" +
				lower.PatternId + " AND PatternHigh=" + upper.PatternId);
			IEnumerator ide=m_PatternSetHashtable.GetEnumerator();
			while(ide.MoveNext())
			{
				SemanticPatternSet set=(SemanticPatternSet)((DictionaryEntry)ide.Current).Value;
				set.DeletePatternPK(lower,upper);
			}
		}

		/// <summary>
		/// Set the partial order of patterns for retrieval
		/// </summary>
		public Hashtable PatternPK
		{
			set 
			{
				// The combined set must already exist, because this setter does not create it. All
				// sets receive the same Hashtable instance.
				m_AllSemanticPatternSet.PatternPK=value;
				IEnumerator ide=m_PatternSetHashtable.GetEnumerator();
				while(ide.MoveNext())
				{
					SemanticPatternSet set=(SemanticPatternSet)((DictionaryEntry)ide.Current).Value;
					set.PatternPK=value;
				}
			}
		}

		public void Analyze()
		{
			// Only the sets currently cached are analyzed, so names never requested are skipped.
			IEnumerator ide=m_PatternSetHashtable.GetEnumerator();
			while(ide.MoveNext())
			{
				SemanticPatternSet set=(SemanticPatternSet)((DictionaryEntry)ide.Current).Value;
				set.Analyze();
			}
		}
	}
}
