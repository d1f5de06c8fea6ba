using System;
using System.Data;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using KnowledgeBase;
using Pyramid.Brain;
using Telvenex.Mind;
using Telvenex.Mind.DataAccess;
using Xunit;

namespace Pyramid.Tests
{
    [Collection("database")]
    public class QATests
    {
        // The knowledge: 猫 is white (猫 -颜色-> 白色); "X是什么颜色" asks X's colour: its core is X,
        // and its question word is X's 颜色. 你好 is a greeting.
        internal static void MakeKnowledge()
        {
            KnowledgeSet ks = TestKnowledge.Make(new[] { "动物", "颜色", "疑问", "是", "猫:动物", "狗:动物", "白色:颜色", "什么:疑问", "问候语", "你好:问候语" },
                new[] { "猫:猫", "狗:狗", "白色:白色", "什么:什么", "是:是", "颜色:颜色", "你好:你好" });
            ks.ResolveOrInsertEdge(ks.Ontology.ResolveNode("猫"), ks.Ontology.ResolveNode("颜色"), ks.Ontology.ResolveNode("白色"));
            SemanticPattern question = TestKnowledge.AddPattern(ks, 1, "问句", 0.5, "动物", "是", "疑问", "颜色");
            question.Roles[1].Attribute = question.Roles[3].Attribute = null;
            question.Roles[2].Attribute = "颜色";
        }

        internal static void WithPyramid(Action<RemotablePyramid> use)
        {
            MakeKnowledge();
            int port = MentorTests.FreePort();
            TcpChannel channel = MainFrame.RegisterRemoting(port);
            try
            {
                use((RemotablePyramid)Activator.GetObject(typeof(RemotablePyramid), "tcp://127.0.0.1:" + port + "/RemotablePyramid"));
            }
            finally
            {
                ChannelServices.UnregisterChannel(channel);
            }
        }

        static DataRow QALog(object id)
        {
            return new CoBase().GetDataRow("QALog", "Id=" + id);
        }

        [Fact]
        public void AQuestionTheKnowledgeAnswersComesBackEncodedAndIsLogged()
        {
            WithPyramid(pyramid =>
            {
                RemoteQAParameter answer = RemoteQAParameter.FromString(pyramid.QuestionAnswer(null, "猫是什么颜色"));
                Assert.Equal("猫的颜色是白色", answer["ANSWER"]);
                Assert.Equal("True", answer["SUCCESS"]);
                Assert.Equal("猫是什么颜色", XmlSemanticNode.FromXml(answer["QNODE"]).Value);
                DataRow log = QALog(answer["QID"]);
                Assert.Equal("猫是什么颜色", ((string)log["Question"]).Trim());
                Assert.Equal("猫的颜色是白色", log["Answer"]);
            });
        }

        [Fact]
        public void InputInANewSessionMakesTheCorrespondentAndAnswersByTheGenerator()
        {
            WithPyramid(pyramid =>
            {
                string cid = pyramid.CreateCorrespondent("127.0.0.1");
                Assert.NotNull(new CoBase().GetDataRow("Correspondents", "CorrespondentId=" + cid));
                RemotableIOParam io = pyramid.Input(cid, "猫是什么颜色");
                Assert.Equal("<IOID:" + io.QId + ">猫的颜色是白色", io.Output);
                Assert.True(io.Success);
                Assert.Equal(PragmaticType.Question, io.PragmaticType);
                Assert.Equal(Question.QuestionType.What, io.QuestionType);
                Assert.Equal(int.Parse(cid), (int)QALog(io.QId)["CId"]);
                Assert.Equal(int.Parse(cid), ((DialogueSession)SessionPool.GetSesssionPool().Sessions[int.Parse(cid)]).CorrespondentId);
            });
        }

        [Fact]
        public void AGreetingIsGreetedBack()
        {
            WithPyramid(pyramid =>
            {
                RemotableIOParam io = pyramid.Input(pyramid.CreateCorrespondent("127.0.0.1"), "你好");
                Assert.Equal("<IOID:" + io.QId + ">你好", io.Output);
                Assert.Equal(PragmaticType.Greeting, io.PragmaticType);
            });
        }

        [Fact]
        public void AQuestionTheKnowledgeCannotAnswerGetsTheProgramsOwnReply()
        {
            WithPyramid(pyramid =>
            {
                RemotableIOParam io = pyramid.Input(pyramid.CreateCorrespondent("127.0.0.1"), "狗是什么颜色");
                Assert.Equal("<IOID:" + io.QId + ">没有关于'狗'的信息", io.Output);
                Assert.Equal("请教我关于'狗'的知识!", io.Hint);
                Assert.False(io.Success);

                RemoteQAParameter answer = RemoteQAParameter.FromString(pyramid.QuestionAnswer(null, "狗是什么颜色"));
                Assert.Equal("False", answer["SUCCESS"]);
                Assert.Equal("UnknownConceptionException", answer["EXCEPTION"]);
                Assert.Equal("没有关于'狗'的信息", answer["ANSWER"]);
            });
        }

        [Fact]
        public void ABadCorrespondentGivesTheProgramsError()
        {
            WithPyramid(pyramid =>
            {
                Assert.Equal("GetRemoteIOParam Eception: 用户账号空!", Assert.Throws<ArgumentException>(() => pyramid.GetRemoteIOParam("", "1")).Message);
                Assert.Throws<FormatException>(() => pyramid.Input("甲", "猫是什么颜色"));
            });
        }
    }
}
