/*
 * Gathers the candidate elements at one row and column, keeping at most one element per Type.
 * HashTable indexes by type the same elements that Elements lists. A newcomer replaces the held
 * element of its type only if its Possibility is strictly higher.
 */
using System;
using System.Collections;

namespace Semantics.Base
{
	/// <summary>
	/// Summary description for Position.
	/// </summary>
	public class Position
	{
        public string Text;
		public int Row;
		public int Column;
        public ArrayList Elements=new ArrayList();
        public Hashtable HashTable=new Hashtable();
		public Position()
		{
		}
		public Position(int i,int j)
		{
			this.Row=i;this.Column=j;
		}

        /// <summary>
        /// Returns how many of the given elements were stored or replaced; every item must be an
        /// Element or the cast throws.
        /// </summary>
        public int AddRange(ArrayList elements)
        {
           int count=0;
            for(int i=0;i<elements.Count;i++)
            {
                count+=this.Add((Element)elements[i]);
            }
            return count;
        }

        public int Add(Element element)
        {
           object obj=this.HashTable[element.Type];
            if(obj==null)
            {
                this.Elements.Add(element);
                this.HashTable.Add(element.Type,element);
                return 1;
            }
            else
            {
                Element e= (Element)obj;
                // On a tie the existing element stays and 0 is returned, so the first element
                // added at a given Possibility wins.
                if(e.Possibility<element.Possibility)
                {
                    // The replacement is appended at the end of Elements, so list order follows
                    // when each type was last updated, not when it first appeared.
                    this.Elements.Remove(e);
                    this.HashTable.Remove(e.Type);
                    this.Elements.Add(element);
                    this.HashTable.Add(element.Type,element);
                    return 1;
                }
                else
                    return 0;
            }
        }

        public override string ToString()
        {
            string str="";
            for(int i=0;i<this.Elements.Count;i++)
            {
                str+=this.Elements[i].ToString();
                if(i<this.Elements.Count-1)
                    str+="\r\n";
            }
            return str;
        }

        /// <summary>
        /// Scans the list instead of HashTable so the result is an index into Elements; returns -1
        /// when no element has that type.
        /// </summary>
        public int IndexOfElementType(string type)
        {
            for(int i=0;i<this.Elements.Count;i++)
            {
                if(((Element)this.Elements[i]).Type==type)
                    return i;
            }
            return -1;
        }
	}
}
