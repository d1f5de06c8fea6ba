using System;
using System.Collections;

using Pyramid;

using GTreeNode = Pyramid.Node;

namespace KnowledgeBase.Pattern
{
    /// <summary>
    /// Splits a treebank label such as "NP_PN_SBJ" on '_' into a major label, type tokens, a
    /// semantic role and a minor token. Example: "NP_PN_SBJ" gives major NP, type PN, role SBJ and
    /// simplified label "NP_PN".
    /// </summary>
    public class PatternRoleDetail
    {
        #region Private String Fiedls
        private enum TokenType { Type = 0, Role = 1, RoleAndType = 2, Minor = 3, Other = 4 };
        private static string[] CTBNodeTypes = new string[]{"ADJP", "ADVP", "CLP", "CLP_TMP", "CP", 
            "CP_ADV", "CP_APP", "CP_CND", "CP_OBJ", "CP_PRD", "CP_PRP", "CP_Q", "DNP", "DNP_APP", 
            "DNP_PRD", "DP", "DP_ADV", "DP_OBJ", "DP_PRD", "DP_SBJ", "DP_TMP", "DVP", "FRAG", 
            "FRAG_OBJ", "INTJ", "IP", "IP_ADV", "IP_APP", "IP_CND", "IP_EXT", "IP_HLN", "IP_OBJ", "IP_OBJ_TTL", "IP_PN_HLN", "IP_PN_SBJ", "IP_PRD", "IP_PRP", "IP_Q", "IP_Q_OBJ", "IP_SBJ", "IP_TMP", "IP_TPC", "IP_TPC_1", "IP_TTL", "IP_TTL_APP", "IP_TTL_PRD", "LCP", "LCP_ADV", "LCP_EXT", "LCP_LOC", "LCP_OBJ", "LCP_PRD", "LCP_PRP", "LCP_SBJ", "LCP_TMP", "NP", "NP_ADV", "NP_APP", "NP_EXT", "NP_FOC", "NP_HLN", "NP_IJ", "NP_IO", "NP_LOC", "NP_MNR", "NP_OBJ", "NP_OBJ_1", "NP_OBJ_2", "NP_OBJ_PN", "NP_OBJ_SBJ", "NP_OBJ_TTL", "NP_PN", "NP_PN_APP", "NP_PN_HLN", "NP_PN_IO", "NP_PN_LGS", "NP_PN_LOC", "NP_PN_OBJ", "NP_PN_PRD", "NP_PN_SBJ", "NP_PN_SBJ_1", "NP_PN_TPC", "NP_PN_TTL", "NP_PN_TTL_SBJ", "NP_PRD", "NP_SBJ", "NP_SBJ_1", "NP_SBJ_3", "NP_SBJ_4", "NP_SBJ_PN", "NP_TMP", "NP_TPC", "NP_TPC_1", "NP_TPC_2", "NP_TPC_3", "NP_TTL", "NP_TTL_APP", "NP_TTL_OBJ", "NP_TTL_SBJ", "NP_TTL_TPC", "PP", "PP_ADV", "PP_BNF", "PP_DIR", "PP_EXT", "PP_LGS", "PP_LOC", "PP_MNR", "PP_PN", "PP_PRD", "PP_PRP", "PP_SBJ", "PP_TMP", "PP_TTL", "PP_TTL_APP", "PRN", "QP", "QP_ADV", "QP_EXT", "QP_EXT_PRD", "QP_OBJ", "QP_PN", "QP_PRD", "QP_SBJ", "QP_TMP", "UCP", "UCP_ADV", "UCP_APP", "UCP_HLN", "UCP_OBJ", "UCP_PRD", "UCP_SBJ", "VCD", "VCP", "VNV", "VP", "VP_EXT", "VP_FOC", "VP_PRP", "VRD", "VSB"};
        #endregion

        private string Label;
        public string LabelMajor;
        public string LabelType;
        public string LabelMinor;
        public string SemanticRole;
        public string SimplifiedLabel;


        static Hashtable _patternRoleDetailHashtable;

        public static Hashtable PatternRoleDetailHashtable
        {
            get
            {
                // Built on first read. Every label in CTBNodeTypes is parsed here, so a label with
                // an unknown token throws on this first access, and a duplicate label makes Add
                // throw.
                if (_patternRoleDetailHashtable == null)
                {
                    _patternRoleDetailHashtable = new Hashtable();
                    for (int i = 0; i < CTBNodeTypes.Length; i++)
                    {
                        PatternRoleDetail prd = new PatternRoleDetail(CTBNodeTypes[i]);
                        _patternRoleDetailHashtable.Add(CTBNodeTypes[i], prd);
                    }

                    string[] nonBinaryLabels = new string[0];
                    for (int i = 0; i < nonBinaryLabels.Length; i++)
                    {
                        PatternRoleDetail prd = new PatternRoleDetail(nonBinaryLabels[i]);
                        _patternRoleDetailHashtable.Add(nonBinaryLabels[i], prd);
                    }
                }
                return _patternRoleDetailHashtable;
            }
        }

