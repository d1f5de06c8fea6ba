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

        /// <summary>
        /// Opens the network window on the loaded knowledge set's ontology, with the set's store
        /// when it has one, or on a new network when no set is loaded.
        /// </summary>
        private void toolStripMenuItemSemanticNetwork_Click(object sender, EventArgs e)
        {
            KnowledgeBase.KnowledgeSet set = KnowledgeBase.Reference.KnowledgeSet;
            SN.SemanticNetworkForm form;
            if (set == null || set.Ontology == null)
                form = new SN.SemanticNetworkForm(new Graph());
            else if (set.Memory == null)
                form = new SN.SemanticNetworkForm(set.Ontology);
            else
                form = new SN.SemanticNetworkForm(set.Ontology, set.Memory);
            form.Show(this);
        }
    }
}
