/*
 * Builds and queries semantic parse trees: SemanticNode extends Node with child and parent lists
 * of SemanticConnection, a Pattern and Star that say how children combine, and markers recording
 * why a candidate lost. Structural properties follow the pattern's core, entity or member roles
 * down the tree to find a node's center, grammar class, sense or entity. Positional members work
 * on character offsets in which a parent's Value is its children's Values joined, as AddChildNode
 * builds it. AbsolutePos must be filled from the root by SetAbsolutePos before GetSubNode or
 * PosIdentifier are used, whereas StartPos and Address recompute from the parents on each call.
 * SemanticNodeCollection keeps candidates sorted by Possibility with sibling links, and
 * WordsPatternTreeNode is a tree node indexed by functor string and word role.
 */
using System;
using System.Collections;

using Semantics.Base.Common;
using Pyramid;
using Telvenex.Mind;

namespace Semantics.Base
{
    [Serializable]
    public class SemanticNode : Node
    {
        /// <summary>
        /// Type decides how the derived properties below branch: non-Phrase nodes mostly answer
        /// from Class or return themselves, Phrase nodes consult Pattern and their children, and
        /// Symbol nodes stop the LeafHead and LeafTail walks.
        /// </summary>
        public SliceType Type;
        public Conception Conception;
        /// <summary>
        /// Not serialized, so it is null after deserialization.
        /// </summary>
        [NonSerialized]
        public Hashtable ConceptionHierarchy;
        public string NodeConception;

        /// <summary>
        /// Children and Parents hold the same SemanticConnection objects seen from each end;
        /// AddChildNode and Copy add each new connection to both lists.
        /// </summary>
        public SemanticConnectionCollection Children;
        public SemanticConnectionCollection Parents;

        public Node SubsumedNode;

        /// <summary>
        /// SN and Priority start at -1 and Possibility at 0 until other code sets them;
        /// SemanticNodeCollection.Add orders nodes by Possibility.
        /// </summary>
        public int SN = -1;
        public int Priority = -1;
        public double Possibility = 0;
        /// <summary>
        /// Sibling links are kept by SemanticNodeCollection.Add and Remove, not by the Children
        /// list.
        /// </summary>
        public SemanticNode PrevSibling = null;
        public SemanticNode NextSibling = null;
        /// <summary>
        /// Character offset of this node, filled top-down by SetAbsolutePos; Start, PosIdentifier
        /// and GetSubNode read it.
        /// </summary>
        public int AbsolutePos = 0;

        /// <summary>
        /// Every constructor path creates both connection lists, so Children and Parents are never
        /// null on a newly built node.
        /// </summary>
        public SemanticNode()
        {
            Parents = new SemanticConnectionCollection();
            Children = new SemanticConnectionCollection();
        }

        /// <summary>
        /// Builds a node from a word: its text becomes Value, its conception is wrapped in a new
        /// Conception and its Node becomes Class.
        /// </summary>
        public SemanticNode(Word word)
            : this()
        {
            Value = word.Text;
            Conception = new Conception(word.Conception);
            Class = word.Node;
        }

        /// <summary>
        /// Packs a sentence id, start offset and length into one long: sentence id above bit 32,
        /// start in bits 16 to 31, length in the low 16 bits. Example: sentence 3, start 5, length
        /// 2 gives 3 * 4294967296 + 5 * 65536 + 2 = 12885229570. A start or length of 65536 or more
        /// spills into the field above it.
        /// </summary>
        static public long MakeInstanceId(int sentenceid, int start, int length)
        {
            return sentenceid * 0x100000000L + start * 0x10000L + length;
        }

        private int _sentenceid;

        /// <summary>
        /// Setting the id also assigns it to the SentenceId of every direct child, so assigning it
        /// on a root passes it downward.
        /// </summary>
        public int SentenceId
        {
            get { return _sentenceid; }
            set
            {
                _sentenceid = value;
                foreach (SemanticConnection connection in Children)
                    connection.Child.SentenceId = value;
            }
        }

        /// <summary>
        /// Offset of the first leaf, taken from the language node's LeafHead when LanguageNode is
        /// set and from this node's own LeafHead otherwise, truncated to short.
        /// </summary>
        public short Start
        {
            get
            {
                if (LanguageNode == null)
                    return (short)LeafHead.AbsolutePos;
                else
                    return (short)LanguageNode.LeafHead.AbsolutePos;
            }
        }

