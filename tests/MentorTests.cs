using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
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
            KnowledgeBase.Reference.KnowledgeSet = new KnowledgeSet(MainFrame.MainKnowledgeSetName);

            int port = FreePort();
            TcpChannel channel = MainFrame.RegisterRemoting(port);
            try
            {
                RemotableMentor mentor = (RemotableMentor)Activator.GetObject(typeof(RemotableMentor), "tcp://127.0.0.1:" + port + "/RemotableMentor");

                Assert.Contains(new DictionaryEntry(id, "猫叫"), mentor.GetCorpusSentences().ToArray());
                string xml = mentor.GetSemanticNode(id);
                Assert.Equal(cat.Id, ((Node)XmlSemanticNode.FromXml(xml)).Ego.Id);

                SemanticNode corrected = XmlSemanticNode.FromXml(xml);
                corrected.Type = SliceType.Phrase;
                string revised = new XmlSemanticNode(corrected).ToXml();
                mentor.SaveSemanticNode(id, revised);
                Assert.Equal(revised, mentor.GetSemanticNode(id));
                Assert.Equal(revised, (string)new CoBase().GetDataRow("Sentence", "SentenceId=" + id)["RevisedTree"]);

                mentor.CreateNode("狮子", cat.Id);
                Assert.Contains(mentor.GetSubCategories(cat.Id).ToArray(), e => (string)((DictionaryEntry)e).Value == "狮子");
                Assert.True(KnowledgeBase.Reference.KnowledgeSet.Ontology.ResolveNode("狮子").Is("[猫科]"));

                Assert.Null(mentor.GetSemanticNode(-5));
            }
            finally
            {
                ChannelServices.UnregisterChannel(channel);
            }
        }
    }
}
