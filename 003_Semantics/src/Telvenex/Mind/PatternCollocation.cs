/*
 * Links a higher and a lower semantic pattern as an edge, holding them in the edge's incoming and
 * outgoing ends, and adds a role, a label sequence and a possibility.
 */
using Pyramid;
using Telvenex.Mind;
using System.Xml.Serialization;
namespace Telvenex.Mind
{
    public class PatternCollocation : Edge
    {
        public PatternCollocation() { }
        public long HashKey
        {
            // Packs both pattern ids and the role into one long: high id 3, low id 5 and role 2
            // give 3·2^40 + 5·2^16 + 2 = 3298535211010. The three fields stay apart only while
            // Role is below 65536 and the low id is below 2^24.
            get { return ((long)PatternHigh.PatternId << 40) + ((long)PatternLow.PatternId << 16) + Role; }
        }
        public SemanticPattern PatternHigh
        {
            get { return (SemanticPattern)Incoming; }
            set { Incoming = value; }
        }
        public SemanticPattern PatternLow
        {
            get { return (SemanticPattern)Outgoing; }
            set { Outgoing = value; }
        }

        public string LabelSequence;
        public int Role;
        public double Possibility;
        public string ToShortString()
        {
            return PatternHigh.PatternId + ":" + Role + ":" + PatternLow.PatternId;
        }
    }

}
