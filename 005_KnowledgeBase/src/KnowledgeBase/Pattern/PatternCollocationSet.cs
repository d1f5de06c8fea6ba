/*
 * Holds pattern collocations read from the PatternDependencyCountView view, keyed by each
 * collocation's HashKey. LoadDatabase clears the table and rebuilds it row by row. It resolves
 * both pattern ids through the SemanticPatternSet given to the constructor, so that set must
 * already hold the patterns.
 */
using System;

using System.Collections;
using System.Data;

using Telvenex.Mind.Pattern;

namespace KnowledgeBase.Pattern
{
    public class PatternCollocationSet
    {
        public Hashtable PatternCollocationHashtable = new Hashtable();

        public PatternCollocationSet(SemanticPatternSet patternset)
        {
            this.PatternSet = patternset;
        }

        public void Clear()
        {
            this.PatternCollocationHashtable.Clear();
        }

        public void LoadDatabase()
        {
            this.Clear();

            DataSet ds = new DataSet();
            ((Telvenex.Mind.DataAccess.CoBase)this.PatternSet.coSemanticPattern).FillDataSet("[ChineseTreebank].[PatternDependencyCountView]", ds);

            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                DataRow row = ds.Tables[0].Rows[i];
                Telvenex.Mind.PatternCollocation pc = new Telvenex.Mind.PatternCollocation();

                int highid = (int)row["HighPatternId"];
                int lowid = (int)row["LowPatternId"];
                pc.Role = (int)row["Role"];
                pc.PatternHigh = this.PatternSet.GetPatternById(highid);
                pc.PatternLow = this.PatternSet.GetPatternById(lowid);
                // A row that names a pattern absent from the set aborts the load, and the rows
                // added before it remain in the table.
                if ( pc.PatternHigh == null || pc.PatternLow == null)
                    throw new Exception("Invalid Collocation data!");
                if (!(row["LabelSequence"] is DBNull))
                    pc.LabelSequence = ((string)row["LabelSequence"]).TrimEnd();
                Object value = row["Possibility"];
                if ( !(value is DBNull) )
                    pc.Possibility = Math.Log10((double)value);
                // Hashtable.Add throws on a duplicate key.
                this.PatternCollocationHashtable.Add(pc.HashKey, pc);
            }
        }

        public Telvenex.Mind.PatternCollocation GetPatternCollocation(int PatternHighId, int PatternLowId, int role)
        {
            // The key puts the high id above bit 40, the low id at bit 16 and the role in the low
            // bits. For example, high 1, low 2 and role 3 give 1099511627776 + 131072 + 3 =
            // 1099511758851.
            return (Telvenex.Mind.PatternCollocation)this.PatternCollocationHashtable[((((long)PatternHighId) << 40) + (((long)PatternLowId) << 16) + role)];
        }

        private Telvenex.Mind.Pattern.SemanticPatternSet PatternSet;
    }
}
