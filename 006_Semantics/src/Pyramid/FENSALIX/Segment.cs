/*
 * Groups positions with a tree and subtrees. ToString joins the text of each Positions entry with
 * no separator and returns an empty string when there are none.
 */
using System.Collections;

namespace Pyramid.FENSALIX
{
	public class Segment
	{
		public Semantics.Base.Position Trees;
		public ArrayList SubTrees;
		public ArrayList Positions = new ArrayList();
        public override string ToString()
        {
            string s = "";
            for (int i = 0; i < Positions.Count; i++)
            {
                s += Positions[i].ToString();
            }
            return s;
        }
	}

    
}