        private static PatternRoleDetail GetPatternRoleDetail(string label)
        {
            return (PatternRoleDetail)PatternRoleDetailHashtable[label];
        }

        public string[] SemanticRoleLabels
        {
            get
            {
                string[] roles = new string[] { "SBJ", "OBJ", "PRD" };
                return roles;
            }
        }

        public PatternRoleDetail(string label)
        {
            Label = label;
            char[] delimiter = new char[] { '_' };
            // Split always returns at least one token, so tokens[0] exists even for an empty
            // label. A null label throws.
            string[] tokens = label.Split(delimiter);
            LabelMajor = tokens[0];

            // A bare label leaves LabelType, SemanticRole and LabelMinor null.
            if (tokens.Length == 1)
            {
                SimplifiedLabel = LabelMajor;
                return;
            }

            for (int i = 1; i < tokens.Length; i++)
            {

                switch (GetTokenType(tokens[i]))
                {
                    // Type tokens accumulate in order. For "NP_PN_TTL_SBJ", LabelType becomes
                    // "PN_TTL".
                    case TokenType.Type:
                        if (LabelType == null)
                            LabelType = tokens[i];
                        else
                            LabelType = LabelType + "_" + tokens[i];
                        break;
                    case TokenType.Minor:
                        System.Diagnostics.Debug.Assert(LabelMinor == null);
                        LabelMinor = tokens[i];
                        break;
                    case TokenType.Role:
                        // A second role token replaces the first. Only two labels are expected to
                        // do this. "QP_EXT_PRD" ends with role PRD and "NP_OBJ_SBJ" ends with role
                        // SBJ.
                        if (SemanticRole == null)
                            SemanticRole = tokens[i];
                        else
                        {  // For covering "NP_OBJ_SBJ
                            System.Diagnostics.Debug.Assert(label == "QP_EXT_PRD" || label == "NP_OBJ_SBJ");
                            SemanticRole = tokens[i];
                        }
                        break;
                    // These tokens count as both type and role. For "PP_TMP", LabelType and
                    // SemanticRole are both "TMP" and SimplifiedLabel is "PP_TMP".
                    case TokenType.RoleAndType:
                        if (LabelType == null)
                            LabelType = tokens[i];
                        else
                            LabelType = LabelType + "_" + tokens[i];

                        System.Diagnostics.Debug.Assert(SemanticRole == null);
                        SemanticRole = tokens[i];

                        break;
                    default:
                        throw new Exception("Unhandled!");
                }

                // Recomputed on every token, so only the final value matters. Role-only and minor
                // tokens never reach it, so "NP_SBJ_1" simplifies to "NP".
                SimplifiedLabel = LabelMajor;
                if (LabelType != null)
                    SimplifiedLabel = SimplifiedLabel + "_" + LabelType;
            }
        }

        /// <summary>
        /// The row index is cast to TokenType, so the rows must stay in enum order 0 to 3. Other is
        /// never returned, and an unlisted token throws.
        /// </summary>
        private TokenType GetTokenType(string token)
        {
            string[][] TokenTypes = new string[][]{
                new string[]{"PN","TTL","Q","IJ","FW"},   // TokenType.Type
                new string[]{"APP","SBJ","OBJ","PRD","ADV","TPC","IO"}, // TokenType.Role
                new string[]{"EXT","MNR","DIR","PRP","LOC","TMP","LGS","CND","FOC","BNF"},  // TokenType.RoleAndType
                new string[]{"HLN","1","2","3","4","5","SHORT"} }; //TokenType.Minor
            for (int i = 0; i < TokenTypes.GetLength(0); i++)
                for (int j = 0; j < TokenTypes[i].Length; j++)
                    if (token == TokenTypes[i][j])
                        return (TokenType)i;
            throw new Exception("Unexpected tolen'"+token+"'");
        }

        /// <summary>
        /// Missing parts print as "-". Example: "NP_PN_SBJ:NP/PN/SBJ/-(NP_PN)".
        /// </summary>
        public override string ToString()
        {
            return Label + ":" + LabelMajor + "/" + (LabelType == null ? "-" : LabelType) + "/" + (SemanticRole == null ? "-" : SemanticRole) + "/" + (LabelMinor == null ? "-" : LabelMinor) + "(" + SimplifiedLabel + ")";
        }
    }
}