        /// <summary>
        /// Length of Value in characters, which for a parent built by AddChildNode is the sum of
        /// its children's lengths.
        /// </summary>
        public short Length
        {
            get
            {
                return (short)Value.Length;
            }
        }

        /// <summary>
        /// Combines SentenceId, Start and Length through MakeInstanceId; GetSubNode(long) reads
        /// start and length back out of it.
        /// </summary>
        public long InstanceId
        {
            get
            {
                return MakeInstanceId(SentenceId, Start, Length);
            }
        }

        private long _instanceid;

        public new string Value
        {
            get { return base.Value; }
            set { base.Value = value; }
        }

        /// <summary>
        /// Connection to the child filling the pattern's core role, or null when there is no
        /// pattern, no core role (CoreRole is -1) or too few children; the first two cases also
        /// write a trace message.
        /// </summary>
        public SemanticConnection CoreBranch
        {
            get
            {
                if (Pattern == null)
                {
                    System.Diagnostics.Trace.TraceInformation("SemanticNode '" + this + "'(" + SentenceId + "/" + Start + "/" + Length + ") has no semantic pattern!");

                    return null;
                }

                if (Pattern.CoreRole == -1)
                {
                    System.Diagnostics.Trace.TraceInformation("semantic pattern '" + Pattern + "'has no core role !");
                    return null;
                }

                // Example: CoreRole 2 needs at least three children.
                if (Children.Count < Pattern.CoreRole + 1)
                    return null;

                return Children[Pattern.CoreRole];
            }
        }

        /// <summary>
        /// Follows the core role down through Phrase levels until a Words node is reached; any
        /// level without a core branch yields null.
        /// </summary>
        public SemanticNode CoreLeafNode
        {
            get
            {
                if (Type == SliceType.Words)
                    return this;

                if (CoreBranch == null)
                    return null;

                return ((SemanticNode)(Node)CoreBranch.Child).CoreLeafNode;
            }
        }

        /// <summary>
        /// A Words node gives its Class and a Phrase node its Star's Center, except that a
        /// Subsuming pattern whose core child is itself a Phrase defers to that child's Center; any
        /// other node or pattern type throws.
        /// </summary>
        public Node Center
        {
            get
            {
                switch (Type)
                {
                    case SliceType.Words:
                        return Class;
                    case SliceType.Phrase:
                        switch (Pattern.Type)
                        {
                            case SemanticPattern.PatternType.Subsuming:
                                {
                                    SemanticNode node = (SemanticNode)(Node)Children[Pattern.CoreRole].Child;

                                    if (node.Type == SliceType.Phrase)
                                        return node.Center;

                                    return Star.Center;
                                }
                            case SemanticPattern.PatternType.Combinatory:
                            case SemanticPattern.PatternType.Relational:
                            case SemanticPattern.PatternType.Collective:
                                return Star.Center;
                            default:
                                throw new Exception("Unhandled pattner type '" + Pattern.Type + "'!");
                        }
                    default:
                        throw new Exception("Unhandled SemanticNode type '" + Type + "'!");
                }
            }
        }

        /// <summary>
        /// Created empty on first read, so callers can add to it without a null check.
        /// </summary>
        private System.Collections.Generic.List<Edge> _edges;

        public System.Collections.Generic.List<Edge> Edges
        {
            get
            {
                if (_edges == null)
                    _edges = new System.Collections.Generic.List<Edge>();
                return _edges;
            }
        }

        /// <summary>
        /// Resolves the grammar class in a fixed order; non-Phrase nodes use Class, and a phrase
        /// with no children throws.
        /// </summary>
        public Node GrammarNode
        {
            get
            {
                if (Type != SliceType.Phrase)
                    return Class;

                if (Children.Count == 0)
                {
                    throw new Exception("Unexpected!");
                }

                // A phrase made of Character children still uses its own Class.
                if (Children[0].Child.Type == SliceType.Character)
                    return Class;

                if (Pattern == null)
                    throw new Exception("Non-leaf node has no pattern!");

                // A Combinatory pattern's ConceptionNode wins even when the pattern also has a
                // core role.
                if (Pattern.Type == SemanticPattern.PatternType.Combinatory)
                    return Pattern.ConceptionNode;

                if (Pattern.CoreRole != -1)
                    return Children[Pattern.CoreRole].Child.GrammarNode;

                // Reached only when there is no core role: the GrammarNode of each child whose
                // attribute is "[成员]" is gathered and combined through NodeList.Intersect.
                if (Pattern.Type == SemanticPattern.PatternType.Collective)
                {
                    NodeList common = new NodeList();
                    foreach (SemanticConnection connection in Children)
                    {
                        if (connection.SemanticRole.Attribute == "[成员]")
                        {
                            ((System.Collections.Generic.List<Node>)common).Add(connection.Child.GrammarNode);
                        }
                    }

                    return common.Intersect();
                }

                // A Relational pattern takes the child stored under the "[关系]" key; any pattern
                // type left over throws.
                if (Pattern.Type == SemanticPattern.PatternType.Relational)
                {
                    return Children["[关系]"].Child.GrammarNode;
                }

                throw new Exception("Unhandled!");
            }
        }

