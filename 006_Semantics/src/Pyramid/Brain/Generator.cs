/*
 * Renders semantic structures as text by building trees of SemanticNode. A network snapshot is
 * first unfolded into a Conception tree whose attributes are named by connection values. Each
 * conception then becomes a node: a plain one becomes a leaf, a set is joined by a connector, and
 * a relation becomes a left, relation-word and right triple. A conception with several attributes
 * is wrapped by a chain of patterns found in a lattice ordered by the pattern set. Every wrapping
 * step appends its children's text to the new node's Value, so the top node's Value holds the
 * whole rendering. Patterns, ontology, hierarchy and dictionary come from KnowledgeBase.Reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Telvenex.Mind;
using Telvenex.Mind.Pattern;
using Semantics;
using Semantics.Base;
using SemanticNode = Telvenex.Mind.SemanticNode;

namespace Pyramid.Brain 
{
    class Generator
    {
        /// <summary>
        /// Language code passed to the dictionary when a literal pattern role names a conception
        /// instead of fixed words.
        /// </summary>
        String Language;
        KnowledgeBase.KnowledgeSet KnowledgeSet;
        /// <summary>
        /// Pattern set read from the knowledge set at construction; supplies attribute patterns,
        /// the ordering between patterns and the word-spacing flag.
        /// </summary>
        SemanticPatternSet patternSet;
        SemanticPattern OwnerShipPattern;

        /// <summary>
        /// Reads KnowledgeBase.Reference when constructed, so the knowledge base must already be
        /// available; replacing the knowledge set's PatternSet afterwards does not update
        /// patternSet.
        /// </summary>
        public Generator(String lang)
        {
            this.Language = lang;
            this.KnowledgeSet = KnowledgeBase.Reference.KnowledgeSet;
            this.patternSet = KnowledgeSet.PatternSet;
        }

        /// <summary>
        /// Builds a fixed sentence from the outgoing end, the edge's own value and the incoming
        /// end, joined by 的 and 是; for ends A and C and edge B the result is A的B是C.
        /// </summary>
        public String GenerateEdgeText(Edge edge, Node startPoint)
        {
            return edge.Outgoing.Value + "的" + ((Node)edge).Value + "是" + edge.Incoming.Value;
        }

        /// <summary>
        /// Walks a snapshot so that moving connections out of it leaves srcSN untouched; the
        /// recursion starts from the node resolved in the snapshot.
        /// </summary>
        public String GenerateSNText(SemanticNetwork srcSN, Conception root)
        {
            // net starts as a bare conception holding only the root's value; GenerateConception
            // hangs every reachable neighbour under it as attributes.
            Conception net = new Conception(root.Value);
            SemanticNetwork newsn = srcSN.Snapshot();
            Conception newroot = newsn.ResolveNode(root);
            GenerateConception(newsn, net, newroot);

            return GenerateConceptionText(net);
        }

        /// <summary>
        /// Unfolds the network depth first into a tree. Each connection taken from
        /// originalConception becomes an attribute of newconception, named by the connection value
        /// and pointing at a fresh Conception for the far end, which is then expanded the same way.
        /// The recursion stops on a cycle only if MoveConceptionConnections withdraws the
        /// connections it returns; otherwise the far end would hand the same connection back.
        /// </summary>
        private void GenerateConception(SemanticNetwork sn, Conception newconception, Conception originalConception)
        {
            List<Connection> cons = sn.MoveConceptionConnections(originalConception);
            for (int i = 0; i < cons.Count; i++)
            {
                Connection con = (Connection)cons[i];
                // An incoming connection is named through GetMirrorRelation, which returns the
                // name unchanged, so both directions give the same attribute name.
                String conName = con.IsIncoming(originalConception) ? GetMirrorRelation(con.Value): con.Value;
                Conception o = con.GetOtherEnd(originalConception);
                Conception newo = new Conception(o.Value);
                newconception.Attributes.Add(conName, newo);

                GenerateConception(sn, newo, o);
            }
        }

        /// <summary>
        /// Returns its input as is; GenerateConception calls it for connections that point into the
        /// current node.
        /// </summary>
        private String GetMirrorRelation(String relation)
        {
            return relation;
        }


        /// <summary>
        /// Renders through the depth-checked overload starting at depth 0, so top-level attributes
        /// are limited to sentence patterns; only the top node's accumulated Value is returned.
        /// </summary>
        public String GenerateConceptionText(Conception conception)
        {
            string text = conception.Value;
            SemanticNode node = MakeConceptionNode(conception, 0);

            return node.Value;
        }

        /// <summary>
        /// Worklist rendering: the list starts with one conception, and MakeConceptionNode appends
        /// the leftover parts it could not fit into one node. Because the loop re-reads
        /// remains.Count, each appended conception is rendered too, giving one SemanticNode per
        /// entry in order.
        /// </summary>
        public List<SemanticNode> MakeConceptionNodes(Conception conception)
        {
            List<SemanticNode> nodes = new List<SemanticNode>();
            List<Conception> remains = new List<Conception>();
            remains.Add(conception);

            for (int i = 0; i < remains.Count; i++)
            {
                SemanticNode node = MakeConceptionNode(remains[i], remains, 0);
                nodes.Add(node);
            }

            return nodes;
        }


        /// <summary>
        /// With several attributes MakeMaxStarNode builds the node. When it had to fall back to a
        /// single attribute, that attribute is recorded as handled and a copy without it is queued
        /// as a new root. A conception with attributes a, b, c thus yields a node for a here and a
        /// later root carrying b and c.
        /// </summary>
        public SemanticNode MakeConceptionNode(Conception conception, List<Conception> rootconceptions, int deepth)
        {
            SemanticNode baseNode = MakeBaseNode(conception, deepth);

            if (conception.Attributes.Count == 0)
                return baseNode;
            else if (conception.Attributes.Count == 1)
            {

                ConceptionAttribute att = conception.Attributes[0];
                return this.MakeConceptionAttributeNode(baseNode, conception, att, rootconceptions, deepth);
            }
            else
            {

                List<ConceptionAttribute> handled = new List<ConceptionAttribute>();

                Hashtable clonenodes = new Hashtable();
                SemanticNode rootNode = MakeMaxStarNode(baseNode, conception, handled, clonenodes, deepth);
                Conception restConception = Drop(conception, handled);
                if (handled.Count > 0)
                    rootconceptions.Add(restConception);

                // attValue.Node must be set, since its Id is read before child is checked. A
                // connection found in clonenodes gets its child re-rendered one level deeper when
                // the value itself has more than one attribute.
                for (int i = 0; i < handled.Count; i++)
                {
                    Conception attValue = handled[i].Value;
                    SemanticConnection child = (SemanticConnection)clonenodes[attValue.Node.Id];

                    if (child != null && attValue.Attributes.Count > 1)
                    {
                        child.Child = this.MakeConceptionNode(attValue, rootconceptions, deepth+1);
                    }
                }

                return rootNode;
            }
        }

        /// <summary>
        /// Returns a copy of conception with each handled attribute removed by name; the original
        /// keeps all its attributes.
        /// </summary>
        private Conception Drop(Conception conception, List<ConceptionAttribute> handled)
        {
            Conception remains = conception.Copy();
            for (int i = 0; i < handled.Count; i++)
            {
                remains.Attributes.Remove(remains.Attributes[handled[i].Name]);
            }

            return remains;
        }

        /// <summary>
        /// First tries to express all attributes at once through a lattice path holding one pattern
        /// per attribute, applied leaf first so each wraps the node built so far; handled then
        /// stays empty. Without such a path only the first attribute is rendered, and it is
        /// recorded in handled for the caller to drop.
        /// </summary>
        private SemanticNode MakeMaxStarNode(SemanticNode baseNode, Conception conception, List<ConceptionAttribute> handled, Hashtable leafNodes, int deepth)
        {
            List<SemanticPattern> patterns = new List<SemanticPattern>();

            SemanticNode rootNode = baseNode;
            if (SearchPath(patterns, conception))
            {
                for (int i = 0; i < patterns.Count; i++)
                {
                    rootNode = this.MakeSemanticNode(rootNode, patterns[i], conception, deepth, null);
                }
            }
            else
            {
                Conception attLinker = conception.Copy();

                // Counts down to index 1 so RemoveAt never shifts an entry still to be visited;
                // for attributes a, b, c it removes c, then b, and leaves a.
                for (int i = attLinker.Attributes.Count - 1; i > 0; i--)
                {
                    attLinker.Attributes.RemoveAt(i);
                }

                rootNode = MakeConceptionAttributeNode(rootNode, attLinker, attLinker.Attributes[0], null, deepth);

                handled.Add(conception.Attributes[0]);
            }

            return rootNode;
        }

        /// <summary>
        /// Sets render through MakeConceptionSetNode. Any other conception becomes a leaf whose
        /// Conception is new and carries only the value and the source's Node, so attributes do not
        /// reach the leaf.
        /// </summary>
        private SemanticNode MakeBaseNode(Conception conception, int deepth)
        {
            SemanticNode baseNode = null;
            if (conception is ConceptionSet)
            {
                baseNode = MakeConceptionSetNode((ConceptionSet)conception, deepth);
            }
            else
            {
                baseNode = new SemanticNode();
                baseNode.Conception = new Conception(conception.Value);
                baseNode.Conception.Node = conception.Node;
                baseNode.Value = conception.Value;
            }

            return baseNode;
        }

        /// <summary>
        /// Depth above 10 throws. No attribute gives the base node and one attribute gives its
        /// attribute node. Two attributes on a node that Is 关系 give a relation node. Otherwise a
        /// lattice path of patterns is used or, failing that, one attribute node per attribute,
        /// each wrapping the previous result.
        /// </summary>
        public SemanticNode MakeConceptionNode(Conception conception, int deepth, List<SemanticNode> nodes)
        {
            if (deepth > 10)
                throw (new Exception("Too deep!"));

            SemanticNode baseNode = MakeBaseNode(conception, deepth);

            if (conception.Attributes.Count == 0)
                return baseNode;
            else if (conception.Attributes.Count == 1)
            {

                ConceptionAttribute att = conception.Attributes[0];
                return this.MakeConceptionAttributeNode(baseNode, conception, att, null, deepth);
            }
            else
            {
                if (conception.Attributes.Count == 2)
                {
                    // conception.Node must be set here; the check is limited to exactly two
                    // attributes because MakeRelationNode reads attributes 0 and 1.
                    if (conception.Node.Is("关系"))
                    {
                        return this.MakeRelationNode(conception, deepth);
                    }
                }

                List<SemanticPattern> patterns = new List<SemanticPattern>();
                SemanticNode rootNode = baseNode;

                if (SearchPath(patterns, conception))
                {
                    for (int i = 0; i < patterns.Count; i++)
                    {
                        rootNode = this.MakeSemanticNode(rootNode, patterns[i], conception, deepth, null);
                    }
                }
                else
                {
                    // Chains attributes in list order, so the last one forms the outermost node.
                    // The result of a relation attribute does not include the chain built before
                    // it, because MakeRelationAttributeNode does not use baseNode.
                    for (int i = 0; i < conception.Attributes.Count; i++)
                    {
                        rootNode = MakeConceptionAttributeNode(rootNode, conception, conception.Attributes[i], null, deepth);
                    }

                }

                return rootNode;
            }
        }

        public SemanticNode MakeConceptionNode(Conception conception, int deepth)
        {
            // Depth counts nesting from 0, so a call at depth 11 throws; every recursive call into
            // this method through sets, relations and pattern roles passes deepth + 1.
            if (deepth > 10)
                throw (new Exception("Too deep!"));

            SemanticNode baseNode = null;
            if (conception is ConceptionSet)
            {
                baseNode = MakeConceptionSetNode((ConceptionSet)conception, deepth);
            }
            else
            {
                baseNode = new SemanticNode();
                baseNode.Conception = new Conception(conception.Value);
                baseNode.Conception.Node = conception.Node;
                baseNode.Value = conception.Value;
            }

            if (conception.Attributes.Count == 0)
                return baseNode;
            else if (conception.Attributes.Count == 1)
            {

                ConceptionAttribute att = conception.Attributes[0];
                return this.MakeConceptionAttributeNode(baseNode, conception, att, null, deepth);
            }
            else
            {
                if (conception.Attributes.Count == 2)
                {
                    if (conception.Node.Is("关系"))
                    {
                        return this.MakeRelationNode(conception, deepth);
                    }
                }

                List<SemanticPattern> patterns = new List<SemanticPattern>();
                SemanticNode rootNode = baseNode;

                if (SearchPath(patterns, conception))
                {
                    for (int i = 0; i < patterns.Count; i++)
                    {
                        rootNode = this.MakeSemanticNode(rootNode, patterns[i], conception, deepth, null);
                    }
                }
                else
                {
                    for (int i = 0; i < conception.Attributes.Count; i++)
                    {
                        rootNode = MakeConceptionAttributeNode(rootNode, conception, conception.Attributes[i], null, deepth);
                    }

                }
                return rootNode;
            }
        }


        /// <summary>
        /// Looks the attribute name up in the ontology as a node; it counts as a relation only if
        /// it resolves and that node Is 关系, so an unknown name gives false.
        /// </summary>
        private bool IsRelationAttribute(ConceptionAttribute attribute)
        {

            Node node = new Node();
            node.Value = attribute.Name;
            Node kNode = KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode(node);
            if (kNode != null && kNode.Is("关系"))
                return true;

            return false;
        }

        /// <summary>
        /// Takes the first pattern offered for each attribute, throwing when an attribute has none.
        /// The pattern set then picks the acting patterns from that collection, and they are
        /// applied in order around a bare node at depth 0.
        /// </summary>
        private SemanticNode Test(Conception conception)
        {
            Hashtable entries = new Hashtable();

            foreach (ConceptionAttribute att in conception.Attributes)
            {
                List<SemanticPattern> patterns = patternSet.GetConceptionAttributePattern(conception, att);
                if (patterns.Count == 0)
                {
                    throw (new Exception("Found no pattern to express attribute '" + att.Name + "' of conception '" + conception.Value + "'!"));
                }

                SemanticPattern pattern = patterns[0];
                // A pattern chosen by several attributes is stored once; Hashtable.Add would throw
                // on a repeated key.
                if (entries[pattern.PatternId] == null)
                    entries.Add(pattern.PatternId, pattern);
            }

            List<SemanticPattern> rules = patternSet.GetActingPatterns(entries);
            SemanticNode baseNode = new SemanticNode();
            baseNode.Conception = new Conception(conception.Value);
            baseNode.Value = conception.Value;

            SemanticNode p = baseNode;
            for (int i = 0; i < rules.Count; i++)
            {
                p = this.MakeSemanticNode(p, rules[i], conception, 0, null);
            }

            return p;
        }

        /// <summary>
        /// A path is accepted only when its length equals the number of attributes.
        /// </summary>
        private bool SearchPath(List<SemanticPattern> path, Conception conception)
        {
            Lattice lattice = BuildLattice(conception);
            return SearchPath(path, lattice, conception.Attributes.Count);
        }

        /// <summary>
        /// Lattice nodes are every pattern offered for any attribute, keyed by PatternId.
        /// </summary>
        private Lattice BuildLattice(Conception conception)
        {
            Lattice lattice = new Lattice();

            foreach (ConceptionAttribute att in conception.Attributes)
            {
                List<SemanticPattern> patterns = patternSet.GetConceptionAttributePattern(conception, att);
                for (int i = 0; i < patterns.Count; i++)
                {
                    SemanticPattern pattern = patterns[i];
                    lattice.InsertNode(pattern.PatternId, pattern);
                }
            }

            // Each unordered pair is compared once, so n patterns take n(n-1)/2 comparisons.
            // Bigger and Smaller give an edge oriented by the comparison, while Equal leaves the
            // pair unlinked.
            for (int i = 0; i < lattice.Nodes.Count - 1; i++)
            {
                LatticeNode node = lattice.Nodes[i];
                for (int j = i + 1; j < lattice.Nodes.Count; j++)
                {
                    LatticeNode to = lattice.Nodes[j];
                    switch (patternSet.GetPatternSequence((int)node.Key, (int)to.Key))
                    {
                        case SemanticPattern.PKResult.Bigger:
                            lattice.InsertConnection(node, to);
                            break;
                        case SemanticPattern.PKResult.Smaller:
                            lattice.InsertConnection(to, node);
                            break;
                        case SemanticPattern.PKResult.Equal:
                            break;
                    }
                }
            }

            return lattice;
        }

        /// <summary>
        /// Starts only from nodes with parents and no children, so a pattern unrelated to all
        /// others never begins a path and a found path has at least two entries. The first path
        /// reaching distance is copied leaf first, the order in which callers apply it. For
        /// distance 3 and a leaf L whose parent is P, whose parent is Q, path becomes L, P, Q.
        /// </summary>
        private bool SearchPath(List<SemanticPattern> path, Lattice lattice, int distance)
        {
            for (int i = 0; i < lattice.Nodes.Count; i++)
            {
                //Find leaf nodes
                LatticeNode node = lattice.Nodes[i];
                if (node.Children.Count > 0 || node.Parents.Count == 0)
                    continue;

                //find path of required length
                List<LatticeNode> componentPath = new List<LatticeNode>();
                componentPath.Add(node);
                if (SearchPath(node, componentPath, distance))
                {
                    for (int j = 0; j < componentPath.Count; j++)
                        path.Add((SemanticPattern)componentPath[j].Value);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Backtracking climb through parents: each parent is appended and success is reported as
        /// soon as path holds distance nodes. A failed branch is popped before the next parent is
        /// tried, so on false path is back to its entry length.
        /// </summary>
        private bool SearchPath(LatticeNode start, List<LatticeNode> path, int distance)
        {
            for (int i = 0; i < start.Parents.Count; i++)
            {
                path.Add(start.Parents[i]);
                if (path.Count == distance)
                    return true;
                if (SearchPath(start.Parents[i], path, distance))
                    return true;

                path.RemoveAt(path.Count - 1);
            }

            return false;
        }

        /// <summary>
        /// Relation attributes take their own three-part form. Otherwise the first pattern offered
        /// is used, and at depth 0 only sentence patterns qualify. When none remains the attribute
        /// is stated as a 是 relation instead.
        /// </summary>
        private SemanticNode MakeConceptionAttributeNode(SemanticNode baseNode, Conception conception, ConceptionAttribute attribute, List<Conception> rootConceptions, int deepth)
        {
            if (IsRelationAttribute(attribute))
                return MakeRelationAttributeNode(conception, attribute, deepth);
            else
            {
                List<SemanticPattern> list = patternSet.GetConceptionAttributePattern(conception, attribute);

                if (deepth == 0)
                {
                    // Removes from the end so RemoveAt does not skip the entry moved into the
                    // freed slot.
                    for (int i = list.Count - 1; i >= 0; i--)
                    {
                        if (!list[i].IsSentence)
                            list.RemoveAt(i);
                    }
                }

                if (list.Count == 0)
                {
                    return MakeUniversialConceptionAttributeNode(baseNode, conception, attribute, deepth);
                }
                else
                {
                    // MakeSemanticNode copies baseNode.Conception, so the source's Node is set on
                    // it first; a null Node leaves the existing one.
                    if (conception.Node != null)
                        baseNode.Conception.Node = conception.Node;
                    return this.MakeSemanticNode(baseNode, list[0], conception, deepth, rootConceptions);
                }

            }
        }

        /// <summary>
        /// States the attribute as a relation: a conception named after the attribute, owned
        /// through 所有者 by the rest of the conception, is linked by 是 to the attribute's value. For
        /// conception X with colour = red, the left side is colour owned by X without colour, and
        /// the right side is red.
        /// </summary>
        private SemanticNode MakeUniversialConceptionAttributeNode(SemanticNode baseNode, Conception conception, ConceptionAttribute attribute, int deepth)
        {
            Conception newconception = conception.Copy();
            newconception.Attributes.Remove(newconception.Attributes[attribute.Name]);

            Conception attConception = new Conception(attribute.Name);
            KnowledgeBase.Reference.KnowledgeSet.MakeConceptionHierarchy(attConception);
            attConception.Attributes.Add("所有者", newconception);

            Conception relation = new Conception("是");
            // [A] is added before [B] because MakeRelationNode takes attribute 0 as the left side
            // and 1 as the right.
            relation.Attributes.Add("[A]", attConception);
            relation.Attributes.Add("[B]", attribute.Value);

            return MakeRelationNode(relation, deepth);
        }

        /// <summary>
        /// Produces three children in order: the conception without this attribute as a text node,
        /// the attribute name, and the value rendered one level deeper. The first child's Value is
        /// only the conception's own text, so its other attributes do not appear there. baseNode
        /// holds the original conception object.
        /// </summary>
        private SemanticNode MakeRelationAttributeNode(Conception conception, ConceptionAttribute attribute, int deepth)
        {
            SemanticNode baseNode = new SemanticNode();
            baseNode.Conception = conception;

            SemanticNode attLinkerNode = new SemanticNode();
            attLinkerNode.Conception = conception.Copy();
            attLinkerNode.Conception.Attributes.Remove(attLinkerNode.Conception.Attributes[attribute.Name]);
            attLinkerNode.Value = attLinkerNode.Conception.Value;

            SemanticNode relationNode = new SemanticNode();
            relationNode.Value = attribute.Name;
            relationNode.Conception = new Conception(attribute.Name);

            SemanticNode valueNode = MakeConceptionNode(attribute.Value, deepth + 1);

            baseNode.AddChildNode(attLinkerNode);
            baseNode.AddChildNode(relationNode);
            baseNode.AddChildNode(valueNode);

            return baseNode;
        }

        /// <summary>
        /// Members are rendered one level deeper with a 、 node between consecutive ones. Three
        /// members give five children, m0, 、, m1, 、, m2, and an empty set gives a node without
        /// children.
        /// </summary>
        private SemanticNode MakeConceptionSetNode(ConceptionSet set, int deepth)
        {
            SemanticNode rootNode = new SemanticNode();
            rootNode.Conception = set;

            for (int i = 0; i < set.Members.Count; i++)
            {
                //Add connector node
                if (i > 0)
                {
                    SemanticNode connectorNode = new SemanticNode();
                    connectorNode.Conception = new Conception("、");
                    connectorNode.Value = connectorNode.Conception.Value;
                    rootNode.AddChildNode(connectorNode);
                }

                SemanticNode childNode = this.MakeConceptionNode(set.Members[i], deepth + 1);
                rootNode.AddChildNode(childNode);
            }

            return rootNode;
        }

        /// <summary>
        /// Needs at least two attributes: the first value becomes the left child and the second the
        /// right, around a node carrying the relation's own text; further attributes are not
        /// rendered.
        /// </summary>
        private SemanticNode MakeRelationNode(Conception conception, int deepth)
        {
            SemanticNode root = new SemanticNode();
            root.Conception = (Conception)conception;

            SemanticNode relationNode = new SemanticNode();
            relationNode.Conception = new Conception(conception.Value);
            relationNode.Value = conception.Value;

            SemanticNode leftNode = MakeConceptionNode(conception.Attributes[0].Value, deepth + 1);
            SemanticNode rightNode = MakeConceptionNode(conception.Attributes[1].Value, deepth + 1);
            root.AddChildNode(leftNode);
            root.AddChildNode(relationNode);
            root.AddChildNode(rightNode);

            return root;
        }

        /// <summary>
        /// Builds one node for pattern, with a connection per role numbered by role index. A
        /// RecusiveParent role embeds baser, which is how patterns chained by callers nest. An
        /// attribute role renders the named attribute's value one level deeper. A literal role
        /// takes fixed words or the dictionary word in Language. Value joins the children's values
        /// in role order, with a space before each but the first when SpaceBetweenWords is set, so
        /// A, B, C give ABC or A B C.
        /// </summary>
        private SemanticNode MakeSemanticNode(SemanticNode baser, SemanticPattern pattern, Conception conception, int deepth, List<Conception> rootConceptions)
        {
            // Copied before any role is processed, so the new node describes baser's conception,
            // not conception.
            Conception completeConception = baser.Conception.Copy();
            SemanticNode src = new SemanticNode();
            src.Pattern = pattern;

            for (int i = 0; i < pattern.Roles.Length; i++)
            {
                SemanticRole role = pattern.Roles[i];
                SemanticConnection child = new SemanticConnection();
                child.Parent = src;
                child.Role = i;

                switch (role.RoleType)
                {
                    case SemanticRole.SemanticRoleType.RecusiveParent:
                        child.Child = baser;
                        break;
                    case SemanticRole.SemanticRoleType.ConceptionAttribute:
                        ConceptionAttribute att = (ConceptionAttribute)conception.Attributes[role.Attribute];
                        // Relies on the attribute indexer returning null for a missing name; a
                        // pattern naming an attribute the conception lacks stops here.
                        if (att == null) throw new Exception("Conception ''" + conception + "' has no attribute '" + role.Attribute + "' for pattern '" + pattern + "'!");

                        // Without a root list the value is rendered afresh one level deeper.
                        if (rootConceptions == null)
                            child.Child = this.MakeConceptionNode(att.Value, deepth + 1);
                        else
                            child.Child = this.MakeConceptionNode(att.Value, rootConceptions, deepth + 1);
                        break;
                    case SemanticRole.SemanticRoleType.WordsLitera:
                        SemanticNode node = new SemanticNode();
                        node.Conception = new Conception(role.Conception);

                        if (role.WordsOrConception == SemanticRole.EnumWordsOrConception.Conception)
                        {
                            Word word = KnowledgeBase.Reference.Dictionary.GetConceptionWord(role.Conception, this.Language);
                            // A conception without a word in Language stops the whole rendering.
                            if (word == null) throw new Exception("找不到概念'" + role.Conception + "'的词语!");
                            node.Value = word.Text;
                        }
                        else
                            node.Value = role.Words;

                        
                        child.Child = node;
                        break;
                    default:
                        throw new Exception("Unhandled!");
                }

                src.Children.Add(child);

                if (this.patternSet.SpaceBetweenWords && i > 0) src.Value += " ";
                src.Value += child.Child.Value;
            }
            src.Conception = completeConception;

            return src;
        }

        /// <summary>
        /// Substitutes texts for the pattern's conception marker, then valueConceptionText for the
        /// attribute value's text. The second replacement runs over the result, so it also hits
        /// matching text inside texts.
        /// </summary>
        private String AdoptAttributeText(String texts, String valueConceptionText, SemanticPattern pattern, ConceptionAttribute attribute)
        {
            String newTexts = pattern.Pattern.Replace(pattern.Conception, texts);
            newTexts = newTexts.Replace(attribute.Value.Value, valueConceptionText);

            return newTexts;
        }

        /// <summary>
        /// Concatenates the text of every connection in list order with no separator; an empty
        /// network gives an empty string.
        /// </summary>
        private String TempGeneratorSNText(SemanticNetwork network)
        {
            String texts = "";

            for (int i = 0; i < network.Connections.Count; i++)
            {
                texts += OutputConnectionText((Connection)network.Connections[i]);
            }

            return texts;
        }

        /// <summary>
        /// Only leaves produce output: a leaf with an Ego becomes a link carrying the Ego's id, and
        /// any other leaf gives its plain Value. An inner node gives its children's output in order
        /// and ignores its own Value.
        /// </summary>
        public String GenerateHtml(SemanticNode node)
        {
            if (node.Children.Count == 0)
            {
                if (node.Ego != null)
                    return "<A href='?nodeid=" + node.Ego.Id + "'>" + node.Value + "</A>";
                else
                    return node.Value;
            }
            else
            {
                String texts = "";
                foreach (SemanticConnection con in node.Children)
                    texts += GenerateHtml(con.Child);
                return texts;
            }
        }

        /// <summary>
        /// Looks for a pattern named outgoing-incoming in the 语义模式 set, climbing parents in the
        /// conception hierarchy with the outgoing side as the outer loop. For outgoing X under Xp
        /// and incoming Y under Yp the order is X-Y, X-Yp, Xp-Y, Xp-Yp. The first hit wins; if
        /// either end is not found or no name matches, it throws.
        /// </summary>
        private String OutputConnectionText(Connection con)
        {
            SemanticPatternSet patternSet = KnowledgeBase.Reference.PatternManager.GetPatternSet("语义模式");

            Conception c1 = KnowledgeBase.Reference.ConceptionHierarchy.FindConception(con.Outgoing.Value);
            Conception c2 = KnowledgeBase.Reference.ConceptionHierarchy.FindConception(con.Incoming.Value);

            for (; c1 != null; c1 = c1.Parent)
            {
                for (Conception cx = c2; cx != null; cx = cx.Parent)
                {
                    String name = c1.Value + "-" + cx.Value;

                    SemanticPattern pattern = patternSet.FindSemanticPattern(name);
                    if (pattern != null)
                    {
                        return OutputConnectionText(con, pattern);
                    }
                }
            }

            throw new Exception("找不到Connection对应的输出模式！");
        }

        /// <summary>
        /// Literal roles add role.Conception as text rather than role.Words; every other role adds
        /// the value of the connection end matching the role's conception.
        /// </summary>
        private String OutputConnectionText(Connection con, SemanticPattern pattern)
        {
            String text = "";
            for (int i = 0; i < pattern.Roles.Length; i++)
            {
                SemanticRole role = pattern.Roles[i];
                switch (role.RoleType)
                {
                    case SemanticRole.SemanticRoleType.WordsLitera:
                        text += role.Conception;
                        break;
                    default:
                        Conception conception = GetRoleConception(con, role);
                        text += conception.Value;
                        break;
                }
            }

            return text;
        }

        /// <summary>
        /// Incoming is checked first, so when both ends match the role the incoming end wins; if
        /// neither matches, it throws.
        /// </summary>
        private Conception GetRoleConception(Connection con, SemanticRole role)
        {
            if (con.Incoming.Is(role.Conception))
                return con.Incoming;
            if (con.Outgoing.Is(role.Conception))
                return con.Outgoing;

            throw new Exception("Can't find conception for role!");
        }

    }
}
