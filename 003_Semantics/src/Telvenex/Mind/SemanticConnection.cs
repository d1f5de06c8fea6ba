/*
 * Links a parent and a child SemanticNode as an edge. The parent is stored in Incoming, the child
 * in Outgoing, and the attribute in the edge's Value. Connect builds such a link and registers it
 * on both nodes, and SemanticRole resolves Role through the parent's pattern.
 */
using System;
using Pyramid;
using Semantics.Base;

namespace Telvenex.Mind
{
    [Serializable]
    public class SemanticConnection : Edge
    {

        public int Role;
        public Conception Conception;
        public string Attribute
        {
            get { return this.Value; }
            set { this.Value = value; }
        }
        public SemanticNode Parent
        {

            get { return (SemanticNode)Incoming; }
            set { this.Incoming = value; }
        }

        public override string ToString()
        {
            return Parent + "->(" + Role + Attribute + ")->" + Child; ;
        }

        public SemanticNode Child
        {

            get { return (SemanticNode)Outgoing; }
            set { this.Outgoing = value; }
        }
        public Node Node
        {
            get { return Ego; }
            set { this.Ego = value; }
        }
        public SemanticRole SemanticRole
        {
            get
            {
                // When the parent has no pattern there is no role table, so the property returns
                // null; otherwise Role is used as an index into Parent.Pattern.Roles.
                if (this.Parent.Pattern == null)
                    return null;
                return Parent.Pattern.Roles[Role];
            }
        }

        public static SemanticConnection Connect(SemanticNode child, SemanticNode parent)
        {
            SemanticConnection connection = new SemanticConnection();
            connection.Child = child;
            connection.Parent = parent;
            // Both nodes are updated so the link can be walked upward from the child and downward
            // from the parent.
            child.Parents.Add(connection);
            parent.Children.Add(connection);
            return connection;
        }
    }
}