        /// <summary>
        /// Thrown by SenseLeafNode when no child can supply the sense; it keeps the node in a
        /// private field and puts its ToString into the message.
        /// </summary>
        public class SemanticNodeSenseCannotDeterminedExpcetion : System.Exception
        {
            private SemanticNode SemanticNode;

            public SemanticNodeSenseCannotDeterminedExpcetion(SemanticNode semanticnode)
                : base("Can not determine the sense of SemanticNdoe '" + semanticnode + "'!")
            {
                this.SemanticNode = semanticnode;
            }
        }

        /// <summary>
        /// Non-Phrase nodes are their own sense leaf; a phrase with a core role descends into the
        /// core child, and a Collective phrase without one returns the first Member child without
        /// descending further. Anything else throws SemanticNodeSenseCannotDeterminedExpcetion.
        /// </summary>
        public SemanticNode SenseLeafNode
        {
            get
            {
                if (Type != SliceType.Phrase)
                    return this;

                if (Pattern.CoreRole != -1)
                    return ((SemanticNode)(Node)Children[Pattern.CoreRole].Child).SenseLeafNode;

                if (Pattern.Type == SemanticPattern.PatternType.Collective)
                {
                    for (int i = 0; i < Children.Count; i++)
                    {
                        // Pattern.Roles and Children are read with the same index, so the
                        // pattern's role list must line up with the child order.
                        if (Pattern.Roles[i].RoleType == SemanticRole.SemanticRoleType.Member)
                            return (SemanticNode)(Node)Children[i].Child;
                    }
                }

                throw new SemanticNodeSenseCannotDeterminedExpcetion(this);
            }
        }

        /// <summary>
        /// Class of the sense leaf; throws whatever SenseLeafNode throws.
        /// </summary>
        public Node Sense
        {
            get
            {
                return SenseLeafNode.Class;
            }
        }

        /// <summary>
        /// Stays null until the first AddSenseTerminateSuperNode call, so readers must check for
        /// null.
        /// </summary>
        public System.Collections.Generic.List<SemanticConnection> SenseTerminateSupers;

        public void AddSenseTerminateSuperNode(SemanticConnection super)
        {
            if (SenseTerminateSupers == null)
                SenseTerminateSupers = new System.Collections.Generic.List<SemanticConnection>();
            SenseTerminateSupers.Add(super);
        }

        public SemanticNode SymbolNode;

        /// <summary>
        /// Order of precedence: the pattern's entity role, then a Combinatory pattern, then the
        /// core role, then GrammarNode; a node without a pattern returns Class. A chosen child
        /// without a pattern contributes its GrammarNode, and one with a pattern is asked for its
        /// own EntityNode.
        /// </summary>
        public Node EntityNode
        {
            get
            {
                if (Pattern == null)
                    return Class;

                if (Pattern.EntityRole != null)
                {
                    SemanticNode node = (SemanticNode)(Node)Children[Pattern.EntityRole.RoleIndex].Child;
                    if (node.Pattern == null)
                        return node.GrammarNode;
                    else
                        return node.EntityNode;
                }

                if (Pattern.Type == SemanticPattern.PatternType.Combinatory)
                {
                    return GrammarNode;
                }

                if (Pattern.CoreRole != -1)
                {
                    SemanticNode node = (SemanticNode)(Node)Children[Pattern.CoreRole].Child;
                    if (node.Pattern == null)
                        return node.GrammarNode;
                    else
                        return node.EntityNode;
                }

                return GrammarNode;
            }
        }

        [NonSerialized]
        public SemanticPosition Position;

