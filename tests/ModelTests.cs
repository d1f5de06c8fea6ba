/*
 * Round trips and structure checks that build their objects directly, without the database. A
 * pattern's centre role and attribute pattern go through XmlSemanticPattern, and a plain class
 * goes through XMLSerial, including the refusal of an unregistered class. Further tests cover
 * bytes turned into hex text, a pattern's text form, the enumeration of a proposition's tree, and
 * Lattice's path search, its warning on a redundant link and its exception on a reversed one.
 */
using System;
using System.Collections.Generic;
using Semantics;
using Semantics.Base;
using SemanticNode = Telvenex.Mind.SemanticNode;
using Semantics.Serialization;
using Telvenex.Mind;
using Xunit;

namespace Pyramid.Tests
{
    public class ModelTests
    {
        [Fact]
        public void SemanticPatternStarGoesToXmlAndBack()
        {
            SemanticPattern pattern = new SemanticPattern();
            pattern.CenterRole = 1;
            pattern.Roles = new[] { new SemanticRole(), new SemanticRole() };
            pattern.Roles[1].RoleIndex = 1;
            SemanticPattern.AttributePattern ap = new SemanticPattern.AttributePattern();
            // The attribute pattern leads from role 1 to role 0, while its relation element is
            // given no role; after the round trip that element's type is Subsuming.
            ap.OutgoingRole = new GraphGrammar.Element(pattern.Roles[1]);
            ap.RelationRole = new GraphGrammar.Element();
            ap.IncomingRole = new GraphGrammar.Element(pattern.Roles[0]);
            pattern.AttributePatterns.Add(ap);

            SemanticPattern back = new SemanticPattern();
            // The copy shares the original's Roles, so the role reference read from XML resolves
            // to the same object, which Assert.Same checks.
            back.Roles = pattern.Roles;
            XmlSemanticPattern.XmlToSemanticPattern(back, XmlSemanticPattern.SemanticPatternToXml(pattern));

            Assert.Equal(1, back.CenterRole);
            Assert.Single(back.AttributePatterns);
            Assert.Same(pattern.Roles[1], back.AttributePatterns[0].OutgoingRole.ExplicitRole);
            Assert.Equal(GraphGrammar.Element.ElementType.Subsuming, back.AttributePatterns[0].RelationRole.Type);
        }

        public class Sample
        {
            /// <summary>
            /// The sample mixes public fields, an auto property and two kinds of list, and Counts
            /// repeats 5, so that the round trip must keep duplicates and order.
            /// </summary>
            public string Name;
            public int Count;
            public bool Flag { get; set; }
            public List<string> Tags = new List<string>();
            public List<int> Counts = new List<int>();
        }

        [Fact]
        public void XmlSerialRoundTripsFieldsPropertiesAndLists()
        {
            Sample s = new Sample { Name = "甲", Count = 3, Flag = true };
            s.Tags.Add("乙");
            s.Counts.AddRange(new[] { 5, 5, 7 });
            XMLSerial writer = new XMLSerial();
            string xml = writer.ToXML(s);
            XMLSerial reader = new XMLSerial();
            // The reader must register the class before FromXML; the last assertion shows that a
            // fresh reader without it throws.
            reader.RegisterClass(typeof(Sample));
            Sample back = (Sample)reader.FromXML(xml);
            Assert.Equal("甲", back.Name);
            Assert.Equal(3, back.Count);
            Assert.True(back.Flag);
            Assert.Equal(new[] { "乙" }, back.Tags);
            Assert.Equal(new[] { 5, 5, 7 }, back.Counts);
            // a document of a class that the reader has not registered is refused
            Assert.Throws<InvalidOperationException>(() => new XMLSerial().FromXML(xml));
        }

        [Fact]
        public void HexTextAPatternsTextAndATreesNodesKeepWhatTheyHold()
        {
            byte[] bytes = new byte[300];
            bytes[299] = 0x3C;
            // The 300 bytes become two hex digits each, 600 characters in all; with only the last
            // byte set, the text ends with "00" for byte 298 and "3C" for byte 299. Both Config
            // classes are checked.
            Assert.EndsWith("003C", Semantics.Config.iConvert.BytesToString(bytes));
            Assert.Equal(600, Semantics.Base.Config.iConvert.BytesToString(bytes).Length);

            // The pattern is turned into text and parsed back, and its conception and Relational
            // type must survive.
            SemanticPattern relation = SemanticPattern.FromText(new SemanticPattern(7, "[A]:猫-[关系]:颜色-[B]:白色", "[关系]", true).ToText());
            Assert.Equal("[关系]", relation.Conception);
            Assert.Equal(SemanticPattern.PatternType.Relational, relation.Type);

            SemanticTreeNode root = new SemanticTreeNode("IP");
            root.Value = "甲";
            SemanticTreeNode child = new SemanticTreeNode("NN");
            child.Value = "乙";
            root.ChildNodes.Add(child);
            Telvenex.Mind.SemanticWeb.Proposition proposition = new Telvenex.Mind.SemanticWeb.Proposition();
            proposition.Structure = new SemanticTree();
            proposition.Structure.Nodes.Add(root);
            List<string> values = new List<string>();
            // Enumerating the proposition walks its tree with the parent before its child, giving
            // 甲 and then 乙.
            foreach (SemanticTreeNode node in proposition)
                values.Add(node.Value);
            Assert.Equal(new[] { "甲", "乙" }, values);
        }

        [Fact]
        public void LatticeKeepsPathsAndWarnsOfARedundantOne()
        {
            Lattice lattice = new Lattice();
            // With a to b and b to c, there is one path of all three nodes, and c counts as a
            // child of a through b.
            foreach (string k in new[] { "a", "b", "c" })
                lattice.InsertNode(k, k);
            Assert.True(lattice.InsertConnection("a", "b"));
            Assert.True(lattice.InsertConnection("b", "c"));
            Assert.Single(lattice.SearchAllPaths());
            Assert.Equal(3, lattice.SearchAllPaths()[0].Count);
            Assert.True(lattice.IsChildOf("c", "a"));

            List<string> warnings = new List<string>();
            // The handler records each warning and cancels it. Linking a to c, which is already
            // reachable through b, is refused with a single warning, while linking c back to a
            // throws.
            lattice.WarnEvent += (sender, warning) => { warnings.Add(warning.Message); warning.Cancel = true; };
            Assert.False(lattice.InsertConnection("a", "c"));
            Assert.Single(warnings);
            Assert.Throws<Exception>(() => lattice.InsertConnection("c", "a"));
        }
    }
}
