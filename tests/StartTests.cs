/*
 * Runs the program's non-public Main on an STA thread, closes the first form that appears once the
 * message loop goes idle, and checks that Main threw nothing and that the form was a MainFrame
 * with a menu strip.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Pyramid.Tests
{
    [Collection("database")]
    public class StartTests
    {
        [Fact]
        public void MainOpensTheMainFrameAndClosesIt()
        {
            Display.Ensure();
            MethodInfo main = typeof(MainFrame).Assembly.GetType("Pyramid.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            Form shown = null;
            Exception failure = null;
            Thread ui = new Thread(() =>
            {
                Application.Idle += delegate
                {
                    // Idle fires again and again, so the null check makes the close happen only
                    // once.
                    if (shown == null && Application.OpenForms.Count > 0)
                    {
                        shown = Application.OpenForms[0];
                        shown.Close();
                    }
                };
                // Any exception from Main is kept here so that the assertions on the test thread
                // report it.
                try { main.Invoke(null, null); }
                catch (Exception e) { failure = e; }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(ui.Join(TimeSpan.FromSeconds(60)), "the main window did not close");
            Assert.Null(failure);
            Assert.IsType<MainFrame>(shown);
            Assert.NotNull(shown.MainMenuStrip);
        }
    }
}
