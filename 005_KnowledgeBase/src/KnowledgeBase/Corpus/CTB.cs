/*
 * Maps short tag strings to concept nodes in a knowledge set's ontology, and separately checks
 * whether a string belongs to a fixed list of tags. GetPOSConceptionHashtable walks a table of tag
 * and concept-spec pairs. It resolves each spec through the ontology, and for a tag with no spec
 * it finds or creates a node named after the tag, linked to a shared type node. The static
 * POSConceptionHashtable runs this once over Reference.KnowledgeSet. POSHashtable and IsPOS use a
 * second table and never touch a knowledge set. Both results are cached in static fields, so every
 * instance shares them.
 */
using System;
using System.Collections.Generic;
using Pyramid;
using System.Collections;
using System.Windows.Forms;

namespace KnowledgeBase.Corpus
{
    public class CTB
    {
        /// <summary>
        /// Gives the ontology and memory used to resolve and store nodes. With the parameterless
        /// constructor it stays null, so GetPOSConceptionHashtable throws NullReferenceException on
        /// its first lookup.
        /// </summary>
        KnowledgeSet KnowledgeSet;
        /// <summary>
        /// Cache for POSConceptionHashtable. It is filled on first read and never reset here.
        /// </summary>
        static Hashtable posconceptionhashtable;
        /// <summary>
        /// Cache for POSHashtable, which maps each tag to the same tag.
        /// </summary>
        static Hashtable poshashtable;
        
        /// <summary>
        /// Only the static members work on an instance made this way.
        /// </summary>
        public CTB() {        }

        public CTB(KnowledgeSet knowledgest)
        {
            KnowledgeSet = knowledgest;
        }

