using System;
using System.Windows.Forms;

namespace Pyramid
{
    /// <summary>
    /// The program's main window: its menu opens the program's windows and tools.
    /// </summary>
    public partial class MainFrame : Form
    {
        public MainFrame()
        {
            InitializeComponent();
        }

        private void toolStripMenuItemExit_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
