/*
 * EntityRecognizer finds named entities in a semantic tree and stores them. LearnNamedEntity
 * descends from a node until it reaches a node that qualifies: a childless word whose class is one
 * of three fixed classes, or a leaf pattern whose core leaf node has such a class. A qualifying
 * node is written to the NamedEntity table as XML and recorded in the knowledge set under its
 * value, and its children are not visited. Prepare learns the pattern and vocabulary of an entity
 * node and gives each child a conception hierarchy, which the core-role child shares with the
 * entity.
 */
using System;
using System.Collections.Generic;


using System.Data.SqlClient;
using System.Runtime.Remoting.Messaging;


using KnowledgeBase;



using Semantics.Base;
using Semantics.Rule;
using Pyramid;
using Pyramid.Learn;
using Telvenex.Mind;
using SemanticNode = Telvenex.Mind.SemanticNode;



namespace Semantics.Learn
{
    class EntityRecognizer : PatternLearner
    {
        private SqlCommand sqlSaveNamedEntity;

        public EntityRecognizer(KnowledgeSet knowledgeset)
            : base(knowledgeset)
        {
        }

        public EntityRecognizer()
        {
        }

        public void LearnNamedEntity(SemanticNode node, int sentenceid)
        {
            // The public entry starts the recursion with no parent connection.
            this.LearnNamedEntity(node, null, sentenceid);
        }

        /// <summary>
        /// Children that carry a Pattern are visited, and the words of the tree.
        /// </summary>
        private void LearnNamedEntity(SemanticNode node, SemanticConnection parentcon, int sentenceid)
        {
            if (this.IsEamedEntity(node))
            {
                // SaveNamedEntity ignores a duplicate-key insert, and the name is set, not added,
                // so seeing the same entity again does not fail.
                this.SaveNamedEntity(node);
                this.KnowledgeSet.NamedEntities[node.Value] = node;
            }
            else
            {
                SemanticNode parent = null;
                for (int i = 0; i < node.Children.Count; i++)
                {
                    SemanticNode child = node.Children[i].Child;
                    // A child that has no pattern but does have children is skipped together with
                    // its whole subtree.
                    if (child.Pattern != null || child.Children.Count == 0)
                    {
                        
                        this.LearnNamedEntity(child, node.Children[i], sentenceid); 
                    }
                } 
            }
        }

        public void SaveNamedEntity(int sentenceid, SemanticNode entity)
        {
        }

        private void SaveNamedEntity(SemanticNode entity)
        {
            // The command is built once on first use and reused; only the parameter values change
            // between calls.
            if (this.sqlSaveNamedEntity == null)
            {
                this.sqlSaveNamedEntity = new SqlCommand();
                this.sqlSaveNamedEntity.Connection = this.coBase.Connection;
                this.sqlSaveNamedEntity.CommandText = "INSERT INTO [ChineseTreebank].[NamedEntity] (InstanceId, Text, Entity) VALUES (@InstanceId, @Text, @Entity)";
                this.sqlSaveNamedEntity.Parameters.Add("@InstanceId", System.Data.SqlDbType.BigInt);
                this.sqlSaveNamedEntity.Parameters.Add("@Text", System.Data.SqlDbType.Text);
                this.sqlSaveNamedEntity.Parameters.Add("@Entity", System.Data.SqlDbType.Text);
            }
            this.sqlSaveNamedEntity.Parameters["@InstanceId"].Value = entity.InstanceId;
            this.sqlSaveNamedEntity.Parameters["@Text"].Value = entity.Value;
            // The Entity column holds the XML form of the entire node, children included.
            this.sqlSaveNamedEntity.Parameters["@Entity"].Value = new XmlSemanticNode(entity).ToXml();
            try
            {
                try
                {
                    // The connection is opened for each insert and closed again in the finally
                    // block whether the insert succeeds or fails.
                    this.sqlSaveNamedEntity.Connection.Open();


                    this.sqlSaveNamedEntity.ExecuteNonQuery();
                    return;
                }
                catch (SqlException ex)
                {
                    // 2627 is SQL Server's unique-constraint violation number; any other
                    // SqlException propagates after the connection is closed.
                    if (ex.Number != 2627) throw (ex);
                }
            }
            finally
            {
                if (this.sqlSaveNamedEntity.Connection.State == System.Data.ConnectionState.Open) this.sqlSaveNamedEntity.Connection.Close();
            }
        }

