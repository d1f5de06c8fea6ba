/*
 * Holds one piece of document text with its absolute position, row and column, and derives a
 * packed key and a length from it. LanguageNode adds an untyped list of children.
 */
using System;
using System.Collections;

using Semantics.Serialization;

namespace Semantics //Core
{
	[Serializable]
    public class NodeBase
	{
        public int AbsolutePos = 0; // the position in the document
        public string Value   = null; // the value in the document
        
        public int Key
        {
            get
            {
                // The position is shifted into the upper 16 bits and the text length is added.
                // AbsolutePos 3 with Value "abc" gives 3*65536+3 = 196611. Length throws while
                // Value is null, so this does too.
                int key = (AbsolutePos << 16) + (Length);

                return key;
            }
        }

        public int Length
        {
            get
            {
                if (Value == null)
                    throw new Exception("Value of SemanticPosition had not been set!");

                return Value.Length;
            }
        }
        public int Row = -1, Column = -1;
	}

    [Serializable]
    public class LanguageNode : NodeBase
    {
        public ArrayList Children = new ArrayList();

        /// <summary>
        /// The base implementation returns null.
        /// </summary>
        public virtual LanguageNode Copy() { return null; }

        public override string ToString()
        {
            return Value;
        }
    }


}
