using System.Collections;

namespace Telvenex.Mind
{
    /// <summary>
    /// A node of a SemanticTree: a type (such as "vp"), the word of a leaf as its value, and child
    /// nodes.
    /// </summary>
    public class SemanticTreeNode
    {
        public string Type;
        public string Value;
        public Hashtable Attributes = new Hashtable();
        public SemanticTreeNode ParentNode;
        private SemanticTreeNodeCollection collection;
        public readonly SemanticTreeNodeCollection ChildNodes;

        public SemanticTreeNode(string type)
        {
            Type = type;
            ChildNodes = new SemanticTreeNodeCollection(this);
        }

        /// <summary>
        /// The node after this one in the list that holds it, or null.
        /// </summary>
        public SemanticTreeNode NextSibling
        {
            get
            {
                if (collection == null)
                    return null;
                int i = collection.IndexOf(this);
                return i + 1 < collection.Count ? collection[i + 1] : null;
            }
        }

        /// <summary>
        /// A deep copy of the node and its children, detached from any parent.
        /// </summary>
        public SemanticTreeNode Copy()
        {
            SemanticTreeNode copy = new SemanticTreeNode(Type);
            copy.Value = Value;
            foreach (DictionaryEntry de in Attributes)
                copy.Attributes[de.Key] = de.Value;
            foreach (SemanticTreeNode child in ChildNodes)
                copy.ChildNodes.Add(child.Copy());
            return copy;
        }

        public override string ToString()
        {
            return Type + (Value == null ? "" : ":" + Value);
        }

        /// <summary>
        /// The child nodes of a node (or the top nodes of a tree, with no owner).
        /// </summary>
        public class SemanticTreeNodeCollection : CollectionBase
        {
            private SemanticTreeNode owner;

            public SemanticTreeNodeCollection(SemanticTreeNode owner)
            {
                this.owner = owner;
            }

            public SemanticTreeNode this[int index]
            {
                get { return (SemanticTreeNode)List[index]; }
            }

            public int Add(SemanticTreeNode node)
            {
                node.ParentNode = owner;
                node.collection = this;
                return List.Add(node);
            }

            public int IndexOf(SemanticTreeNode node)
            {
                return List.IndexOf(node);
            }
        }
    }
}