        /// <summary>
        /// Builds a new table on each call, keyed by tag with Node values. Calls made through an
        /// instance write new nodes and edges into the given knowledge set.
        /// </summary>
        public Hashtable GetPOSConceptionHashtable()
        {
            // Each row holds a tag and a spec. The spec is either empty, a node name, or a node
            // name and a word joined by '/'.
            string[][] TRANSLATES = {
                new string[]{ "PU", "[标点]" },
                new string[]{ "AD", "[属性]" },
                new string[]{ "AS", "[时态助词]" },
                new string[]{ "BA", "" },
                new string[]{ "CC", "[连词]" },
                new string[]{ "CD", "[数词]" },
                new string[]{ "CS", "" },
                new string[]{ "DEC", "[助词]/的" },
                new string[]{ "DEG", "[助词]/的" },
                new string[]{ "DER", "[助词]/得" },
                new string[]{ "DEV", "[助词]/地" },
                new string[]{ "DT", "[范围]" },
                new string[]{ "ETC", "[助词]/等等" },
                new string[]{ "JJ", "[属性]" },
                new string[]{ "LB", "" },
                new string[]{ "LC", "[空间词]" },
                new string[]{ "M", "数量单位" },
                new string[]{ "MSP", "" },
                new string[]{ "NN", "[事物]" },
                new string[]{ "NN_SHORT", "" },
                new string[]{ "NR", "" },
                new string[]{ "NR_SHORT", "" },
                new string[]{ "NT", "[时间]" },
                new string[]{ "OD", "[序数]" },
                new string[]{ "P", "[介词]" },
                new string[]{ "P_DIR", "" },
                new string[]{ "P_MNR", "" },
                new string[]{ "PN", "[指代]" },
                new string[]{ "SB", "[被动介词]/被" },
                new string[]{ "SP", "[助词]" },
                new string[]{ "VA", "[属性]" },
                new string[]{ "VC", "[关系]" },
                new string[]{ "VE", "" },
                new string[]{ "VV", "[行为]" },
                new string[]{ "ADJP", "" },
                new string[]{ "ADVP", "" },
                new string[]{ "CLP", "" },
                new string[]{ "CLP_TMP", "" },
                new string[]{ "CP", "" },
                new string[]{ "CP_CND", "" },
                new string[]{ "CP_PRP", "" },
                new string[]{ "CP_Q", "" },
                new string[]{ "DNP", "" },
                new string[]{ "DP", "" },
                new string[]{ "DP_TMP", "" },
                new string[]{ "DVP", "" },
                new string[]{ "FRAG", "" },
                new string[]{ "INTJ", "" },
                new string[]{ "IP", "" },
                new string[]{ "IP_CND", "" },
                new string[]{ "IP_PN", "" },
                new string[]{ "IP_Q", "" },
                new string[]{ "IP_TMP", "" },
                new string[]{ "IP_TTL", "" },
                new string[]{ "LCP", "" },
                new string[]{ "LCP_EXT", "" },
                new string[]{ "LCP_LOC", "" },
                new string[]{ "LCP_PRP", "" },
                new string[]{ "LCP_TMP", "" },
                new string[]{ "NP", "[事物]" },
                new string[]{ "NP_EXT", "" },
                new string[]{ "NP_FOC", "" },
                new string[]{ "NP_IJ", "" },
                new string[]{ "NP_LOC", "[空间]" },
                new string[]{ "NP_MNR", "" },
                new string[]{ "NP_PN", "" },
                new string[]{ "NP_PN_LGS", "" },
                new string[]{ "NP_PN_LOC", "" },
                new string[]{ "NP_PN_TTL", "" },
                new string[]{ "NP_TMP", "[时间]" },
                new string[]{ "NP_TTL", "" },
                new string[]{ "PP", "" },
                new string[]{ "PP_BNF", "" },
                new string[]{ "PP_DIR", "" },
                new string[]{ "PP_EXT", "" },
                new string[]{ "PP_LGS", "" },
                new string[]{ "PP_LOC", "" },
                new string[]{ "PP_MNR", "" },
                new string[]{ "PP_PN", "" },
                new string[]{ "PP_PRP", "" },
                new string[]{ "PP_TMP", "" },
                new string[]{ "PP_TTL", "" },
                new string[]{ "PRN", "" },
                new string[]{ "QP", "" },
                new string[]{ "QP_EXT", "" },
                new string[]{ "QP_PN", "" },
                new string[]{ "QP_TMP", "" },
                new string[]{ "UCP", "" },
                new string[]{ "VCD", "" },
                new string[]{ "VCP", "" },
                new string[]{ "VNV", "" },
                new string[]{ "VP", "[行为]" },
                new string[]{ "VP_EXT", "" },
                new string[]{ "VP_FOC", "" },
                new string[]{ "VP_PRP", "" },
                new string[]{ "VRD", "" },
                new string[]{ "VSB", "" },
            };
            // Hashtable.Add throws on a repeated key. Each tag appears once in TRANSLATES, so each
            // row adds at most one entry.
            Hashtable conceptionhashtable = new Hashtable();
            for (int i = 0; i < TRANSLATES.Length; i++)
            {
                if (TRANSLATES[i][1].Length > 0)
                {
                    char[] splitmark = { '/' };
                    // For example, "DEC" with "[助词]/的" splits into two parts, while "NN" with
                    // "[事物]" stays as one part.
                    string[] tmps = TRANSLATES[i][1].Split(splitmark);
                    // The first part is always resolved as a node name, and it is the category for
                    // a two-part spec.
                    Node cnode = KnowledgeSet.Ontology.ResolveNode(tmps[0]);
                    // Any part count other than two takes the else branch and stores cnode as
                    // resolved. Hashtable accepts a null value, and a lookup of that tag then
                    // returns null just like a missing key.
                    if (tmps.Length == 2)
                    {
                        // The second part, such as "的" for "DEC", is searched for only among nodes
                        // in cnode's category.
                        List<Node> categorynodes = KnowledgeSet.Ontology.ResolveNodeInCategory(tmps[1], cnode);
                        // Only a unique match is stored. With zero or several candidates the tag
                        // is left out, so lookups of it return null.
                        if (categorynodes.Count == 1) conceptionhashtable.Add(TRANSLATES[i][0], categorynodes[0]);
                    }
                    else conceptionhashtable.Add(TRANSLATES[i][0], cnode);
                }
                else
                {
                    // An empty spec uses the tag itself as the node name, so "NP_EXT" resolves a
                    // node called "NP_EXT".
                    Node cnode = KnowledgeSet.Ontology.ResolveNode(TRANSLATES[i][0]);
                    if (cnode != null) conceptionhashtable.Add(TRANSLATES[i][0], cnode);
                    else
                    {
                        // When no node of that name exists, a new node is created and stored, and
                        // the tag maps to it.
                        Node cptnode = new Node(TRANSLATES[i][0]);
                        // The node is stored first so it carries the Id that Memory assigns before
                        // it is enrolled and before the edge that refers to it is built.
                        cptnode.Id = KnowledgeSet.Memory.StoreNode(cptnode);
                        KnowledgeSet.Ontology.EnrollNode(cptnode);
                        // Every node created here is attached under this one type node.
                        Node typenode = KnowledgeSet.Ontology.ResolveNode("[CTB类型标记]");
                        // The edge's relation is the ontology's IsKindOfNode, running from the new
                        // tag node to the type node.
                        Edge iskindedge = new Edge(KnowledgeSet.Ontology.IsKindOfNode, cptnode, typenode);
                        // The edge follows the same order as the node: it takes its Id from Memory
                        // first and is then enrolled in the ontology.
                        iskindedge.Id = KnowledgeSet.Memory.StoreRelation(iskindedge);
                        KnowledgeSet.Ontology.EnrollEdge(iskindedge);
                        conceptionhashtable.Add(TRANSLATES[i][0], cptnode);
                    }
                }
            }
            // Holds every tag except two-part rows that did not resolve to exactly one node.
            return conceptionhashtable;
        }

