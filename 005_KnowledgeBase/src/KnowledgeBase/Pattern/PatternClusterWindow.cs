using System.Drawing;
using System.Windows.Forms;
using KnowledgeBase.UI;

namespace KnowledgeBase.Pattern
{
	/// <summary>
	/// Shows the cluster lattice of the knowledge set's patterns (PatternClusterLattice: each
	/// pattern under the patterns it refines).
	/// </summary>
	public class PatternClusterWindow : Form
	{
		private LatticeUserControl latticeUserControl1;

		public PatternClusterWindow()
		{
			latticeUserControl1 = new LatticeUserControl();
			latticeUserControl1.Dock = DockStyle.Fill;
			latticeUserControl1.Name = "latticeUserControl1";
			ClientSize = new Size(480, 560);
			Controls.Add(latticeUserControl1);
			Name = "PatternClusterWindow";
			Text = "Clustering";
			latticeUserControl1.Lattice = Reference.KnowledgeSet.PatternSet.ClusterLattice;
			latticeUserControl1.ExpandAll();
		}
	}
}