        /// <summary>
        /// Not serialized; when it is null, Start falls back to this node's own LeafHead.
        /// </summary>
        [NonSerialized]
        public LangNode LanguageNode;

        /// <summary>
        /// First child, or null for a childless node; TailChild does the same for the last child.
        /// </summary>
        public SemanticNode HeadChild
        {
            get
            {
                if (Children.Count == 0)
                    return null;

                return (SemanticNode)(Node)Children[0].Child;
            }
        }

        public SemanticNode TailChild
        {
            get
            {
                if (Children.Count == 0)
                    return null;
                return (SemanticNode)(Node)Children[Children.Count - 1].Child;
            }
        }

        /// <summary>
        /// Follows the first child down until a Symbol node or a childless node is reached; Start
        /// takes its offset from here.
        /// </summary>
        public SemanticNode LeafHead
        {
            get
            {
                if (Type == SliceType.Symbol)
                    return this;

                if (Children.Count == 0)
                    return this;

                SemanticNode head = HeadChild;

                return head.LeafHead;
            }
        }

        /// <summary>
        /// Mirrors LeafHead along the last child, but a childless non-Symbol node returns its
        /// SymbolNode field, which may be null, rather than itself.
        /// </summary>
        public SemanticNode LeafTail
        {
            get
            {
                if (Type == SliceType.Symbol)
                    return this;

                if (Children.Count == 0)
                    return SymbolNode;

                SemanticNode tail = TailChild;

                return tail.LeafTail;
            }
        }

        public enum DefeatedReasonType
        {
            None,
            Hierarchy,
            Restrain,
            Possibility,
            FrameConflict,
            ChildDefeated,
            WordSenseDisambugate,
            WordSensePriority,
            Transitive,
            WordDefeatPhrase
        }

        public DefeatedReasonType DefeatedReason;

        [NonSerialized]
        private SemanticNode defeatedby;

        /// <summary>
        /// Not serialized; a non-null value makes IsValidNode false.
        /// </summary>
        public SemanticNode DefeatedBy
        {
            get { return defeatedby; }
            set { defeatedby = value; }
        }

        [NonSerialized]
        public SemanticNode Caliber;

        [NonSerialized]
        private Hashtable _attributes;

        /// <summary>
        /// Not serialized; the initializer gives each constructed node an empty list.
        /// </summary>
        [NonSerialized]
        public System.Collections.Generic.List<ChartNode> ChartNodes = new System.Collections.Generic.List<ChartNode>();

        /// <summary>
        /// Created on first read, so an empty table is available again after deserialization drops
        /// _attributes.
        /// </summary>
        public Hashtable Attributes
        {
            get
            {
                if (_attributes == null)
                    _attributes = new Hashtable();
                return _attributes;
            }
        }

        /// <summary>
        /// AttributeConflict, EquivalentTo and DefeatedBy are the three markers IsValidNode checks;
        /// any one set makes the node invalid.
        /// </summary>
        public SemanticNode AttributeConflict;

        public SemanticNode EquivalentTo;

        public SemanticNode FailedChild;

        public SemanticStar Star;
        public SemanticPattern Pattern;

        public int Confidence;

        [NonSerialized]
        public SemanticNode Previous;
        [NonSerialized]
        public SemanticNode Next;

        /// <summary>
        /// Appends, from the root down, the Role of each node's first parent connection; a root is
        /// "0". Example: a root's child at role 1 is "01" and that child's child at role 2 is
        /// "012". GetTreePathNode reads one character per level, so the two forms match only while
        /// every role is below 10.
        /// </summary>
        public string Address
        {
            get
            {
                if (Parents.Count >= 1)
                    return Parents[0].Parent.Address + Parents[0].Role;
                else
                    return "0";
            }
        }

        /// <summary>
        /// Recomputed on every call through first parents: the parent's StartPos plus the Value
        /// lengths of the siblings before this node. Example: a root with children "ab" and "cde"
        /// gives the second child 0 + 2 = 2; unlike AbsolutePos it needs no prior SetAbsolutePos
        /// call.
        /// </summary>
        public int StartPos
        {
            get
            {
                if (Parents.Count == 0)
                    return 0;

                SemanticNode parent = (SemanticNode)(Node)Parents[0].Parent;
                int pos = parent.StartPos;
                for (int i = 0; i < parent.Children.Count; i++)
                {
                    SemanticNode child = (SemanticNode)(Node)parent.Children[i].Child;
                    // Reference comparison; lengths are added only for siblings before this node.
                    if (child == this)
                        break;

                    pos += child.Value.Length;
                }
                return pos;
            }
        }

