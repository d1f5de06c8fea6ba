/*
 * Keeps an in-memory table of pattern conflicts, each recording that one pattern and role beat
 * another, and tells which side of a pair wins. LoadDatabase must run first, or PKPattern answers
 * only Equal. It clears the table and reloads the view's rows that have Count of at least 5 and no
 * Reverse value. Each row is keyed by its four numbers, packed into one long by
 * MakeConflictHashKey, and PKPattern looks a pair up in both orders.
 */
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using Telvenex.Mind;
using Telvenex.Mind.DataAccess;

namespace KnowledgeBase.Pattern
{
    public class PatternConflictSet
    {
        private Hashtable PatternConflictHashtable = new Hashtable();

        public void Clear()
        {
            PatternConflictHashtable.Clear();
        }

        public void LoadDatabase()
        {
            // Clearing first lets a reload replace the old contents. Hashtable.Add throws on a key
            // already present, so two rows packing to the same key stop the load.
            Clear();
            DataSet dataSet = new DataSet();
            CoBase cb = new CoBase();
            cb.FillDataSetWithCondition("[ChineseTreebank].[PatternConflictCountReverseView]", "Count>=5 and Reverse IS NULL", dataSet);
            for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
            {
                DataRow dataRow = dataSet.Tables[0].Rows[i];

                PatternConflict conflict = new PatternConflict();
                // These direct casts need int column values; a DBNull cell throws
                // InvalidCastException.
                conflict.Count = (int)(dataRow["Count"]);
                conflict.WinPatternId = (int)dataRow["WinPatternId"];
                conflict.WinRole = (int)dataRow["WinRole"];
                conflict.LostPatternId = (int)dataRow["LostPatternId"];
                conflict.LostRole = (int)dataRow["LostRole"];

                PatternConflictHashtable.Add(MakeConflictHashKey(conflict.WinPatternId, conflict.WinRole, conflict.LostPatternId, conflict.LostRole), conflict);
            }
        }

        public SemanticPattern.PKResult PKPattern(int leftPatternId, int leftRole, int rightPatternId, int rightRole)
        {
            // Returns Left when (left, right) is stored as winner and loser, Right when the
            // reversed order is stored, and otherwise Equal, which is also the answer for an
            // unloaded table.
            if (PatternConflictHashtable[MakeConflictHashKey(leftPatternId, leftRole, rightPatternId, rightRole)] != null)
                return SemanticPattern.PKResult.Left;
            else if (PatternConflictHashtable[MakeConflictHashKey(rightPatternId, rightRole, leftPatternId, leftRole)] != null)
                return SemanticPattern.PKResult.Right;
            else
                return SemanticPattern.PKResult.Equal;
        }

        /// <summary>
        /// 得到八个字节长度、由两对模式编号PID和角色Role合成的Key，为一个64位长整型数字
        /// 其中高二四位为WinPatternId，其后八位为WinRole，再后二四位为LostPatternId，
        /// 末八位为LostRole
        /// </summary>
        /// <param name="WinPatternId"></param>
        /// <param name="WinRole"></param>
        /// <param name="LostPatternId"></param>
        /// <param name="LostRole"></param>
        /// <returns></returns>
        private long MakeConflictHashKey(int WinPatternId, int WinRole, int LostPatternId, int LostRole)
        {
            // Example: winner 3, role 1, loser 5, role 2 give 0x30100000502. Keys stay distinct
            // only while roles fit in 8 bits and pattern ids in 24 bits; larger values spill into
            // the neighbouring fields.
            return (((long)WinPatternId) << 40) + (((long)WinRole) << 32) + (((long)LostPatternId) << 8) + ((long)LostRole);
        }
    }
}
