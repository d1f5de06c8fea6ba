/*
 * Tests the question-answering service RemotablePyramid over Remoting on a small knowledge set
 * built once per process. MakeKnowledge adds the colour edge, composes a relation pattern through
 * the chart's dialog on the UI thread, and reloads only that pattern. On every call it makes that
 * set the current one. WithPyramid registers a channel on a free port, hands a proxy to the test,
 * and unregisters the channel afterwards. The tests cover encoded replies and the QA log,
 * sessions, greetings, unknown concepts and bad correspondent ids.
 */
using System;
using System.Data;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Windows.Forms;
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
        // The knowledge: 猫 is white (猫 -颜色-> 白色), 狗 and 黑色 are known, 你好 is a greeting.
        // The pattern of "X是什么颜色" is made as the README makes it: the chart's 组合 over the words
        // of 猫是什么颜色 (CompositeSemanticNodeDlg), 猫 its [主体], 什么 its [客体], 颜色 its [关系],
        // of the kind 关系; the set reads it back from the database as the next start does, a relation
        // pattern whose edge is 猫 -颜色-> 什么. Made once for all tests: the dialog also enrols its
        // pattern in the main set, which refuses a second pattern of the same concepts.
        static KnowledgeSet knowledge;
        /// <summary>
        /// Holds the PatternId of the pattern the dialog composed; it is used to drop every other
        /// stored pattern.
        /// </summary>
        static int composed;

        internal static void MakeKnowledge()
        {
            if (knowledge == null)
            {
                KnowledgeSet ks = TestKnowledge.Make(new[] { "动物", "颜色", "疑问", "是", "猫:动物", "狗:动物", "白色:颜色", "黑色:颜色", "什么:疑问", "问候语", "你好:问候语" },
                    new[] { "猫:猫", "狗:狗", "白色:白色", "黑色:黑色", "什么:什么", "是:是", "颜色:颜色", "你好:你好" }, new Memory("Knowledge"));
                ks.ResolveOrInsertEdge(ks.Ontology.ResolveNode("猫"), ks.Ontology.ResolveNode("颜色"), ks.Ontology.ResolveNode("白色"));
                HierarchyTests.OnUiThread(new Action(ComposePattern));
                DsSemanticPattern stored = new DsSemanticPattern();
                // The stored patterns of the set's type are read, every row but the composed one
                // is removed, and the rest is loaded, so the set holds the pattern as the database
                // gives it.
                ks.PatternSet.coSemanticPattern.GetPatterns(stored, ks.PatternSet.PatternType, null);
                // Select returns an array, so rows can be removed from the table while this loop
                // runs.
                foreach (DataRow other in stored.SemanticPatternView.Select("PatternId<>" + composed))
                    stored.SemanticPatternView.Rows.Remove(other);
                ks.PatternSet.LoadFromDataSet(stored);
                knowledge = ks;
            }
            // This is set on every call because other tests put their own set into
            // Reference.KnowledgeSet.
            KnowledgeBase.Reference.KnowledgeSet = knowledge;
        }

        // 分析 → TELRARA 分析 of the sentence, its words checked and 组合 chosen
        static void ComposePattern()
        {
            MainFrame main = new MainFrame();
            ToolStripMenuItem parse = (ToolStripMenuItem)main.MainMenuStrip.Items["toolStripMenuItemParse"];
            parse.DropDownItems["toolStripTextBoxSentence"].Text = "猫是什么颜色";
            parse.DropDownItems["toolStripMenuItemTELRARA"].PerformClick();
            Form chart = main.OwnedForms[0];
            TreeView phrases = SemanticNetworkTests.Find<TreeView>(chart, "semanticTreeEditControl1");
            foreach (TreeNode phrase in phrases.Nodes)
                phrase.Checked = true;
            // The dialog is handled from an Idle handler added before the click and removed after
            // it returns. The handler selects the roles and concepts and presses OK.
            Application.Idle += new EventHandler(FillCompositeDialog);
            phrases.ContextMenuStrip.Items[0].PerformClick();
            Application.Idle -= new EventHandler(FillCompositeDialog);
            // The composed phrase is the last top-level node of the tree view, and its pattern's
            // id is kept.
            composed = ((SemanticNode)phrases.Nodes[phrases.Nodes.Count - 1].Tag).Pattern.PatternId;
            chart.Close();
        }

        // each word's role and concept, and the kind 关系
        static void FillCompositeDialog(object sender, EventArgs e)
        {
            // Roles and concepts go by position, one for each word of 猫是什么颜色 in the dialog's list:
            // 猫, 是, 什么, 颜色.
            string[] roles = { "[主体]", "[SF]", "[客体]", "[关系]" }, concepts = { "动物", "是", "疑问", "颜色" };
            foreach (Form dialog in Application.OpenForms)
            {
                // Idle can fire when no such dialog is showing, so only a visible
                // CompositeSemanticNodeDlg is filled.
                if (!(dialog is TELRARA.CompositeSemanticNodeDlg) || !dialog.Visible)
                    continue;
                ListView words = SemanticNetworkTests.Find<ListView>(dialog, "listViewChildNodes");
                ComboBox concept = SemanticNetworkTests.Find<ComboBox>(dialog, "comboBoxChildConception");
                for (int i = 0; i < words.Items.Count; i++)
                {
                    // Each word is selected alone, so the role and concept chosen next apply to
                    // that word only.
                    words.SelectedItems.Clear();
                    words.Items[i].Selected = true;
                    SemanticNetworkTests.Find<ComboBox>(dialog, "comboBoxRole").SelectedItem = roles[i];
                    // The concept list holds Node objects, so the node whose Value matches is
                    // selected instead of a string.
                    foreach (Node node in concept.Items)
                        if (node.Value == concepts[i])
                            concept.SelectedItem = node;
                }
                SemanticNetworkTests.Find<RadioButton>(dialog, "radioButtonRelational").Checked = true;
                SemanticNetworkTests.Find<Button>(dialog, "buttonOK").PerformClick();
                return;
            }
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

        /// <summary>
        /// Takes object so that both the reply's QID text and io.QId can be put into the filter.
        /// </summary>
        static DataRow QALog(object id)
        {
            return new CoBase().GetDataRow("QALog", "Id=" + id);
        }

        [Fact]
        public void AQuestionTheKnowledgeAnswersComesBackEncodedAndIsLogged()
        {
            WithPyramid(pyramid =>
            {
                // FromString splits the encoded reply into named fields such as ANSWER, SUCCESS,
                // QNODE and QID.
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
                // Output starts with an IOID tag carrying the QA log id, followed by the generated
                // answer.
                Assert.Equal("<IOID:" + io.QId + ">猫的颜色是白色", io.Output);
                Assert.True(io.Success);
                Assert.Equal(PragmaticType.Question, io.PragmaticType);
                Assert.Equal(Question.QuestionType.What, io.QuestionType);
                // Both the logged question and the pooled session carry the correspondent id
                // created above.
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

                KnowledgeSet ks = KnowledgeBase.Reference.KnowledgeSet;
                // Adding the 狗 edge to the current set changes the answer at once. The set is the
                // shared static one, so the edge stays for the tests that follow.
                ks.ResolveOrInsertEdge(ks.Ontology.ResolveNode("狗"), ks.Ontology.ResolveNode("颜色"), ks.Ontology.ResolveNode("黑色"));
                Assert.Equal("狗的颜色是黑色", RemoteQAParameter.FromString(pyramid.QuestionAnswer(null, "狗是什么颜色"))["ANSWER"]);
            });
        }

        [Fact]
        public void ABadCorrespondentGivesTheProgramsError()
        {
            WithPyramid(pyramid =>
            {
                // An empty correspondent gives ArgumentException with the program's message text,
                // and a non-numeric one gives FormatException.
                Assert.Equal("GetRemoteIOParam Eception: 用户账号空!", Assert.Throws<ArgumentException>(() => pyramid.GetRemoteIOParam("", "1")).Message);
                Assert.Throws<FormatException>(() => pyramid.Input("甲", "猫是什么颜色"));
            });
        }
    }
}
