using System;
using System.Reflection;
using Semantics.Base.SemanticWeb;

namespace Semantics.Base
{
    /// <summary>
    /// Summary description for SemanticConnection.
    /// </summary>
    [Serializable()]
    public class SemanticConnection : Semantics.Base.Edge
    {
        /// <summary>
        /// Owner node
        /// </summary>
        public SemanticNode Parent
        {
            get{return (SemanticNode)this.Incoming;}
            set{this.Incoming=value;}
        }
        
        /// <summary>
        /// Child node
        /// </summary>
        public SemanticNode Child
        {
            get{return (SemanticNode)this.Outgoing;}
            set{this.Outgoing=value;}
        }

        /// <summary>
        /// Semantic role to which this connection refers
        /// </summary>
        public int Role;
        /// <summary>
        /// Actual value of the attribute which this connection fills in
        /// </summary>
        public string Attribute
        {
            get{return this.Value;}
            set{this.Value=value;}
        }
        /// <summary>
        /// Text of the element to which this connection refers 
        /// </summary>
        public Node Node
        {
            get{return this.Class;}
            set{this.Class=value;}
        }
        /// <summary>
        /// Pointer to the corresponding conception after instantiation
        /// </summary>
        public Conception Conception;

        public override string ToString()
        {
            // Role and Attribute are joined with no separator, so role 1 with attribute "ab"
            // prints as "1ab".
            return Parent+"->("+Role+Attribute+")->"+Child; ;
        }

        /// <summary>
        /// Returns null when the parent node has no pattern; Role must be a valid index into that
        /// pattern's roles.
        /// </summary>
        public SemanticRole SemanticRole
        {
            get
            {
                if (Parent.Pattern== null )return null;
                return Parent.Pattern.Roles[Role];
            }
        }

        /// <summary>
        /// Connect child with parent. Returns connection.
        /// </summary>
        public static SemanticConnection Connect(SemanticNode child,SemanticNode parent)
        {
            // Nothing checks for an existing link, so calling this twice with the same pair adds a
            // second connection to each list.
            SemanticConnection conx=new SemanticConnection();
            conx.Child=child;conx.Parent=parent;
            child.Parents.Add(conx);
            parent.Children.Add(conx);
            return conx;
        }
    
    }
}
