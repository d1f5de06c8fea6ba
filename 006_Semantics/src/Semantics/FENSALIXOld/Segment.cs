/*
 * Holds an ordered Element list; ToString concatenates each element's Type without separators.
 * SubTrees stays null until assigned.
 */
using System;
using System.Collections;
using Semantics.Base;

namespace Semantics.FENSALIXOld
{
    public class Segment
    {
        public ArrayList Elements = new ArrayList();
        public ArrayList SubTrees ;

        public Segment()
        {
        }

        public override string ToString()
        {
            string strResult = "";
            for (int i = 0; i < this.Elements.Count; i++)
            {
                strResult += ((Element) Elements[i]).Type;
            }
            return strResult;
        }
        
    }
}
