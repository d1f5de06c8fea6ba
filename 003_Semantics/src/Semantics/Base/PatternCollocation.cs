/*
 * An edge from a higher semantic pattern to a lower one under a numbered role, with a packed
 * numeric key for the pair.
 */
namespace Semantics.Base
{
	/// <summary>
	/// Summary description for PatternCollocation.
	/// </summary>
	public class PatternCollocation : Edge
    {
		public PatternCollocation()
		{
		}

        public long HashKey
        {
            get
            {
                // Sums the high id shifted 40 bits, the low id shifted 16 bits and Role; e.g. high
                // 1, low 2, role 3 gives 1099511627776+131072+3 = 1099511758851. Keys stay
                // distinct only while the low id is below 2^24 and Role is below 65536.
                return (((long)this.PatternHigh.PatternId)<<40) + (((long)this.PatternLow.PatternId)<<16) + (long)this.Role;
            }
        }
        public string LabelSequence;
        public int Role;
        public double Possibility;
        public SemanticPattern PatternHigh
        {
            get{return (SemanticPattern)this.Incoming;}
            set{this.Incoming=value;}
        }
        public SemanticPattern PatternLow
        {
            get{return (SemanticPattern)this.Outgoing;}
            set{this.Outgoing=value;}
        }

        public string ToShortString()
        {
            return PatternHigh.PatternId+":"+this.Role+":"+PatternLow.PatternId;
        }
    }
}
