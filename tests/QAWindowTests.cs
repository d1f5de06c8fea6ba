/*
 * Drives the service windows opened from the main frame's Services menu against a running pyramid
 * service, on a window thread. Pump runs a service call on a pool thread while the calling thread
 * keeps handling window events, so the events the service raises for its windows reach the lists
 * before the assertions read them. OpenFromServicesMenu builds a fresh main frame, clicks one
 * Services menu item and returns the one owned form it opened. Each test hooks Application.Idle to
 * deal with modal dialogs and unhooks it in a finally block before closing the windows it opened.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PyramidServer;
using Semantics.Brain;
using Telvenex.Mind.DataAccess;
using Xunit;

namespace Pyramid.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel with each other, so these tests
    /// take turns with the database.
    /// </summary>
    [Collection("database")]
    public class QAWindowTests
    {
        // A call to the service from another thread, while this (the windows') thread goes on
        // handling the events that the service sends to its windows.
        static T Pump<T>(Func<T> call)
        {
            // The call goes to the thread pool; the loop polls rather than blocking on the task,
            // because a blocked window thread could not handle the events the service sends to its
            // windows.
            Task<T> task = Task.Run(call);
            while (!task.IsCompleted)
            {
                Application.DoEvents();
                // Sleeping 10 ms between polls keeps the loop from spinning at full CPU.
                Thread.Sleep(10);
            }
            // The task has completed here, so Result does not block; a failed call rethrows
            // wrapped in an AggregateException.
            return task.Result;
        }

        static Form OpenFromServicesMenu(string item)
        {
            MainFrame main = new MainFrame();
            ((ToolStripMenuItem)main.MainMenuStrip.Items["toolStripMenuItemServices"]).DropDownItems[item].PerformClick();
            // Lets the click's window messages be handled before the owned forms are read.
            Application.DoEvents();
            // Single throws unless the click opened exactly one owned form.
            return main.OwnedForms.Single();
        }

        [Fact]
        public void TheQALogWindowShowsTheServicesQuestionsAndParsesAnswersAndReplaysALoggedOne()
        {
            QATests.WithPyramid(pyramid => HierarchyTests.OnUiThread(() =>
            {
                // The correspondent id is what the list shows in its second column, as the
                // assertion below checks.
                string cid = pyramid.CreateCorrespondent("127.0.0.1");
                Form window = OpenFromServicesMenu("toolStripMenuItemQALog");
                // the windows that the menu opens as dialogs (the network, a message box) are closed and named
                List<string> shown = new List<string>();
                EventHandler close = delegate
                {
                    // ToArray takes a snapshot because closing a form changes
                    // Application.OpenForms while it is being walked.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                    {
                        shown.Add(f.GetType().Name);
                        f.Close();
                    }
                };
                Application.Idle += close;
                try
                {
                    // a question answered and one not, each value under its column: ID, Correspondent, DateTime, Text, Answer
                    ListView list = SemanticNetworkTests.Find<ListView>(window, "listViewTexts");
                    int qid = 0;
                    // The first question gets the reply that nothing is known about 狗, the second
                    // a real answer; qid ends holding the second question's id.
                    foreach (string[] qa in new[] { new[] { "狗是什么颜色", "没有关于'狗'的信息" }, new[] { "猫是什么颜色", "猫的颜色是白色" } })
                    {
                        // Pump returns only after the input completes, and by then the event
                        // handling has appended the exchange as the list's last row.
                        qid = Pump(() => pyramid.Input(cid, qa[0])).QId;
                        ListViewItem live = list.Items[list.Items.Count - 1];
                        // SubItems[2], the date and time, is left out since its value is not known
                        // in advance.
                        Assert.Equal(new[] { qid.ToString(), cid, qa[0], qa[1] }, new[] { live.Text, live.SubItems[1].Text, live.SubItems[3].Text, live.SubItems[4].Text });
                    }

                    SemanticNetworkTests.Find<ToolStrip>(window, "toolStrip1").Items["toolStripButtonLoadFromDatabase"].PerformClick();
                    // Single requires the loaded rows to hold the second question's id exactly
                    // once.
                    ListViewItem logged = list.Items.Cast<ListViewItem>().Single(item => item.Text == qid.ToString());
                    Assert.Equal(new[] { cid, "猫是什么颜色" }, new[] { logged.SubItems[1].Text, logged.SubItems[3].Text });

                    logged.Selected = true;
                    // The four context menu commands run in this order on the logged row; the
                    // asserts below require that one opened a semantic network modally, closed by
                    // the idle handler, and that two left owned forms open.
                    foreach (string item in new[] { "ToolStripMenuItemParse", "ToolStripMenuItemAnswer", "ToolStripMenuItemRetrieve", "ToolStripMenuItemDoInput" })
                        list.ContextMenuStrip.Items[item].PerformClick();
                    Assert.Equal(new[] { "SemanticNetworkForm" }, shown);
                    Assert.Equal(new[] { "TELRARAForm", "QuestionAnswerForm" }, window.OwnedForms.Select(f => f.GetType().Name));
                    // The second owned form's answer box ends with the answer line for the logged
                    // question.
                    Assert.EndsWith("答: 猫的颜色是白色", SemanticNetworkTests.Find<TextBox>(window.OwnedForms[1], "textBoxAnswer").Text);
                    // Replaying the input appended a new last row whose answer column holds the
                    // answer.
                    Assert.Equal("猫的颜色是白色", list.Items[list.Items.Count - 1].SubItems[4].Text);
                }
                finally
                {
                    // Idle is a static event, so the handler is removed before cleanup; left
                    // hooked, it would act on later tests' windows.
                    Application.Idle -= close;
                    foreach (Form f in window.OwnedForms)
                        f.Close();
                    window.Close();
                }
            }));
        }

        [Fact]
        public void TheSessionPoolWindowShowsANewSessionWhoseWindowShowsItsExchangesAndDeletesThem()
        {
            QATests.WithPyramid(pyramid => HierarchyTests.OnUiThread(() =>
            {
                Form window = OpenFromServicesMenu("toolStripMenuItemSessionPool");
                // the delete's question is answered OK
                EventHandler ok = delegate
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                        ((Button)f.AcceptButton).PerformClick();
                };
                // Clicking each modal form's accept button confirms the delete's question.
                Application.Idle += ok;
                try
                {
                    // Another correspondent's exchange is logged first, so the delete can be shown
                    // to spare other sessions.
                    string other = pyramid.CreateCorrespondent("127.0.0.1");
                    Pump(() => pyramid.Input(other, "猫是什么颜色"));
                    string cid = pyramid.CreateCorrespondent("127.0.0.1");
                    Pump(() => pyramid.Input(cid, "狗是什么颜色"));
                    Pump(() => pyramid.Input(cid, "猫是什么颜色"));
                    ListView list = SemanticNetworkTests.Find<ListView>(window, "listViewTexts");
                    // The pool list's first column holds the correspondent id; Single requires
                    // exactly one row for cid.
                    list.Items.Cast<ListViewItem>().Single(item => item.Text == cid).Selected = true;
                    // The double click handler is private, so reflection calls it with the list as
                    // sender; it opens the selected session's window as an owned form.
                    typeof(SessionPoolWindow).GetMethod("listViewTexts_DoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(window, new object[] { list, EventArgs.Empty });

                    Form session = window.OwnedForms.OfType<DialogueSessionWindow>().Single();
                    string exchanges = SemanticNetworkTests.Find<TextBox>(session, "sessionMonitor").Text;
                    session.Close();
                    // The monitor shows each exchange as a question line and an answer line joined
                    // by CRLF.
                    Assert.Contains("问: 猫是什么颜色\r\n答: 猫的颜色是白色", exchanges);

                    // 删除 deletes the logged exchanges of the selected session, and no others
                    list.ContextMenuStrip.Items["ToolStripMenuItemDelete"].PerformClick();
                    // The expected 0 and 1 are the logged exchanges left: none for cid, whose two
                    // were deleted, and the single one of other.
                    Assert.Equal(new[] { 0, 1 }, new[] { cid, other }.Select(c => new CoBase().FillDataSetWithCondition("QALog", "CId=" + c, new DataSet())));
                }
                finally
                {
                    Application.Idle -= ok;
                    window.Close();
                }
            }));
        }
    }
}