        /// <summary>
        /// Reference.KnowledgeSet must be loaded before the first read, because that read builds
        /// the cached table from it.
        /// </summary>
        public static Hashtable POSConceptionHashtable
        {
            get
            {
                // Built on first access, over the loaded knowledge set, and then reused, so ontology
                // changes made later are not reflected.
                if (posconceptionhashtable == null) posconceptionhashtable = new CTB(Reference.KnowledgeSet).GetPOSConceptionHashtable();
                return posconceptionhashtable;
            }
        }

        /// <summary>
        /// Lists the same 34 tags, in the same order, as the first rows of TRANSLATES. Only the tag
        /// column is read, by POSHashtable.
        /// </summary>
        static string[][] POSs = {
                new string[]{ "PU", "[标点]" },
                new string[]{ "AD", "[副词]" },
                new string[]{ "AS", "[时态助词]" },
                new string[]{ "BA", "" },
                new string[]{ "CC", "[连词]" },
                new string[]{ "CD", "[数词]" },
                new string[]{ "CS", "" },
                new string[]{ "DEC", "[助词]/的" },
                new string[]{ "DEG", "[助词]/的" },
                new string[]{ "DER", "[助词]/得" },
                new string[]{ "DEV", "[助词]/地" },
                new string[]{ "DT", "[范围]" },
                new string[]{ "ETC", "[助词]/等等" },
                new string[]{ "JJ", "" },
                new string[]{ "LB", "" },
                new string[]{ "LC", "[空间词]" },
                new string[]{ "M", "数量单位" },
                new string[]{ "MSP", "" },
                new string[]{ "NN", "[名词]" },
                new string[]{ "NN_SHORT", "" },
                new string[]{ "NR", "" },
                new string[]{ "NR_SHORT", "" },
                new string[]{ "NT", "[时间词]" },
                new string[]{ "OD", "[序数]" },
                new string[]{ "P", "[介词]" },
                new string[]{ "P_DIR", "" },
                new string[]{ "P_MNR", "" },
                new string[]{ "PN", "[指代]" },
                new string[]{ "SB", "[被动介词]/被" },
                new string[]{ "SP", "[助词]" },
                new string[]{ "VA", "[属性]" },
                new string[]{ "VC", "[关系]" },
                new string[]{ "VE", "" },
                new string[]{ "VV", "[动词]" },
            };
        public static Hashtable POSHashtable
        {
            get
            {
                // Built lazily on first read, then returned unchanged.
                if (poshashtable == null)
                {
                    poshashtable = new Hashtable();
                    // GetLength(0) on this jagged array gives its row count.
                    for (int i = 0; i < POSs.GetLength(0); i++)
                    {
                        // The value only needs to be non-null for IsPOS, so the tag itself serves
                        // as the value.
                        poshashtable.Add(POSs[i][0], POSs[i][0]);
                    }
                }
                return poshashtable;
            }
        }

        public static bool IsPOS(string pos)
        {
            // Hashtable's indexer returns null for a missing key. So "NN" gives true, and "NP",
            // which is only in TRANSLATES, gives false. Matching is case-sensitive, so "nn" is
            // false, and a null argument throws ArgumentNullException.
            return POSHashtable[pos] != null;
        }
    }
}
