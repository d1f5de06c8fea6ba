using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PyramidServer;
using Semantics.Brain;
using Xunit;

namespace Pyramid.Tests
{
    [Collection("database")]
    public class QAWindowTests
    {
        // A call to the service from another thread, while this (the windows') thread goes on
        // handling the events that the service sends to its windows.
        static T Pump<T>(Func<T> call)
        {
            Task<T> task = Task.Run(call);
            while (!task.IsCompleted)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return task.Result;
        }

        static Form OpenFromServicesMenu(string item)
        {
            MainFrame main = new MainFrame();
            ((ToolStripMenuItem)main.MainMenuStrip.Items["toolStripMenuItemServices"]).DropDownItems[item].PerformClick();
            Application.DoEvents();
            return main.OwnedForms.Single();
        }

        [Fact]
        public void TheQALogWindowShowsTheServicesQuestionsAndReplaysALoggedOne()
        {
            QATests.WithPyramid(pyramid => HierarchyTests.OnUiThread(() =>
            {
                string cid = pyramid.CreateCorrespondent("127.0.0.1");
                Form window = OpenFromServicesMenu("toolStripMenuItemQALog");
                try
                {
                    ListView list = SemanticNetworkTests.Find<ListView>(window, "listViewTexts");
                    string qid = RemoteQAParameter.FromString(Pump(() => pyramid.QuestionAnswer(cid, "猫是什么颜色")))["QID"];
                    ListViewItem live = list.Items[list.Items.Count - 1];
                    Assert.Equal(new[] { "猫是什么颜色", "猫的颜色是白色" }, new[] { live.SubItems[2].Text, live.SubItems[3].Text });

                    SemanticNetworkTests.Find<ToolStrip>(window, "toolStrip1").Items["toolStripButtonLoadFromDatabase"].PerformClick();
                    ListViewItem logged = list.Items.Cast<ListViewItem>().Single(item => item.Text == qid);
                    Assert.Equal(new[] { cid, "猫是什么颜色" }, new[] { logged.SubItems[1].Text, logged.SubItems[3].Text });

                    logged.Selected = true;
                    list.ContextMenuStrip.Items["ToolStripMenuItemDoInput"].PerformClick();
                    Assert.Equal("猫的颜色是白色", list.Items[list.Items.Count - 1].SubItems[3].Text);
                }
                finally
                {
                    window.Close();
                }
            }));
        }

        [Fact]
        public void TheSessionPoolWindowShowsANewSessionWhoseWindowShowsItsExchanges()
        {
            QATests.WithPyramid(pyramid => HierarchyTests.OnUiThread(() =>
            {
                Form window = OpenFromServicesMenu("toolStripMenuItemSessionPool");
                try
                {
                    string cid = pyramid.CreateCorrespondent("127.0.0.1");
                    Pump(() => pyramid.Input(cid, "猫是什么颜色"));
                    ListView list = SemanticNetworkTests.Find<ListView>(window, "listViewTexts");
                    list.Items.Cast<ListViewItem>().Single(item => item.Text == cid).Selected = true;
                    typeof(SessionPoolWindow).GetMethod("listViewTexts_DoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(window, new object[] { list, EventArgs.Empty });

                    Form session = window.OwnedForms.OfType<DialogueSessionWindow>().Single();
                    string exchanges = SemanticNetworkTests.Find<TextBox>(session, "sessionMonitor").Text;
                    session.Close();
                    Assert.Contains("问: 猫是什么颜色\r\n答: 猫的颜色是白色", exchanges);
                }
                finally
                {
                    window.Close();
                }
            }));
        }
    }
}
