/*
 * Holds one shared set of ontology nodes for the relation kinds the semantic code uses
 * (refinement, hierarchy, co-occurrence, restraint, disambiguation and others). The set is created
 * lazily on first access to SpecialNodes and filled by ResolveRelationNodes from a Pyramid Graph
 * by label. Until that call runs, every field reads null.
 */
using Pyramid;

namespace Semantics
{
    public class Context
    {
        /// <summary>
        /// Plain holder of resolved relation nodes; its fields are written only by
        /// ResolveRelationNodes and read through Context.SpecialNodes.
        /// </summary>
        public class SpecialNodesCollection
        {
            /*转换关系网络*/
            public Node RelationNodePatternRefine;
            public Node RelationNodeHierarchy;            
            public Node RelationNodeInstance_Pattern;

            /*节点关系网络*/
            /// <summary>
            /// ActiveNode2 共现于 ActiveNode1
            /// </summary>
            public Node RelationNodeConstrain;

            /// <summary>
            /// ActiveNode2 抑制 ActiveNode1
            /// </summary>
            public Node RelationNodeRestrain;

            /// <summary>
            /// ActiveNode2 消歧 ActiveNode1
            /// </summary>
            public Node RelationNodeDisambiguate;

            /// <summary>
            /// ActiveNode2 与 ActiveNode1 相反
            /// </summary>
            public Node RelationNodeContradict;

            /// <summary>
            /// ActiveNode2 等同于 ActiveNode1
            /// </summary>
            public Node RelationNodeIdentical;

            /// <summary>
            /// ActiveNode2 与 ActiveNode1 构成一对 对称
            /// </summary>
            public Node RelationNodeSymmetrical;
            public Node RelationNodeAttribute;

            /// <summary>
            /// ActiveNode2 与 ActiveNode1 有共现关系 
            /// </summary>
            public Node RelationNodeCollocation;

            /// <summary>
            /// 特殊节点
            /// </summary>
            public Node SpecialNodeTransitive;
        }

        private static SpecialNodesCollection _specialNodes;

        /// <summary>
        /// Creates the holder on first access and returns the same instance afterwards, so values
        /// resolved once are seen everywhere.
        /// </summary>
        public static SpecialNodesCollection SpecialNodes
        {
            get
            {
                if (_specialNodes == null)
                    _specialNodes = new SpecialNodesCollection();
                return _specialNodes;
            }
        }

        /// <summary>
        /// Overwrites every field from the given ontology. Calling it again with another graph
        /// replaces all the references at once.
        /// </summary>
        public static void ResolveRelationNodes(Graph ontology)
        {
            SpecialNodes.RelationNodePatternRefine = ontology.ResolveNode("[精细]");
            SpecialNodes.RelationNodeHierarchy = ontology.ResolveNode("[继承]");
            SpecialNodes.RelationNodeInstance_Pattern = ontology.ResolveNode("[实例模式]");
            SpecialNodes.RelationNodeConstrain = ontology.ResolveNode("[共现]");
            SpecialNodes.RelationNodeRestrain = ontology.ResolveNode("[抑制]");
            SpecialNodes.RelationNodeDisambiguate = ontology.ResolveNode("[消歧]");
            // These three relations are looked up inside the "[关系]" category, and the first match
            // is taken.
            SpecialNodes.RelationNodeContradict = ontology.ResolveNodeInCategory("相反", "[关系]")[0];
            SpecialNodes.RelationNodeIdentical = ontology.ResolveNodeInCategory("等同", "[关系]")[0];
            SpecialNodes.RelationNodeSymmetrical = ontology.ResolveNodeInCategory("对称", "[关系]")[0];
            SpecialNodes.RelationNodeAttribute = ontology.ResolveNode("属性");
            // Resolves the same label as RelationNodeConstrain, so both fields refer to whatever
            // node the ontology returns for it.
            SpecialNodes.RelationNodeCollocation = ontology.ResolveNode("[共现]");
            SpecialNodes.SpecialNodeTransitive = ontology.ResolveNode("传递性");
        }
    }
}
