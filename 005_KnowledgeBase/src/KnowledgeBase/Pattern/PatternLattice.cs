/*
 * Builds a lattice of semantic patterns from stored pattern pairs. LoadDatabase fetches the rows
 * into a DataSet, and BuildRulePKTable turns each row into a connection from the higher pattern's
 * node to the lower one's, inserting nodes from PatternSet the first time an id appears. The
 * constructor that takes a pattern set also subscribes a handler that cancels redundant-path
 * warnings raised by the base Lattice.
 */
using System.Data;
using Telvenex.Mind;
using Telvenex.Mind.DataAccess;
using Telvenex.Mind.Pattern;
using Pyramid;
using Semantics;
using MindObject = Semantics.Base.MindObject;

namespace KnowledgeBase.Pattern
{
	/// <summary>
	/// PatternLattice 模式格
	/// </summary>
	public class PatternLattice:Lattice
	{
		private SemanticPatternSet PatternSet;
		public PatternLattice()
		{
		}
		public PatternLattice(SemanticPatternSet patternset)
		{
			WarnEvent += new MindObject.WarningEventHandler(PatternLattice_WarnEvent);
			PatternSet = patternset;
		}

		public void LoadDatabase()
		{
			CoSemanticPattern semanticpattern = new CoSemanticPattern();
			DataSet ds = new DataSet();
			int iCount = semanticpattern.FillDataSet("SemanticPatternPK",ds);
			BuildRulePKTable(ds);
		}

		private void PatternLattice_WarnEvent(MindObject sender, MindObject.Warning warning)
		{
			// Only RedundantPathWarning is cancelled; every other warning is left as raised.
			if(warning is Lattice.RedundantPathWarning) warning.Cancel = true;
		}

		private void PK(int patternid1, int patternid2)
		{
			SemanticPattern pattern = (SemanticPattern)(object)this[patternid1].Value;
		}

		private void BuildRulePKTable(DataSet ds)
		{
			for(int i=0;i<ds.Tables[0].Rows.Count;i++)
			{
				DataRow row = ds.Tables[0].Rows[i];
				int higher = (int)row["PatternHigh"];
				int lower = (int)row["PatternLow"];
				long key = higher;
				key <<= 32;
				key += lower;

				// Nodes are looked up by pattern id, so a pattern that appears in many rows is
				// inserted once and then reused.
				LatticeNode higherNode = this[higher];
				if(higherNode == null)
				{
					// 构造sementicpattern并加入图形
					SemanticPattern pattern = PatternSet.GetPatternById(higher);
					higherNode = InsertNode(higher, pattern);
				}
				
				LatticeNode lowerNode = this[lower];
				if(lowerNode == null)
				{
					SemanticPattern pattern = PatternSet.GetPatternById(lower);
					lowerNode = InsertNode(lower, pattern);
				}
				InsertConnection(higherNode, lowerNode);
			}
		}
	}
}
