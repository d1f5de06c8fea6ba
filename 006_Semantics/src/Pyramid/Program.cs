/*
 * Starts the Windows Forms application on an STA thread with visual styles enabled, then runs the
 * message loop until the main frame closes.
 */
using System;
using System.Windows.Forms;

namespace Pyramid
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainFrame());
        }
    }
}
