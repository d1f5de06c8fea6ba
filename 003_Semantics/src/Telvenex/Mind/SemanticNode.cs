/*
 * Models the semantic parse tree of a sentence as graph nodes. SemanticNode is a Node whose
 * children and parents are linked through SemanticConnection objects, and AddChildNode makes a
 * parent's Value the concatenation of its children's values, which the position helpers rely on
 * when they sum lengths to locate or place a subnode. The pattern and its core role steer the
 * recursive lookups of grammar node, sense, entity and star edges down the tree. SemanticStar
 * gathers scored edges around a center node, and SemanticEdge names its three ends by role.
 * SemanticNodeCollection is an ArrayList-backed list that keeps nodes ordered by Possibility and
 * links neighbours through PrevSibling and NextSibling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Pyramid;
using Semantics;
using Semantics.Base;

namespace Telvenex.Mind
{
    /// <summary>
    /// Star of edges around a Center node with local and accumulated scores; IsValid holds only
    /// while no other star is recorded in DefeatedBy.
    /// </summary>
    public class SemanticStar:Node
    {
        public List<SemanticEdge> SemanticEdges = new List<SemanticEdge>();
        public List<Edge> Edges = new List<Edge>();
        public SemanticNode CenterChild;
        public Node Center;
        public SemanticPattern Pattern;
        public SemanticStar DefeatedBy;
        public double LocalScore;
        public double AccumulatedScore;

        public bool IsValid
        {
            get
            {
                return DefeatedBy == null;
            }
        }

        /// <summary>
        /// Rebuilds the inherited Text field on every call: the center on the first line, then one
        /// line per entry of Edges; SemanticEdges is not printed.
        /// </summary>
        public override string ToString()
        {
            Text = "Center:" + Center + "\r\n";
            for (int i = 0; i < Edges.Count; i++)
            {
                Text += Edges[i] + "\r\n";
            }
            return Text;
        }

        /// <summary>
        /// Edge whose three ends are named by role: Subjective is Outgoing, Predictive is Ego and
        /// Objective is Incoming; the getters cast to SemanticNode, so an end holding another kind
        /// of Node throws InvalidCastException.
        /// </summary>
        public class SemanticEdge : Edge
        {
            public GraphGrammar.EdgeConstructor Pattern;
            public double Score;
            public SemanticNode Subjective
            {
                get { return (SemanticNode)(Node)Outgoing; }
                set { Outgoing = value; }
            }
            public SemanticNode Predictive
            {
                get { return (SemanticNode)(Node)Ego; }
                set { Ego = value; }
            }
            public SemanticNode Objective
            {
                get { return (SemanticNode)(Node)Incoming; }
                set { Incoming = value; }
            }
        }
    }
    [Serializable()]
    public class SemanticNode : Node
    {
        private int _sentenceid;
        public int SentenceId
        {
            set
            {
                // Setting the id also sets it on every descendant through the child connections,
                // so a whole subtree shares one sentence id.
                _sentenceid = value;
                foreach(SemanticConnection connection in Children)
                    connection.Child.SentenceId=value;
            }
            get
            {
                return _sentenceid;
            }
        }
        private long _instanceid;
        public short Start
        {
            // Position of the first leaf, preferring the attached LanguageNode's leaf when there
            // is one; truncated to short, like Length.
            get
            {
                if (LanguageNode == null)
                    return (short)this.LeafHead.AbsolutePos;
                else
                    return (short)this.LanguageNode.LeafHead.AbsolutePos;
            }
        }
        public short Length
        {
            get
            {
                return (short)Value.Length;
            }
        }
        public long InstanceId
        {
            get
            {
                return MakeInstanceId(SentenceId, Start, Length);
            }
        }
        /// <summary>
        /// Layout: sentence id from bit 32 up, start in bits 16 to 31, length in the low 16 bits.
        /// Example: sentence 2, start 5, length 3 gives 2*4294967296 + 5*65536 + 3 = 8590262275;
        /// GetSubNode(long) reads start and length back from the low 32 bits.
        /// </summary>
        public static long MakeInstanceId(int sentenceid, int start, int length)
        {
            return sentenceid * (Int64)0x100000000 + start * 0x10000 + length;
        }
        /// <summary>
        /// Hides Node.Value with the same behaviour, so reads and writes through a SemanticNode
        /// reference and through a Node reference reach one stored value.
        /// </summary>
        public new string Value
        {
            set
            {
                base.Value = value;
            }
            get
            {
                return base.Value;
            }
        }
        public SliceType Type;
        public Conception Conception;
        [NonSerialized()]
        public System.Collections.Hashtable ConceptionHierarchy;// the string is value of node, bool meant is the sub or super node 
        public string NodeConception;//这是pattern的概念节点，存放出所构成的整个phrase的基本概念，即它在phrase中的直接作用
        public SemanticConnectionCollection Children;
        public SemanticConnectionCollection Parents;
        public Node SubsumedNode;
        /// <summary>
        /// Child connection at the pattern's CoreRole index; null with a trace message when there
        /// is no pattern or no core role, and null without a message when there are too few
        /// children, e.g. CoreRole 2 with two children.
        /// </summary>
        public SemanticConnection CoreBranch
        {
            get
            {
                if (Pattern == null)
                {
                    System.Diagnostics.Trace.TraceInformation("SemanticNode '" + ToString() + "'(" + SentenceId + "/" + Start + "/" + Length + ") has no semantic pattern!");
                    return null;
                }
                if (Pattern.CoreRole == -1)
                {
                    System.Diagnostics.Trace.TraceInformation("semantic pattern '" + Pattern + "'has no core role !");
                    return null;
                }
                if (Children.Count < Pattern.CoreRole + 1)
                {
                    return null;
                }
                return Children[Pattern.CoreRole];
            }
        }
        public SemanticNode CoreLeafNode
        {
            get
            {
                // Descends through the core branches until a Words node is reached; null when a
                // node on the way has no core branch.
                if (Type == SliceType.Words)
                    return this;
                else if (CoreBranch == null)
                    return null;
                else
                    return CoreBranch.Child.CoreLeafNode;
            }
        }
        public Node Center
        {
            get
            {
                // Words nodes give Ego; every phrase pattern type uses the star's center, except a
                // subsuming pattern whose core child is itself a phrase, which takes that child's
                // center recursively. Other slice types and pattern types throw, and a phrase
                // needs a pattern and, when subsuming, a Star.
                switch (Type)
                {
                    case SliceType.Words:
                        return Ego;
                    case SliceType.Phrase:
                        switch (Pattern.Type)
                        {
                            case SemanticPattern.PatternType.Subsuming:
                                SemanticNode child = Children[Pattern.CoreRole].Child;
                                if (child.Type == SliceType.Phrase)
                                    return child.Center;
                                return this.Star.Center;
                            case SemanticPattern.PatternType.Combinatory:
                                return this.Star.Center;
                            case SemanticPattern.PatternType.Relational:
                                return this.Star.Center;
                            case SemanticPattern.PatternType.Collective:
                                return this.Star.Center;
                            default:
                                throw new Exception("Unhandled pattner type '" + Pattern.Type + "'!");
                        }
                    default:
                        throw new Exception("Unhandled SemanticNode type '" + Type + "'!");
                }
            }
        }

        private List<Edge> _edges;
        public List<Edge> Edges
        {
            get
            {
                // Created on first read, so callers never see a null list.
                if (_edges == null)
                    _edges = new List<Edge>();
                return _edges;
            }
        }
        /// <summary>
        /// The grammar node this subtree stands for: leaves and character-level phrases use Ego,
        /// combinatory and syntax patterns use their conception node, others follow the core role, and
        /// collectives intersect the grammar nodes of their member children.
        /// </summary>
        public Node GrammarNode
        {
            get
            {
                // Any slice type other than Phrase, leaves included, is its own grammar node
                // through Ego.
                if (Type != SliceType.Phrase)
                    return Ego;
                if (Children.Count == 0)
                {
                    throw new Exception("Unexpected!");
                }
                if (Children[0].Child.Type == SliceType.Character)
                    return Ego;
                if (Pattern == null)
                    throw new Exception("Non-leaf node has no pattern!");
                // a syntax pattern (one learnt from the corpus without a head role) stands for its
                // conception too
                if (Pattern.Type == SemanticPattern.PatternType.Combinatory || Pattern.Type == SemanticPattern.PatternType.Syntax)
                {
                    return Pattern.ConceptionNode;
                }
                
                // For the remaining pattern types a core role wins before the collective and
                // relational rules are tried.
                if (Pattern.CoreRole != -1)
                {
                    return Children[Pattern.CoreRole].Child.GrammarNode;
                }
                if (Pattern.Type == SemanticPattern.PatternType.Collective)
                {
                    NodeList nodes = new NodeList();
                    foreach (SemanticConnection connection in Children)
                    {
                        // Only children whose role attribute is "[成员]" take part; the result is
                        // what NodeList.Intersect makes of their grammar nodes.
                        if (connection.SemanticRole.Attribute == "[成员]")
                            nodes.Add(connection.Child.GrammarNode);
                    }
                    return nodes.Intersect();
                }
                if (Pattern.Type == SemanticPattern.PatternType.Relational)
                {
                    // Relational patterns without a core role take the grammar node of the child
                    // found by the "[关系]" role through the collection's string indexer.
                    return Children["[关系]"].Child.GrammarNode;
                }
                
                throw new Exception("Unhandled!");

            }
        }
        /// <summary>
        /// Follows the core role down to a non-phrase node; for a collective without core role, the
        /// first child whose pattern role is Member is returned as it is, without descending
        /// further. Any other case throws SemanticNodeSenseCannotDeterminedExpcetion.
        /// </summary>
        public SemanticNode SenseLeafNode
        {
            get
            {
                if (Type != SliceType.Phrase)
                    return this;
                if (Pattern.CoreRole != -1)
                {
                    return Children[Pattern.CoreRole].Child.SenseLeafNode;
                }
                if (Pattern.Type == SemanticPattern.PatternType.Collective)
                {
                    for (int i = 0; i < Children.Count; i++)
                    {
                        if (Pattern.Roles[i].RoleType == SemanticRole.SemanticRoleType.Member)
                            return Children[i].Child;
                    }
                }
                throw new SemanticNodeSenseCannotDeterminedExpcetion(this);
            }
        }
        public Node Sense
        {
            get
            {
                // The sense is the Ego of that leaf, so this throws in the same cases as
                // SenseLeafNode.
                return SenseLeafNode.Ego;
            }
        }
        public class SemanticNodeSenseCannotDeterminedExpcetion : Exception
        {
            private SemanticNode SemanticNode = null;
            public SemanticNodeSenseCannotDeterminedExpcetion(SemanticNode semanticnode)
                : base("Can not determine the sense of SemanticNdoe '" + semanticnode + "'!")
            {
                SemanticNode = semanticnode;
            }
        }
        /// <summary>
        /// Stays null until the first AddSenseTerminateSuperNode call creates it, so readers must
        /// check for null.
        /// </summary>
        public List<SemanticConnection> SenseTerminateSupers=null;
        public void AddSenseTerminateSuperNode(SemanticConnection super)
        {
            if (SenseTerminateSupers == null)
                SenseTerminateSupers = new List<SemanticConnection>();
            SenseTerminateSupers.Add(super);
        }
        /// <summary>
        /// 判断当前实体(对象)的类型，原理是寻找表示对象属性的GrammarNode
        /// </summary>
        public Node EntityNode
        {
            get
            {
                // Without a pattern the node's own Ego is returned, even for a phrase, where
                // GrammarNode would instead need a pattern.
                if (Pattern == null)
                    return Ego;
                else
                {
                    SemanticNode child;
                    //角色比较的原则是有实体角色比实体角色，如果没有实体角色，有核心角色，跟
                    //核心角色比较。如果是组合式，节点本身就表示实体名。否则，进一步向下（+
                    //人+，第一个人）进行比较。若最终到了叶子节点，用叶子节点比较。
                    if (Pattern.EntityRole != null)
                    {
                        child = Children[Pattern.EntityRole.RoleIndex].Child;
                        if (child.Pattern == null)//并非一定是叶子节点
                            return child.GrammarNode;
                        else
                            return child.EntityNode;
                    }
                    else if (Pattern.Type == SemanticPattern.PatternType.Combinatory)
                    {
                        return GrammarNode;
                    }
                    else if (Pattern.CoreRole != -1)
                    {
                        child = Children[Pattern.CoreRole].Child;
                        if (child.Pattern == null)//并非一定是叶子节点
                            return child.GrammarNode;
                        else
                            return child.EntityNode;
                    }
                    return GrammarNode;
                }
            }
        }
        /// <summary>
        /// Printed first by ToString; -1 until assigned.
        /// </summary>
        public int SN = -1;

        public SemanticNode HeadChild
        {
            get
            {
                // HeadChild and TailChild give null for a childless node; LeafHead and LeafTail
                // descend through them.
                if (Children.Count == 0)
                    return null;
                return Children[0].Child;
            }
        }
        public SemanticNode TailChild
        {
            get
            {
                if (Children.Count == 0)
                    return null;
                return Children[Children.Count - 1].Child;
            }
        }
        public SemanticNode SymbolNode;
        [NonSerialized()]
        public SemanticPosition Position;
        [NonSerialized()]
        public LangNode LanguageNode;
        [NonSerialized()]
        public SemanticNode Caliber;
        [NonSerialized()]
        public SemanticNode Previous;
        public SemanticNodeCollection Branch
        {
            // Builds a fresh collection on each read through SemanticNodeCollection.Add, which
            // reorders the children by Possibility and rewrites their PrevSibling and NextSibling
            // links; a childless node gives null, not an empty collection.
            get
            {
                if (Children.Count == 0)
                    return null;
                SemanticNodeCollection branch = new SemanticNodeCollection(this);
                for (int i = 0; i < Children.Count; i++)
                {
                    branch.Add(Children[i].Child);
                }
                return branch;
            }
        }
        [NonSerialized()]
        public SemanticNode Next;
        public SemanticNode LeafHead
        {
            get
            {
                // Follows the first child down to a symbol or a childless node; Start uses the
                // AbsolutePos of the node reached.
                if (Type == SliceType.Symbol)
                    return this;
                if (Children.Count == 0)
                    return this;
                SemanticNode head = HeadChild;
                return head.LeafHead;
            }
        }
        public SemanticNode LeafTail
        {
            get
            {
                // Follows the last child down; unlike LeafHead, a childless non-symbol node yields
                // its SymbolNode, which can be null.
                if (Type == SliceType.Symbol)
                    return this;
                if (Children.Count == 0)
                    return SymbolNode;
                SemanticNode tail = TailChild;
                return tail.LeafTail;
            }
        }

        public Node DefeatedReasonNode;
        /// <summary>
        /// Members from Same on carry no explicit number and continue after WordDefeatPhrase, so
        /// Same is 10, WeekerConception 11 and SemanticRole 12.
        /// </summary>
        public enum DefeatedReasonType
        {
            None = 0,
            Hierarchy = 1,// ustreeps
            Restrain=2,
            Possibility = 3,//classifier
            FrameConflict = 4,//quantifier combined invalid
            ChildDefeated = 5,
            WordSenseDisambugate=6,
            WordSensePriority=7,
            Transitive = 8,
            WordDefeatPhrase=9,
            Same,
            WeekerConception,
            SemanticRole
        }
        public DefeatedReasonType DefeatedReason = DefeatedReasonType.None;

        [NonSerialized()]
        private SemanticNode defeatedby;
        public SemanticNode DefeatedBy
        {
            get
            {
                return defeatedby;
            }
            set
            {
                defeatedby = value;
            }
        }
        [NonSerialized()]
        private Hashtable _attributes;
        public Hashtable Attributes
        {
            get
            {
                if (_attributes == null)
                    _attributes = new Hashtable();
                return _attributes;
            }
        }
        public SemanticNode AttributeConflict;
        public SemanticNode EquivalentTo;
        public SemanticNode FailedChild;
        public string Address
        {
            get
            {
                // The root's address is "0" and each level appends the role number of the first
                // parent connection, e.g. role 2 under role 1 under the root gives "012";
                // GetTreePathNode walks such a path back down.
                if (Parents.Count >= 1)
                    return Parents[0].Parent.Address + Parents[0].Role;
                else
                    return "0";
            }
        }

        public int StartPos
        {
            get
            {
                // Offset inside the root's Value: the first parent's StartPos plus the lengths of
                // the siblings before this node. Example: root children "ab" and "cde", the latter
                // with children "c" and "de"; "de" starts at 2 + 1 = 3.
                if (Parents.Count == 0)
                    return 0;
                SemanticNode parent = Parents[0].Parent;
                int i = parent.StartPos;
                for (int index = 0; index < parent.Children.Count; index++)
                {
                    SemanticNode child = parent.Children[index].Child;
                    if (child == this)
                    {
                        break;
                    }
                    i += child.Value.Length;
                }
                return i;
            }
        }
        public int Priority = -1;
        /// <summary>
        /// Orders nodes in SemanticNodeCollection.Add, where exactly 1.0 is appended and other
        /// values are kept in descending order.
        /// </summary>
        public double Possibility = 0.0;
        [NonSerialized()]
        public SemanticStar Star;
        public SemanticPattern Pattern;
        public int Confidence;

        public SemanticNode PrevSibling = null;
        public SemanticNode NextSibling = null;
        public int AbsolutePos = 0;
        /// <summary>
        /// Assigns absolute positions down the tree, giving each child its parent's position plus
        /// the lengths of earlier siblings, e.g. a node set to 10 with children "ab" and "cde" puts
        /// them at 10 and 12. GetSubNode relies on this having run over the subtree.
        /// </summary>
        public void SetAbsolutePos(int absolutepos)
        {
            AbsolutePos = absolutepos;
            int offset = 0;
            foreach (SemanticConnection connection in Children)
            {
                connection.Child.SetAbsolutePos(AbsolutePos + offset);
                offset += connection.Child.Value.Length;
            }
        }
        public long PosIdentifier
        {
            get
            {
                // Absolute position in the high 32 bits and length in the low 32, e.g. position 4
                // and length 2 give 4*4294967296 + 2 = 17179869186.
                return ((Int64)AbsolutePos << 32) + Value.Length;
            }
        }
        public bool IsParent(SemanticNode parent)
        {
            foreach (SemanticConnection connection in Parents)
            {
                if (connection.Parent == parent)
                    return true;
            }
            return false;
        }
        public SemanticNode GetTreePathNode(string treepath)
        {
            return GetTreePathNode(treepath, 0);
        }
        public SemanticNode GetSubNode(long instanceid)
        {
            // Only the low 32 bits are decoded, so the sentence id in the key is ignored: start is
            // bits 16 to 31 and length the low 16 bits, the inverse of MakeInstanceId within one
            // sentence.
            int start = (int)instanceid;
            start >>= 16;
            int length = (int)instanceid;
            length &= 0xFFFF;
            return GetSubNode(start, length);
        }
        public SemanticNode GetSubNode(int start, int length)
        {
            // Walks from this node's AbsolutePos into the child whose span covers start until
            // position and length match exactly; a non-matching childless node, or a start beyond
            // all children, throws ArgumentOutOfRangeException.
            int pos = AbsolutePos;
            if (pos == start && Value.Length == length)
                return this;
            for (int i = 0; i < Children.Count; i++)
            {
                int next = pos + Children[i].Child.Value.Length;
                if (next > start)
                    return Children[i].Child.GetSubNode(start, length);
                pos = next;
            }
            throw new ArgumentOutOfRangeException("找不到指定的子节点");
        }
        private SemanticNode GetTreePathNode(string treepath, int deepth)
        {
            // The path is "0" followed by one digit per level; at each depth the next digit picks
            // the child and the last digit returns it, e.g. "012" takes child 1, then its child 2.
            // A character below '0' throws.
            if (deepth == 0 && treepath == "0")
                return this;
            int index = treepath[deepth + 1] - '0';
            if (index < 0)
                throw new Exception("Invalid treepath '" + treepath + "'!");
            if (deepth == treepath.Length - 2)
                return Children[index].Child;
            return Children[index].Child.GetTreePathNode(treepath, deepth + 1);
        }
        /// <summary>
        /// this() creates the connection collections before the word's text, conception and node
        /// are taken over.
        /// </summary>
        public SemanticNode(Word word)
            : this()
        {
            Value = word.Text;
            Conception = new Conception(word.Conception);
            Ego = word.Node;
        }

        public SemanticNode()
        {
            Parents = new SemanticConnectionCollection();
            Children = new SemanticConnectionCollection();
        }
        public SemanticNode Copy()
        {
            // Deep copy of the subtree: each child is copied recursively and joined by a new
            // connection whose Role is its index. The copy has no parents, and fields not set
            // here, such as Star, Edges, Possibility and Priority, start at their defaults.
            SemanticNode newNode = new SemanticNode();
            newNode.SentenceId = this.SentenceId;
            newNode.Type = this.Type;
            newNode.Pattern = this.Pattern;
            newNode.Value = Value;
            newNode.Ego = Ego;
            for (int i = 0; i < Children.Count; i++)
            {
                SemanticConnection connection = new SemanticConnection();
                connection.Attribute = Children[i].Attribute;
                connection.Role = i;
                connection.Parent = newNode;
                connection.Conception = Children[i].Conception;
                connection.Node = Children[i].Node;
                connection.Child = Children[i].Child.Copy();
                newNode.Children.Add(connection);
                connection.Child.Parents.Add(connection);
            }
            if (Conception != null)
                newNode.Conception = Conception.Copy();
            newNode.NodeConception = NodeConception;
            newNode.AbsolutePos = AbsolutePos;
            return newNode;
        }

        [NonSerialized()]
        public List<ChartNode> ChartNodes = new List<ChartNode>();

        public override string ToString()
        {
            // Format is SN, Value, then each conception up the Parent chain prefixed with '/',
            // then NodeConception in brackets, e.g. "5:ab:/x/y(z)".
            string value = SN + ":" + Value + ":";
            Conception p = Conception;
            while (p != null)
            {
                value = value + "/" + p.Value;
                p = p.Parent;
            }

            value = value + "(" + NodeConception + ")";

            return value;
        }
        public bool IsEqual(SemanticNode target)
        {
            // Compares only text and shape: same Value, same child count and pairwise equal
            // children; type, pattern and conception are ignored.
            if (Value != target.Value)
                return false;
            if (Children.Count != target.Children.Count)
                return false;
            for (int i = 0; i < Children.Count; i++)
                if (!Children[i].Child.IsEqual(target.Children[i].Child))
                    return false;
            return true;
        }
        public bool IsValidNode()
        {
            return EquivalentTo == null && DefeatedBy == null && AttributeConflict == null;
        }
        public SemanticConnection AddChildNode(SemanticNode child)
        {
            // Appends the child's text to this node's Value, so a parent built only through this
            // method spells out its children in order; the connection gets the next role index and
            // is registered on both sides.
            Value = Value + child.Value;

            SemanticConnection conn = new SemanticConnection();
            conn.Parent = this;
            conn.Child = child;
            conn.Role = this.Children.Count;
            Children.Add(conn);
            child.Parents.Add(conn);
            return conn;
        }
        public void RemoveChildNode(SemanticNode child)
        {
            // Removes only the first connection to child, and only from this node's Children; the
            // loop stops right after the removal.
            foreach (SemanticConnection conn in Children)
            {
                if (conn.Child == child)
                {
                    Children.Remove(conn);
                    break;
                }
            }
        }

        public List<Edge> GetStarEdge(Node center, Edge.EdgeDirection direction, Node edgetype)
        {
            // Collects from this node's star each edge whose Ego is edgetype and whose far end is
            // center: with Ego_Incoming the Outgoing end must be center, with Outgoing_Ego the
            // Incoming end.
            List<Edge> edgelist = new List<Edge>();
            GetStarEdge(edgelist, center, direction, edgetype);
            return edgelist;
        }
        private void GetStarEdge(List<Edge> edgelist, Node center, Edge.EdgeDirection direction, Node edgetype)
        {
            for (int i = 0; i < Star.Edges.Count; i++)
            {
                Edge edge = Star.Edges[i];
                if (edge.Ego == edgetype)
                {
                    if ((direction == Edge.EdgeDirection.Ego_Incoming && edge.Outgoing == center) || (direction == Edge.EdgeDirection.Outgoing_Ego && edge.Incoming == center))
                        edgelist.Add(edge);
                }
            }
            // Then the core child's star edges are added into the same list, recursively, but only
            // while that child's pattern is subsuming.
            if (Pattern.CoreRole == -1)
                return;
            SemanticNode child = Children[Pattern.CoreRole].Child;
            if (child.Pattern != null && child.Pattern.Type == SemanticPattern.PatternType.Subsuming)
                child.GetStarEdge(edgelist, center, direction, edgetype);
        }
        public Edge PatternEdge
        {
            get
            {
                // First Ego_Incoming edge to the pattern relation node, or null when GetEdges
                // gives null.
                List<Edge> edges = GetEdges(Context.SpecialNodes.RelationNodeInstance_Pattern, Edge.EdgeDirection.Ego_Incoming, false);
                if (edges == null)
                    return null;
                else
                    return edges[0];
            }
        }

        #region Regarding Leaf Node

        /// <summary>
        /// 获取叶子节点naturalvalues
        /// </summary>
        /// <returns>相邻的非复杂节点值得集合，如果对象自身是复杂节点，则为其子节点的naturalvalues</returns>
        public List<SemanticNode> GetLeafNodes()
        {
            List<SemanticNode> leafnodes = new List<SemanticNode>();
            GetLeafNodes(leafnodes);
            return leafnodes;
        }
        private void GetLeafNodes(List<SemanticNode> leafnodes)
        {
            // A node whose only child is childless counts as a leaf itself; e.g. children "a" and
            // P, where P has one leaf child "b", collect "a" and P, not "b".
            if (Children.Count == 0)
            {
                leafnodes.Add(this);
            }
            else
            {
                if (Children.Count == 1)
                {
                    if (Children[0].Child.Children.Count == 0)
                    {
                        leafnodes.Add(this);
                        return;
                    }
                }
                foreach (SemanticConnection child in this.Children)
                    child.Child.GetLeafNodes(leafnodes);
            }
        }

        #endregion

        #region Regarding Conversion to LangNode and Words

        public Semantics.LanguageNode ToLangNode()
        {
            // Carries over only Value and the child structure, recursively.
            Semantics.LanguageNode langnode = new Semantics.LanguageNode();
            langnode.Value = Value;
            foreach (SemanticConnection semanticconnection in Children)
            {
                langnode.Children.Add(semanticconnection.Child.ToLangNode());
            }
            return langnode;
        }
        public List<Word> GetWords()
        {
            List<Word> words = new List<Word>();
            // A childless node becomes one WordEntry from Value and its conception's value, so
            // Conception must be set; inner nodes join their children's words in order.
            if (Children.Count == 0)//this can be either a leaf node and a chained node 
            {
                Word word = new WordEntry(Value, Conception.Value);
                words.Add(word);
            }
            else
            {
                for (int i = 0; i < Children.Count; i++)
                {
                    List<Word> tripletswords = Children[i].Child.GetWords();
                    words.AddRange(tripletswords);
                }
            }
            return words;
        }
        #endregion

    }

    /// <summary>
    /// ArrayList-backed list of semantic nodes; the optional owner is only stored.
    /// </summary>
    public class SemanticNodeCollection : ICollection
    {
        public SemanticNodeCollection()
        {
        }
        SemanticNode _owner = null;
        public SemanticNodeCollection(SemanticNode owner)
        {
            _owner = owner;
        }
        ArrayList _innerList = new ArrayList();
        public SemanticNode this[int index]
        {
            get
            {
                return (SemanticNode)_innerList[index];
            }
            set
            {
                // The indexer setter rejects null but does not reorder or touch sibling links.
                if (value == null)
                    throw new System.ArgumentNullException();
                _innerList[index] = (SemanticNode)value;
            }
        }
        public bool IsSynchronized
        {
            get
            {
                return _innerList.IsSynchronized;
            }
        }
        public int Count
        {
            get
            {
                return _innerList.Count;
            }
        }
        public void CopyTo(Array array, int index)
        {
            _innerList.CopyTo(array, index);
        }
        public object SyncRoot
        {
            get
            {
                return _innerList.SyncRoot;
            }
        }
        public IEnumerator GetEnumerator()
        {
            return _innerList.GetEnumerator();
        }

        public int Add(SemanticNode value)
        {
            if (value == null)
                throw new System.ArgumentNullException();
            // The new node is linked after the element that was last before the call, whatever
            // position it ends up at. Possibility exactly 1.0 is appended; any other value goes
            // before the first element of lower Possibility, e.g. [0.9, 0.5] plus 0.7 gives [0.9,
            // 0.7, 0.5]. The return value is the index used.
            if (_innerList.Count > 0)
            {
                SemanticNode last = (SemanticNode)_innerList[_innerList.Count - 1];
                last.NextSibling = value;
                value.PrevSibling = last;
            }
            if (value.Possibility == 1.0)
                return _innerList.Add(value);
            int i;
            for (i = 0; i < this.Count; i++)
            {
                if (this[i].Possibility < value.Possibility)
                    break;
            }
            if (i < this.Count)
            {
                _innerList.Insert(i, value);
                return i;
            }
            else
                return _innerList.Add(value);
        }
        /// <summary>
        /// Insert and InsertAt both place the node at the index without ordering or sibling links.
        /// </summary>
        public void Insert(int index, SemanticNode value)
        {
            if (value == null)
                throw new System.ArgumentNullException();
            _innerList.Insert(index, value);
        }
        public void InsertAt(int index, SemanticNode value)
        {
            if (value == null)
                throw new System.ArgumentNullException();
            _innerList.Insert(index, value);
        }
        public void Remove(SemanticNode node)
        {
            // Joins the node's neighbours across the gap before removing it; the node's own links
            // are left as they were.
            if (node.NextSibling != null && node.PrevSibling != null)
            {
                node.PrevSibling.NextSibling = node.NextSibling;
                node.NextSibling.PrevSibling = node.PrevSibling;
            }
            else if (node.NextSibling != null && node.PrevSibling == null)
                node.NextSibling.PrevSibling = null;
            else if (node.PrevSibling != null && node.NextSibling == null)
                node.PrevSibling.NextSibling = null;
            _innerList.Remove(node);
        }

        public void RemoveAt(int index)
        {
            // Failures, such as an index out of range, are ignored.
            try
            {
                _innerList.RemoveAt(index);
            }
            catch
            {
            }
        }
        public int IndexOf(SemanticNode value)
        {
            return _innerList.IndexOf(value);
        }
        public void Clear()
        {
            this._innerList.Clear();
        }
        public bool Contains(SemanticNode value)
        {
            return _innerList.Contains(value);
        }
        public SemanticNode[] ToArray(Type type)
        {
            return (SemanticNode[])_innerList.ToArray(type);
        }
        /// <summary>
        /// Adds the items without Possibility ordering, sibling links or null checks.
        /// </summary>
        public void AddRange(ICollection c)
        {
            _innerList.AddRange(c);
        }
    }

}
