/*
 * Models a concept in a hierarchy: each conception has a value, text, hash, attributes it owns,
 * one Parent link, and lists of super- and sub-conceptions. Lookups such as
 * FindAttributeThroughHierarchy, IsParent and GetParents walk only the Parent chain. Is and
 * FindSuperConception search the SuperConceptions graph depth-first. Copy clones the conception
 * with LocalCopy and then rebuilds its super graph, making one shared copy for each value reached
 * twice and linking Parent, SuperConceptions and SubConceptions in both directions. IsEqual
 * compares value, attributes, set members and the whole Parent chain.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Semantics.Base
{
    /// <summary>
    /// Summary description for Conception.
    /// </summary>
    [Serializable]
    public class Conception
    {
        public string Value;
        public string Text;
        public string EngWord;

        public string Hash;
        public int Generation;
        public Node Node;
        public bool IsRadiation;
        public bool IsSubsumed;
        /// <summary>
        /// Upward links followed by Is, FindSuperConception and Copy. The attribute and parent
        /// lookups use Parent instead.
        /// </summary>
        public List<Conception> SuperConceptions = new List<Conception>();
        public List<Conception> SubConceptions = new List<Conception>();
        /// <summary>
        /// ID is returned as the hash code. LocalCopy does not carry it, so a copy hashes as zero
        /// until ID is assigned.
        /// </summary>
        public int ID;
        public int SourceId;
        public bool IsAccepted;
        public Conception ChildConception;
        public ConnectionCollection Neighbors = new ConnectionCollection();
        public ConnectionCollection LocalRelations = new ConnectionCollection();
        public ConnectionCollection Parents = new ConnectionCollection();
        /// <summary>
        /// Single upward link walked by GetParents, IsParent, IsEqual and both attribute-hierarchy
        /// methods.
        /// </summary>
        public Conception Parent = null;

        public ConceptionAttributeCollection Attributes;

        public Conception()
        {
            // Attributes is created with this conception as its owner in every constructor.
            Attributes = new ConceptionAttributeCollection(this);
        }

        public Conception(Node node)
        {
            if (node == null)
                throw new ArgumentNullException("Node is null!");
            Attributes = new ConceptionAttributeCollection(this);
            Node = node;
            // Value is read from the node once, so assigning Node.Value later does not change this
            // conception's Value.
            Value = Node.Value;
        }

        public Conception(string value)
        {
            Attributes = new ConceptionAttributeCollection(this);
            Value = value;
        }


        /// <summary>
        /// Climbs Parent while the conception has no Node, making a Node(0, Value) for each one. It
        /// then starts from the nearest Node's own parents, or from an empty table if the chain
        /// ends without a Node, and adds the local entries keyed by Value. Example: "a" (no node)
        /// to "b" (no node) to c (with node) gives c.Node's parents plus entries for "a" and "b".
        /// </summary>
        public Hashtable GetParents()
        {
            Hashtable parents = null;
            List<Node> local = new List<Node>();
            Conception head = this;
            while (head.Node == null)
            {
                local.Add(new Node(0, head.Value));
                if (head.Parent == null)
                    break;
                head = head.Parent;
            }
            if (head.Node == null)
                parents = new Hashtable();
            else
                parents = head.Node.GetParents();
            // Hashtable.Add throws ArgumentException when a value is already a key, for example
            // when two conceptions on the chain share a value.
            for (int i = 0; i < local.Count; i++)
                parents.Add(local[i].Value, local[i]);
            return parents;

        }
        public Conception FindSuperConception(string value)
        {
            return FindSuperConception(this, value);
        }
        /// <summary>
        /// Searches depth-first in list order and checks current before its supers, so this
        /// conception matches its own Value. Returns null when nothing matches.
        /// </summary>
        Conception FindSuperConception(Conception current, string value)
        {
            if (current.Value == value)
                return current;
            else
            {
                for (int i = 0; i < current.SuperConceptions.Count; i++)
                {
                    Conception result = FindSuperConception(current.SuperConceptions[i], value);
                    if (result != null)
                        return result;
                }
            }
            return null;
        }
        /// <summary>
        /// Only the upward graph is rebuilt. Sub-conceptions of the source are not copied, apart
        /// from the links made back to each copy.
        /// </summary>
        public Conception Copy()
        {
            Conception result = LocalCopy();
            Hashtable visited = new Hashtable();
            CopySuperConceptions(this, result, visited);
            return result;
        }
        void CopySuperConceptions(Conception current, Conception currentCopy, Hashtable visited)
        {
            for (int i = 0; i < current.SuperConceptions.Count; i++)
            {
                Conception conception = current.SuperConceptions[i];
                // The Hashtable indexer yields null for a missing key, so this tests whether the
                // super was already copied. A super reached by two paths therefore gets one shared
                // copy.
                if (visited[conception.Value] != null)
                {
                    Conception sharedCopy = (Conception)visited[conception.Value];
                    currentCopy.Parent = sharedCopy;
                    currentCopy.SuperConceptions.Add(sharedCopy);
                    sharedCopy.SubConceptions.Add(currentCopy);
                }
                else
                {
                    Conception superCopy = conception.LocalCopy();
                    // Parent ends up as the last super copy linked, so with several supers only the
                    // final one is reachable through Parent.
                    currentCopy.Parent = superCopy;
                    currentCopy.SuperConceptions.Add(superCopy);
                    superCopy.SubConceptions.Add(currentCopy);
                    CopySuperConceptions(conception, superCopy, visited);
                    // The entry is registered only after the copy's own supers have been copied.
                    visited.Add(conception.Value, superCopy);
                }
            }
        }
        /// <summary>
        /// Copies one conception without its links. ConceptionSet members go through Copy and
        /// attributes through their own Copy, while Node is shared by reference. ID, EngWord,
        /// IsRadiation, IsSubsumed, Parent and the relation collections keep their defaults.
        /// </summary>
        public Conception LocalCopy()
        {
            Conception result = null;
            if (this is ConceptionSet)
            {
                result = new ConceptionSet(Value);
                for (int i = 0; i < ((ConceptionSet)this).Members.Count; i++)
                {
                    ((ConceptionSet)result).Members.Add(((ConceptionSet)this).Members[i].Copy());
                }
            }
            else
                result = new Conception(Value);
            result.Text = Text;
            result.Hash = Hash;
            result.Generation = Generation;
            result.Node = Node;
            result.SourceId = SourceId;
            result.IsAccepted = IsAccepted;
            foreach (ConceptionAttribute attribute in Attributes)
                result.Attributes.Add(attribute.Copy());
            return result;

        }
        /// <summary>
        /// Builds Value, then ":Text" if Text is set, then "(name:value;...)" if there are
        /// attributes, then "[Hash]". Example: "dog:canine(color:brown;)[h1]".
        /// </summary>
        public override string ToString()
        {
            try
            {
                string result = Value;
                if (Text != null)
                    result += ":" + Text;
                if (Attributes.Count > 0)
                {
                    result += "(";
                    foreach (ConceptionAttribute attribute in Attributes)
                    {
                        result = result + attribute.Name + ":" + attribute.Value + ";";
                    }
                    result += ")";
                }
                // A null Hash leaves the brackets empty, as in "dog[]".
                result = result + "[" + Hash + "]";
                return result;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }
        public override int GetHashCode()
        {
            return ID;
        }
        /// <summary>
        /// The format argument is ignored and the result is Text(Value), for example "canine(dog)".
        /// </summary>
        public string ToString(string format)
        {
            return Text + "(" + Value + ")";
        }
        /// <summary>
        /// Fails on the first mismatch of Value, attribute count, an attribute found by name, or
        /// set members. It then recurses up both Parent chains, which must have the same length and
        /// equal conceptions at each level.
        /// </summary>
        public virtual bool IsEqual(Conception target)
        {
            if (this.Value != target.Value)
                return false;
            if (this.Attributes.Count != target.Attributes.Count)
                return false;
            for (int i = 0; i < this.Attributes.Count; i++)
            {
                // Attributes are matched by name rather than position, so their order may differ
                // between the two conceptions.
                ConceptionAttribute attribute = target.Attributes[this.Attributes[i].Name];
                if (attribute == null)
                    return false;
                if (!attribute.Value.IsEqual(this.Attributes[i].Value))
                    return false;
            }
            if (this is ConceptionSet)
            {
                if (!(target is ConceptionSet))
                    return false;
                else if (!((ConceptionSet)this).IsEqual((ConceptionSet)target))
                    return false;
            }
            if (Parent == null && target.Parent == null)
                return true;
            if ((Parent == null && target.Parent != null) ||
                (Parent != null && target.Parent == null))
                return false;
            return Parent.IsEqual(target.Parent);
        }
        /// <summary>
        /// True for this Value or any transitive super, following every SuperConceptions branch
        /// rather than just Parent.
        /// </summary>
        public bool Is(string conception)
        {
            if (this.Value == conception)
                return true;
            for (int i = 0; i < SuperConceptions.Count; i++)
            {
                if (SuperConceptions[i].Is(conception))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Starts at Parent, so a conception never counts as its own parent, and only the single
        /// Parent chain is checked.
        /// </summary>
        public bool IsParent(string parent)
        {
            for (Conception head = Parent; head != null; head = head.Parent)
            {
                if (head.Value == parent)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Searches nearest first, so a child's attribute hides an ancestor's attribute of the same
        /// name. Returns null when no conception on the chain has it.
        /// </summary>
        public ConceptionAttribute FindAttributeThroughHierarchy(string attribute)
        {
            for (Conception current = this; current != null; current = current.Parent)
            {
                ConceptionAttribute attr = current.Attributes[attribute];
                if (attr != null)
                    return attr;
            }
            return null;
        }
        /// <summary>
        /// Removes only the nearest matching attribute and leaves any on ancestors. Throws when no
        /// conception on the Parent chain has it.
        /// </summary>
        public void RemoteAttributeThroughHierarchy(string attribute)
        {
            Conception current = this;
            while (current != null)
            {
                ConceptionAttribute attr = current.Attributes[attribute];
                if (attr != null)
                {
                    current.Attributes.Remove(attr);
                    return;
                }
                current = current.Parent;
            }
            throw new Exception("No such attribute '" + attribute + "' in " + this);
        }
    }
}