        /// <summary>
        /// Assigns offsets top-down: each child starts at this node's offset plus the lengths of
        /// the children before it. Example: calling it with 0 on a node whose children are "ab" and
        /// "cde" sets them to 0 and 2.
        /// </summary>
        public void SetAbsolutePos(int absolutepos)
        {
            AbsolutePos = absolutepos;
            int pos = 0;
            foreach (SemanticConnection conn in Children)
            {
                conn.Child.SetAbsolutePos(AbsolutePos + pos);
                pos += conn.Child.Value.Length;
            }
        }

        /// <summary>
        /// AbsolutePos in the high 32 bits and Value.Length in the low bits; offset 5 and length 2
        /// give 21474836482. Unlike InstanceId it has no sentence part.
        /// </summary>
        public long PosIdentifier
        {
            get
            {
                return ((long)AbsolutePos << 32) + Value.Length;
            }
        }

        /// <summary>
        /// True when any parent connection points to exactly this parent object.
        /// </summary>
        public bool IsParent(SemanticNode parent)
        {
            foreach (SemanticConnection pconn in Parents)
            {
                if ((Node)pconn.Parent == parent)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Takes a path in Address form, such as "012", and returns the node it names; "0" returns
        /// this node.
        /// </summary>
        public SemanticNode GetTreePathNode(string treepath)
        {
            return GetTreePathNode(treepath, 0);
        }

        /// <summary>
        /// Uses only the low 32 bits of an InstanceId, with start in bits 16 to 31 and length in
        /// the low 16, so the sentence part is ignored. Example: 12885229570 gives start 5 and
        /// length 2.
        /// </summary>
        public SemanticNode GetSubNode(long instanceid)
        {
            int pos3 = (int)instanceid;
            pos3 = pos3 >> 16;
            int pos4 = (int)instanceid;
            pos4 = pos4 & 0xffff;
            return GetSubNode(pos3, pos4);
        }

        /// <summary>
        /// Searches by AbsolutePos, so SetAbsolutePos must have run. It returns this node on an
        /// exact match, otherwise descends into the first child whose span ends after start, even
        /// if that child cannot match the length; when no child reaches start, or a leaf does not
        /// match, it throws ArgumentOutOfRangeException.
        /// </summary>
        public SemanticNode GetSubNode(int start, int length)
        {
            int pos = AbsolutePos;

            if (pos == start && Value.Length == length)
                return this;

            for (int i = 0; i < Children.Count; i++)
            {
                int pos2 = pos + Children[i].Child.Value.Length;

                // Example: at offset 0 with children "ab" and "cde", start 3 skips "ab" (ending at
                // 2) and recurses into "cde" (ending at 5).
                if (pos2 <= start)
                {
                    pos = pos2;
                    continue;
                }
                else
                {
                    return ((SemanticNode)(Node)Children[i].Child).GetSubNode(start, length);
                }
            }
            throw new ArgumentOutOfRangeException("找不到指定的子节点");
        }

        /// <summary>
        /// Each level reads the digit after its depth: depth 0 uses treepath[1], depth 1 uses
        /// treepath[2], and the level whose depth equals length minus 2 returns the child directly.
        /// Example: "012" takes child 1, then that child's child 2.
        /// </summary>
        private SemanticNode GetTreePathNode(string treepath, int deepth)
        {
            if (deepth == 0)
            {
                if (treepath == "0")
                    return this;
            }

            int childindex = treepath[deepth + 1] - 0x30;

            // Only characters below '0' are rejected here; otherwise the value is used as an index
            // into Children.
            if (childindex < 0)
                throw new System.Exception("Invalid treepath '" + treepath + "'!");

            if (deepth == treepath.Length - 2)
                return (SemanticNode)(Node)Children[childindex].Child;

            return ((SemanticNode)(Node)Children[childindex].Child).GetTreePathNode(treepath, deepth + 1);
        }

        public bool IsValidNode()
        {
            return EquivalentTo == null && DefeatedBy == null && AttributeConflict == null;
        }

        /// <summary>
        /// Collects star edges of the given type whose Outgoing end (for Out) or Incoming end (for
        /// In) is center; any other direction matches nothing.
        /// </summary>
        public System.Collections.Generic.List<Edge> GetStarEdge(Node center, Edge.EdgeDirection direction, Node edgetype)
        {
            System.Collections.Generic.List<Edge> list = new System.Collections.Generic.List<Edge>();
            GetStarEdge(list, center, direction, edgetype);
            return list;
        }

        private void GetStarEdge(System.Collections.Generic.List<Edge> edgelist, Node center, Edge.EdgeDirection direction, Node edgetype)
        {
            for (int i = 0; i < Star.Edges.Count; i++)
            {
                Edge edge = Star.Edges[i];
                if (edge.Class == edgetype)
                {
                    if (direction == Edge.EdgeDirection.Out)
                    {
                        if (edge.Outgoing == center)
                            edgelist.Add(edge);
                    }
                    else if (direction == Edge.EdgeDirection.In)
                    {
                        if (edge.Incoming == center)
                            edgelist.Add(edge);
                    }
                }
            }

            // Continues into the core child only while that child's pattern is Subsuming, so the
            // edges of the whole subsuming chain end up in one list.
            if (Pattern.CoreRole == -1)
                return;

            SemanticNode core = (SemanticNode)(Node)Children[Pattern.CoreRole].Child;

            if (core.Pattern != null)
                if (core.Pattern.Type == SemanticPattern.PatternType.Subsuming)
                    core.GetStarEdge(edgelist, center, direction, edgetype);
        }

        /// <summary>
        /// First edge that GetEdges returns for the pattern relation, or null when GetEdges returns
        /// null.
        /// </summary>
        public Edge PatternEdge
        {
            get
            {
                System.Collections.Generic.List<Edge> list = GetEdges(Context.SpecialNodes.RelationNodeInstance_Pattern, Edge.EdgeDirection.Out, false);

                if (list == null)
                    return null;

                return list[0];
            }
        }

        /// <summary>
        /// Deep copy of the subtree: each child is copied recursively and joined by a new
        /// connection added to both ends, with Role renumbered to the child's index. Pattern, Class
        /// and the connections' Node and Conception are shared by reference; Star, SN, Possibility,
        /// the defeat markers and other fields not assigned here keep their defaults.
        /// </summary>
        public SemanticNode Copy()
        {
            SemanticNode semanticnode = new SemanticNode();

            // Set while the copy has no children yet, so the setter reaches no child; each child
            // copy gets its id from its own Copy.
            semanticnode.SentenceId = SentenceId;
            semanticnode.Type = Type;
            semanticnode.Pattern = Pattern;
            semanticnode.Value = Value;
            semanticnode.Class = Class;

            for (int i = 0; i < Children.Count; i++)
            {
                SemanticConnection connection = new SemanticConnection();

                connection.Attribute = Children[i].Attribute;
                connection.Role = i;
                connection.Parent = (Telvenex.Mind.SemanticNode)(Node)semanticnode;
                connection.Conception = Children[i].Conception;
                connection.Node = Children[i].Node;
                connection.Child = Children[i].Child.Copy();

                semanticnode.Children.Add(connection);
                connection.Child.Parents.Add(connection);
            }

            // The node's Conception is duplicated through Conception.Copy, unlike the connection
            // conceptions above.
            if (Conception != null)
                semanticnode.Conception = Conception.Copy();
            semanticnode.NodeConception = NodeConception;
            semanticnode.AbsolutePos = AbsolutePos;
            return semanticnode;
        }

        /// <summary>
        /// Example: SN 3, Value "x", a conception "b" whose parent is "a" and NodeConception "n"
        /// give "3:x:/b/a(n)".
        /// </summary>
        public override string ToString()
        {
            string output = SN + ":" + Value + ":";
            Conception conception = Conception;
            while (conception != null)
            {
                output += "/" + conception.Value;
                conception = conception.Parent;
            }
            output += "(" + NodeConception + ")";
            return output;
        }

        /// <summary>
        /// Splits a format into literal runs and two-character '%' codes. Example: "a%Vb" gives
        /// "a", "%V", "b". A '%' as the last character makes Substring throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static string[] ParseFormat(string format)
        {
            int startpos = 0;

            System.Collections.Generic.List<string> cs = new System.Collections.Generic.List<string>();

            int i = 0;
            for (; i < format.Length; i++)
            {
                char c = format[i];

                if (c == '%')
                {
                    if (startpos < i)
                        cs.Add(format.Substring(startpos, i - startpos));
                    cs.Add(format.Substring(i, 2));
                    startpos = i + 2;
                    // Together with the loop's own increment this steps past the code letter.
                    i++;
                }
            }

            if (startpos < i)
            {
                cs.Add(format.Substring(startpos));
            }

            return cs.ToArray();
        }

        public string ToString(string format)
        {
            if (format == null)
                throw new System.ArgumentNullException();

            string[] formats = ParseFormat(format);

            return ToString(formats);
        }

        /// <summary>
        /// Each '%' token appends: V the Value, H the Sense formatted with "H", S the SN, C every
        /// child whose Attribute and Conception are both set; other codes add nothing and other
        /// tokens are copied as they are. An empty token would throw on its [0] index, but
        /// ParseFormat never yields one.
        /// </summary>
        public string ToString(string[] formats)
        {
            if (formats == null)
                throw new System.ArgumentNullException();

            string output = "";

            for (int i = 0; i < formats.Length; i++)
            {
                if (formats[i][0] == '%')
                    switch (formats[i][1])
                    {
                        case 'V':
                            output += Value;
                            continue;
                        case 'H':
                            output += Sense.ToString("H");
                            continue;
                        case 'S':
                            output += SN.ToString();
                            continue;
                        case 'C':
                            for (int j = 0; j < Children.Count; j++)
                            {
                                SemanticConnection child = Children[j];
                                if (child.Attribute != null && child.Conception != null)
                                    output += "(" + child.Child + " as " + child.SemanticRole + ")";
                            }
                            break;
                    }
                else
                    output += formats[i];
            }
            return output;
        }

        /// <summary>
        /// Structural equality: same Value and, position by position, equal children; Type, Class,
        /// Pattern and conceptions are not compared.
        /// </summary>
        public bool IsEqual(SemanticNode target)
        {
            if (Value != target.Value)
                return false;

            if (Children.Count != target.Children.Count)
                return false;

            for (int i = 0; i < Children.Count; i++)
                if (!Children[i].Child.IsEqual(target.Children[i].Child))
                    return false;

            return true;
        }

        /// <summary>
        /// Appending the child's Value keeps a parent's text equal to its children's texts joined,
        /// which the offset arithmetic above depends on. The new connection's Role is its index,
        /// and it is added to both Children and child.Parents.
        /// </summary>
        public SemanticConnection AddChildNode(SemanticNode child)
        {
            Value += child.Value;
            SemanticConnection connection = new SemanticConnection();
            connection.Parent = (Telvenex.Mind.SemanticNode)(Node)this;
            connection.Child = (Telvenex.Mind.SemanticNode)(Node)child;
            connection.Role = Children.Count;
            Children.Add(connection);
            child.Parents.Add(connection);
            return connection;
        }

        /// <summary>
        /// Removes only the first connection to that child from Children; the child's Parents, this
        /// node's Value and the Role of later connections stay as they were. The break is needed
        /// because the list is modified inside the foreach.
        /// </summary>
        public void RemoveChildNode(SemanticNode child)
        {
            foreach (SemanticConnection connection in Children)
            {
                if ((Node)connection.Child == child)
                {
                    Children.Remove(connection);
                    break;
                }
            }
        }

        /// <summary>
        /// Copies only Value and the child structure into a LanguageNode tree; patterns, classes
        /// and positions are not carried over.
        /// </summary>
        public LanguageNode ToLangNode()
        {
            LanguageNode languagenode = new LanguageNode();
            languagenode.Value = Value;

            foreach (SemanticConnection connection in Children)
            {
                languagenode.Children.Add(connection.Child.ToLangNode());
            }
            return languagenode;
        }

        public System.Collections.Generic.List<SemanticNode> GetLeafNodes()
        {
            System.Collections.Generic.List<SemanticNode> list = new System.Collections.Generic.List<SemanticNode>();
            GetLeafNodes(list);
            return list;
        }

        /// <summary>
        /// A childless node is a leaf, and so is a node with exactly one childless child, which is
        /// reported in place of that child. Example: a node "ab" with one child "ab" is listed
        /// itself, while a node with two childless children lists both children.
        /// </summary>
        private void GetLeafNodes(System.Collections.Generic.List<SemanticNode> leafnodes)
        {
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

                foreach (SemanticConnection connection in Children)
                    ((SemanticNode)(Node)connection.Child).GetLeafNodes(leafnodes);
            }
        }

        /// <summary>
        /// Each childless node becomes a WordEntry of its Value and Conception.Value, in
        /// left-to-right order, so every childless node needs a non-null Conception.
        /// </summary>
        public System.Collections.Generic.List<Word> GetWords()
        {
            System.Collections.Generic.List<Word> words = new System.Collections.Generic.List<Word>();

            if (Children.Count == 0)
            {
                Word word = new WordEntry(Value, Conception.Value);
                words.Add(word);
            }
            else
            {
                for (int i = 0; i < Children.Count; i++)
                {
                    System.Collections.Generic.List<Word> children = Children[i].Child.GetWords();
                    words.AddRange(children);
                }
            }
            return words;
        }
    }