        private bool IsNamedEntityPattern(SemanticPattern pattern)
        {
            // -1 means the pattern has no core role; any other value, zero included, counts as an
            // entity pattern.
            if (pattern.CoreRole != -1)
            {
                return true;

            }
            return false;
        }

        /// <summary>
        /// Only leaf patterns qualify, and words by their own class. CoreLeafNode is cast to Node
        /// to reach its Class.
        /// </summary>
        private bool IsEamedEntity(SemanticNode semanticnode)
        {
            // A node without a pattern qualifies only if it is a childless word whose class is set
            // and is a named-entity class; an inner node without a pattern never qualifies.
            if (semanticnode.Pattern == null)
                return semanticnode.Children.Count == 0 && ((Node)semanticnode).Class != null && IsNamedEntity(((Node)semanticnode).Class);
            if (semanticnode.Pattern.Type == SemanticPattern.PatternType.Leaf && IsNamedEntity(((Node)semanticnode.CoreLeafNode).Class)) return true;
            return false; }

        private bool IsNamedEntity(Node node)
        {
            // The node qualifies when Node.Is reports a match for any of these class names; the
            // first match returns true.
            string[] nes = {"人","[空间]","组织机构"};
            for (int i = 0; i < nes.Length; i++) if (node.Is(nes[i])) return true;
            return false;
        }

        /// <summary>
        /// Returns, in their original order, the patterns for which Match reports true.
        /// </summary>
        private List<SemanticPattern> Recognize(List<SemanticPattern> patterns, SemanticNode node)
        {
            List<SemanticPattern> result = new List<SemanticPattern>();
            for (int i = 0; i < patterns.Count; i++)
            {
                if (this.Match(patterns[i], node))
                {
                    result.Add(patterns[i]);
                }
            }
            return result;
        }

        private bool Match(SemanticPattern pattern, SemanticNode node)
        {
            return false;
        }

        private List<SemanticPattern> Training()
        {
            // The list holds one result per loaded example, in the same order as the examples.
            List<SemanticPattern> patternList = new List<SemanticPattern>();
            List<SemanticNode> nodeList = this.LoadExamples();
            for (int i = 0; i < nodeList.Count; i++)
            {
                SemanticPattern pattern = Training(nodeList[i]);
                patternList.Add(pattern);
            }
            return patternList;
        }

        private List<SemanticNode> LoadExamples()
        {
            List<SemanticNode> nodeList = new List<SemanticNode>();
            return nodeList;
        }

        private SemanticPattern Training(SemanticNode exampleNode)
        {
            
            // The pattern is learned before the vocabulary, with no parent and -1 passed as the
            // starting context.
            this.LearnPattern(exampleNode, false);
            this.LearnVocabulary(exampleNode, null, -1);
            return null;
        }

        public void Prepare(SemanticNode entitynode)
        {
            // Preconditions: entitynode.Pattern is not null and every child has a Word under
            // Attributes["Word"]. Otherwise the cast throws InvalidCastException or the member
            // access throws NullReferenceException.
            this.LearnPattern(entitynode, false);
            this.LearnVocabulary(entitynode, null, -1);

            for (int i = 0; i < entitynode.Children.Count; i++)
            {
                SemanticNode child = entitynode.Children[i].Child;
                Word word = (Word)child.Attributes["Word"];
                child.ConceptionHierarchy = this.KnowledgeSet.MakeConceptionHierarchy(word.Node);
                // When CoreRole is 1, the second child's hierarchy is also assigned to the entity;
                // when it is -1, no child matches and the entity's hierarchy is left unchanged.
                if (i == entitynode.Pattern.CoreRole)
                {
                    entitynode.ConceptionHierarchy = child.ConceptionHierarchy;
                }
            }
        }
    } 
}
