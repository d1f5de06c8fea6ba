using System.Collections;

using Pyramid;

namespace Telvenex.Mind.Dictionary
{
    /// <summary>
    /// Maps a conception node's value to a POS tag, looking up through parent nodes when the value
    /// itself is unmapped.
    /// </summary>
    class POSConceptionMappter
    {
        Graph Ontology;
        Hashtable POSConceptionMap;
        string[][] POS_Conception_Pairs = new string[][]{
            new string[]{"d","副词"}
       };
        public POSConceptionMappter()
        {
             POSConceptionMap = new Hashtable();
             for (int i = 0; i < POS_Conception_Pairs.Length; i++)
             {
                 // Keyed by conception and valued by POS. A repeated conception makes Add throw.
                 POSConceptionMap.Add(POS_Conception_Pairs[i][1], POS_Conception_Pairs[i][0]);
             }

        }

        public string GetPOS(Node node)
        {
            string pos = (string)POSConceptionMap[node.Value];
            if (pos != null)
                return pos;
            else
            {
                // Depth-first search in which the first parent chain with a mapping wins. There is
                // no visited set, so the parent links must be acyclic.
                foreach (Edge c in node.Parents)
                {
                    pos = GetPOS(c.Incoming);
                    if (pos != null)
                        return pos;
                }
                return null;
            }
        }
    }
}