    /// <summary>
    /// List of nodes ordered by falling Possibility that also chains them through PrevSibling and
    /// NextSibling.
    /// </summary>
    public class SemanticNodeCollection : System.Collections.Generic.List<SemanticNode>
    {
        private SemanticNode _owner = null;

        public SemanticNodeCollection()
        {
        }

        public SemanticNodeCollection(SemanticNode owner)
        {
            _owner = owner;
        }

        public new SemanticNode this[int index]
        {
            get
            {
                return base[index];
            }
            // Rejects null, but sibling links are not updated for the replaced entry.
            set
            {
                if (value == null)
                    throw new ArgumentNullException();
                base[index] = value;
            }
        }

        /// <summary>
        /// Links the new node after the current last element, then places it before the first entry
        /// with a smaller Possibility, so equal values keep arrival order; a Possibility of exactly
        /// 1 always goes to the end. Example: with 0.9 and 0.5, adding 0.7 gives 0.9, 0.7, 0.5,
        /// while sibling links still follow the order of Add calls.
        /// </summary>
        public new void Add(SemanticNode value)
        {
            if (value == null)
                throw new ArgumentNullException();

            if (this.Count > 0)
            {
                SemanticNode tail = this[this.Count - 1];
                tail.NextSibling = value;
                value.PrevSibling = tail;
            }

            if (value.Possibility == 1)
            {
                base.Add(value);
            }
            else
            {
                int i = 0;
                for (; i < Count; i++)
                {
                    if (this[i].Possibility < value.Possibility)
                    {
                        break;
                    }
                }

                if (i < this.Count)
                {
                    this.Insert(i, value);
                }
                else
                    base.Add(value);
            }
        }

