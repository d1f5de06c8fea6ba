/*
 * Builds one checkbox lattice control per lattice of a PatternRefiner, side by side, and rebuilds
 * the refined pattern list whenever a check changes. MakeRefinedPatterns takes the checked nodes
 * of each control in role order and forms every combination of them. It turns each combination
 * into a pattern, through CreatePattern when the refiner has no pattern and otherwise through
 * MakeRefinedPattern.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Pyramid;
using Semantics;
using Telvenex.Mind;
using KnowledgeBase.UI;
using SemanticNode = Telvenex.Mind.SemanticNode;

namespace KnowledgeBase.Pattern
{
	/// <summary>
	/// Shows the refiner's lattices, one per role (each node with its instance count), with the
	/// node the refiner recommends checked. The patterns of every combination of checked nodes, one
	/// per role, are listed as they are checked (RefinedPatterns); OK takes them.
	/// </summary>
	public class PatternRefineDialog : Form
	{
		private PatternRefiner Refiner;
		private List<LatticeUserControl> latticeControls = new List<LatticeUserControl>();
		private SemanticPatternListControl semanticPatternListControl1;
		private Button buttonOK;
		private Button buttonCancel;

		public List<SemanticPattern> RefinedPatterns = new List<SemanticPattern>();

		public PatternRefineDialog(PatternRefiner refiner)
		{
			Refiner = refiner;
			InitializeComponent();
			for (int i = 0; i < refiner.Lattices.Count; i++)
			{
				LatticeUserControl control = new LatticeUserControl();
				control.CheckBoxes = true;
				control.Location = new Point(4 + i * 204, 4);
				control.Size = new Size(200, 300);
				control.Name = "latticeUserControl" + i;
				// RecommendRefinedNode is called only for a lattice that has top nodes; an empty
				// lattice gets no preset check.
				if (refiner.Lattices[i].TopNodes.Count > 0)
					control.CheckedLatticeNode = refiner.RecommendRefinedNode(refiner.Lattices[i]);
				control.Lattice = refiner.Lattices[i];
				control.ExpandAll();
				control.AfterCheck += new TreeViewEventHandler(latticeControl_AfterCheck);
				latticeControls.Add(control);
				Controls.Add(control);
			}
			// The width fits every control at 204 pixels each plus a margin: 4 lattices give
			// max(600, 8 + 816) = 824, while one or two keep 600.
			ClientSize = new Size(System.Math.Max(600, 8 + refiner.Lattices.Count * 204), 480);
			MakeRefinedPatterns();
		}

		private void latticeControl_AfterCheck(object sender, TreeViewEventArgs e)
		{
			MakeRefinedPatterns();
		}

		/// <summary>
		/// One pattern for each combination of checked nodes; none while a role has no checked node.
		/// </summary>
		private void MakeRefinedPatterns()
		{
			// Starts from one empty sequence, and each pass extends every sequence by every
			// checked node of the next role. Checks {a,b} and {c} give [a,c] and [b,c]; a role
			// with no checks leaves no sequences.
			List<List<Node>> sequences = new List<List<Node>>();
			sequences.Add(new List<Node>());
			foreach (LatticeUserControl control in latticeControls)
			{
				List<Node> checkednodes = new List<Node>();
				CollectCheckedNodes(control.Nodes, checkednodes);
				List<List<Node>> longer = new List<List<Node>>();
				foreach (List<Node> sequence in sequences)
					foreach (Node node in checkednodes)
					{
						List<Node> combination = new List<Node>(sequence);
						combination.Add(node);
						longer.Add(combination);
					}
				sequences = longer;
			}
			RefinedPatterns = new List<SemanticPattern>();
			foreach (List<Node> rolenodes in sequences)
			{
				if (Refiner.Pattern == null)
					RefinedPatterns.Add(Refiner.CreatePattern(rolenodes));
				else
				{
					SemanticPattern refined = Refiner.MakeRefinedPattern(rolenodes, new List<SemanticNode>());
					if (refined.ConceptionSequence != Refiner.Pattern.ConceptionSequence)
						RefinedPatterns.Add(refined);
				}
			}
			semanticPatternListControl1.Items.Clear();
			semanticPatternListControl1.Patterns = RefinedPatterns;
		}

		private static void CollectCheckedNodes(TreeNodeCollection treenodes, List<Node> nodes)
		{
			foreach (TreeNode treenode in treenodes)
			{
				LatticeNode latticenode = treenode.Tag as LatticeNode;
				// Contains adds a Node only once even when several tree nodes show it, and the
				// walk visits children whether or not the parent is checked.
				if (treenode.Checked && latticenode != null && !nodes.Contains(((PatternRefiner.PatternNodeCount)latticenode.Value).Node))
					nodes.Add(((PatternRefiner.PatternNodeCount)latticenode.Value).Node);
				CollectCheckedNodes(treenode.Nodes, nodes);
			}
		}

		private void InitializeComponent()
		{
			semanticPatternListControl1 = new SemanticPatternListControl();
			buttonOK = new Button();
			buttonCancel = new Button();
			semanticPatternListControl1.Location = new Point(4, 310);
			semanticPatternListControl1.Size = new Size(592, 132);
			semanticPatternListControl1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			semanticPatternListControl1.Name = "semanticPatternListControl1";
			buttonOK.Text = "确定";
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.Location = new Point(436, 450);
			buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonOK.Name = "buttonOK";
			buttonCancel.Text = "取消";
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(520, 450);
			buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			ClientSize = new Size(600, 480);
			Controls.AddRange(new Control[] { semanticPatternListControl1, buttonOK, buttonCancel });
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			Name = "PatternRefineDialog";
			Text = "精化模式";
		}
	}
}
