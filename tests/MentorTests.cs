/*
 * Tests the annotation service RemotableMentor over .NET Remoting. MainFrame.RegisterRemoting
 * opens a TCP channel on a port from FreePort, Mentor gets a proxy to the RemotableMentor URI on
 * it, and each test unregisters the channel in finally. The tests read corpus sentences and trees,
 * save a revised tree to the Sentence table, and add a word under a node. They also follow the set
 * chosen in the main window and check that bad input is refused with nothing stored.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Windows.Forms;
using KnowledgeBase;
using Semantics.Base;
using Telvenex.Mind;
using Telvenex.Mind.DataAccess;
using Xunit;
using SemanticNode = Telvenex.Mind.SemanticNode;

namespace Pyramid.Tests
{
    [Collection("database")]
    public class MentorTests
    {
        internal static int FreePort()
        {
            // Port 0 lets the system pick a free port. The listener is stopped at once so the
            // remoting channel can bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void TheAnnotationServiceReadsAndSavesTreesAndAddsWords()
        {
            Memory memory = new Memory("Cilin");
            Node cat = new Node("[猫科]");
            cat.Id = memory.StoreNode(cat);
            CoSentence sentences = new CoSentence();
            int id = sentences.InsertSentence("猫叫", 10);
            SemanticNode leaf = new SemanticNode();
            leaf.Value = "猫叫";
            leaf.Type = SliceType.Words;
            ((Node)leaf).Ego = cat;
            sentences.SaveSemanticTree(id, new XmlSemanticNode(leaf).ToXml());
            KnowledgeBase.Reference.OntologyPool.Reload();
            // The set is made after Reload, so it includes the stored node 猫 and the new
            // sentence's tree that the service serves.
            KnowledgeBase.Reference.KnowledgeSet = new KnowledgeSet(MainFrame.MainKnowledgeSetName);

            int port = FreePort();
            TcpChannel channel = MainFrame.RegisterRemoting(port);
            try
            {
                RemotableMentor mentor = Mentor(port);

                // Entries pair a sentence id with its text. DictionaryEntry is a struct compared
                // field by field, so a new entry equal to (id, text) is found.
                Assert.Contains(new DictionaryEntry(id, "猫叫"), mentor.GetCorpusSentences().ToArray());
                string xml = mentor.GetSemanticNode(id);
                Assert.Equal(cat.Id, ((Node)XmlSemanticNode.FromXml(xml)).Ego.Id);

                SemanticNode corrected = XmlSemanticNode.FromXml(xml);
                corrected.Type = SliceType.Phrase;
                string revised = new XmlSemanticNode(corrected).ToXml();
                mentor.SaveSemanticNode(id, revised);
                // The saved tree comes back as the same XML, both from the service and from the
                // RevisedTree column of its Sentence row.
                Assert.Equal(revised, mentor.GetSemanticNode(id));
                Assert.Equal(revised, (string)new CoBase().GetDataRow("Sentence", "SentenceId=" + id)["RevisedTree"]);

                mentor.CreateNode("狮子", cat.Id);
                Assert.Contains(mentor.GetSubCategories(cat.Id).ToArray(), e => (string)((DictionaryEntry)e).Value == "狮子");
                // CreateNode updates the loaded ontology as well as the service's list: the new
                // node resolves in the main set under [猫科].
                Assert.True(KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode("狮子").Is("[猫科]"));

                // An id with no sentence gives null, not an exception.
                Assert.Null(mentor.GetSemanticNode(-5));
            }
            finally
            {
                ChannelServices.UnregisterChannel(channel);
            }
        }

        static RemotableMentor Mentor(int port)
        {
            return (RemotableMentor)Activator.GetObject(typeof(RemotableMentor), "tcp://127.0.0.1:" + port + "/RemotableMentor");
        }

        [Fact]
        public void TheAnnotationServiceListsTheCorpusOfTheSetChosenInTheMainWindow()
        {
            string file = CorpusTests.CtbFile("chtb_0304.fid", "( (IP (NP-SBJ (PN 他)) (VP (VV 写) (NP-OBJ (NN 信)))) )");
            int port = FreePort();
            TcpChannel channel = MainFrame.RegisterRemoting(port);
            try
            {
                int id = 0;
                HierarchyTests.OnUiThread(() =>
                {
                    MainFrame main = new MainFrame();
                    CorpusTests.Field<ToolStripComboBox>(main, "toolStripComboBoxKnowledgeSet").SelectedItem = MainFrame.MainKnowledgeSetName;
                    Mentor(port).GetCorpusSentences();   // the service is first called on the main set
                    Pyramid.Semantic.SemanticCorpusWindow window = CorpusTests.OpenTreebank(main);
                    window.InportChineseTreeBank(file);
                    // The imported sentence's id is read from the corpus list row that shows its
                    // text.
                    id = int.Parse(CorpusTests.Row(window, "他写信").Text);
                    window.Close();
                    main.Dispose();
                });
                // This call comes after the import and the window is closed, so the service must
                // read the corpus of the current set rather than one it held since its first call.
                Assert.Contains(new DictionaryEntry(id, "他写信"), Mentor(port).GetCorpusSentences().ToArray());
            }
            finally
            {
                ChannelServices.UnregisterChannel(channel);
                Directory.Delete(Path.GetDirectoryName(file), true);
            }
        }

        [Fact]
        public void TheAnnotationServiceRefusesABadTreeAndASentenceNotInTheCorpusAndStoresNothing()
        {
            CoSentence sentences = new CoSentence();
            int id = sentences.InsertSentence("狗叫", 10);
            SemanticNode leaf = new SemanticNode();
            leaf.Value = "狗叫";
            string tree = new XmlSemanticNode(leaf).ToXml();
            sentences.SaveSemanticTree(id, tree);
            int other = sentences.InsertSentence("狗睡了", 9);   // a sentence of the QA log, in no loaded corpus
            KnowledgeBase.Reference.KnowledgeSet = new KnowledgeSet(MainFrame.MainKnowledgeSetName);
            int port = FreePort();
            TcpChannel channel = MainFrame.RegisterRemoting(port);
            try
            {
                // Three refusals are checked: text that is not a tree, an id with no sentence, and
                // a sentence outside the loaded corpus.
                Assert.ThrowsAny<Exception>(() => Mentor(port).SaveSemanticNode(id, "不是树"));
                Assert.ThrowsAny<Exception>(() => Mentor(port).SaveSemanticNode(int.MaxValue, tree));
                Assert.ThrowsAny<Exception>(() => Mentor(port).SaveSemanticNode(other, tree));
                Assert.Null(Mentor(port).GetSemanticNode(int.MaxValue));
            }
            finally
            {
                ChannelServices.UnregisterChannel(channel);
            }
            // Neither row gained a RevisedTree, and a freshly loaded set still has the original
            // leaf, so the refusals stored nothing.
            Assert.True(new CoBase().GetDataRow("Sentence", "SentenceId=" + id).IsNull("RevisedTree"));
            Assert.True(new CoBase().GetDataRow("Sentence", "SentenceId=" + other).IsNull("RevisedTree"));
            Assert.Equal("狗叫", new KnowledgeSet(MainFrame.MainKnowledgeSetName).Corpus.CorpusSemanticNodes[id].Value);
        }
    }
}