        /// <summary>
        /// Insert and InsertAt only reject null; they neither sort nor touch sibling links.
        /// </summary>
        public new void Insert(int index, SemanticNode value)
        {
            if (value == null) throw new ArgumentNullException();

            base.Insert(index, value);
        }

        public void InsertAt(int index, SemanticNode value)
        {
            if (value == null) throw new ArgumentNullException();

            base.Insert(index, value);
        }

        /// <summary>
        /// Joins the node's neighbours to each other before removing it; the removed node keeps its
        /// own PrevSibling and NextSibling.
        /// </summary>
        public new void Remove(SemanticNode node)
        {
            if (node.NextSibling != null && node.PrevSibling != null)
            {
                node.PrevSibling.NextSibling = node.NextSibling;
                node.NextSibling.PrevSibling = node.PrevSibling;
            }
            else if (node.NextSibling != null && node.PrevSibling == null)
                node.NextSibling.PrevSibling = null;
            else if (node.PrevSibling != null && node.NextSibling == null)
                node.PrevSibling.NextSibling = null;

            base.Remove(node);
        }
    }

    /// <summary>
    /// Tree node with two kinds of children, FunctorChildren keyed by string and RepeaterChildren
    /// keyed by WordRoleType, both kept sorted; Parent points back up, and EndWithPattern and
    /// WordRole hold the pattern and role stored at this node.
    /// </summary>
    public class WordsPatternTreeNode
    {
        public WordsPatternTreeNode Parent;

        public System.Collections.Generic.SortedList<string, WordsPatternTreeNode> FunctorChildren = new System.Collections.Generic.SortedList<string, WordsPatternTreeNode>();

        public System.Collections.Generic.SortedList<WordsPattern.WordRoleType, WordsPatternTreeNode> RepeaterChildren = new System.Collections.Generic.SortedList<WordsPattern.WordRoleType, WordsPatternTreeNode>();

        public WordsPattern EndWithPattern;

        public WordsPattern.WordRole WordRole;

        public WordsPatternTreeNode()
        {
        }
    }
}
