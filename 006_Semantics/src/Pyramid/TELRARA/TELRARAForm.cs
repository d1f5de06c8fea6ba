/*
 * Shows a parse grid with one tree view per non-null cell on or above the diagonal, and lets the
 * user pick a semantic node before closing with OK. On load, ShowTELRARATree builds each cell view
 * and records it in Positions by position key, then the side edit control analyzes the same tree.
 * The size handler and the composite-node handler both look views up in Positions, so they depend
 * on that load having run. InProgram is shared state that keeps the size handler from moving cells
 * while the grid is being built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Drawing;

using System.Threading;
using System.Windows.Forms;

using Telvenex.Mind;
using Semantics.Base;
using SemanticNode = Telvenex.Mind.SemanticNode;
using KnowledgeBase;

namespace Pyramid.TELRARA
{
	internal partial class TELRARAForm : Form
	{
		private TELRARATree TELRARATree;
		public SemanticNode SelectedNode = null;

		public int SentenceId = -1;

		#region Constructors, Destructor and Events Functions

		// The tree is set after InitializeComponent: a size change while the form is built (a
		// scaled layout) must find no tree yet, as no cell views are there to move.
		public TELRARAForm(TELRARATree ccTree)
		{
			InitializeComponent();
			TELRARATree = ccTree;
		}
		public TELRARAForm(TELRARATree ccTree, int sentenceid)
		{
			SentenceId = sentenceid;
			InitializeComponent();
			TELRARATree = ccTree;
		}

		private void TELRARAForm_Load(object sender, EventArgs e)
		{
			try
			{
				ShowTELRARATree();
				semanticTreeEditControl1.AnalyzeUngroupedPhrase(TELRARATree);
			}
			catch (Exception exc)
			{
				MessageBox.Show(this, exc.ToString());
			}

		}

		#endregion


		private void ShowTELRARATree()
		{
			if (TELRARATree == null)
			{
				MessageBox.Show(this, "Parsing Matrix (TELRARATree) is not set!");
				return;
			}

			// A zero Dimension falls back to the ridge count. More than 100 cells per side throws,
			// and the Load handler shows that exception in a message box.
			int dimension = TELRARATree.Dimension;
			if (dimension == 0) dimension = TELRARATree.RidgePositions.Count;
			if (dimension > 100) throw new Exception("Dimension too large!");

			// Keeps TELRARAForm_SizeChanged from relaying out cells while the grid is still being
			// built and Positions is incomplete.
			InProgram = true;
			// Each cell's side is the form height divided by the cell count, with a floor of 100
			// px. For example, a height of 700 over 10 cells gives 70, which is raised to 100, so
			// the scroll area becomes 1000 by 1000.
			int pixels = this.Height / dimension;
			if (pixels < 100)
			{
				pixels = 100;

				int size = pixels * dimension;
				InProgram = true;
				this.AutoScrollMinSize = new Size(size, size);
				InProgram = false;
			}

			int tbWidth = pixels;
			for (int r = 0; r < dimension; r++)
			{
				// Because c starts at r, only the upper triangle and the diagonal are built. Cell
				// (r, c) sits c widths from the left and r heights from the top.
				for (int c = r; c < dimension; c++)
				{
					SemanticPosition position = TELRARATree[r, c];
					if (position == null) continue;

					position.Row = r;
					position.Column = c;

					SemanticTreeUserControl textBox = new SemanticTreeUserControl();
					textBox.Width = tbWidth;
					textBox.Height = pixels;
					textBox.Left = c * tbWidth;
					textBox.Top = r * pixels;
					textBox.Scrollable = true;
					this.Controls.Add(textBox);

					//记下此位置（SemanticTextBox），以便HCCC之后可以立即显示而不需寻找
					Positions.Add(position.Key, textBox);

					textBox.Tag = position;
					textBox.AllowDragAway = true;
					textBox.ImageList = imageList1;
					// The break fires at i = 11, so at most 11 nodes (indices 0 to 10) are shown.
					for (int i = 0; i < position.SemanticNodes.Count; i++)
					{
						//只显示前部分节点
						if (i > 10)
						{
							break;
						}

						SemanticNode node = position.SemanticNodes[i];
						textBox.ShowSemanticNode(node, textBox.Nodes, 0);
						// Sleep(0) yields the rest of the thread's time slice after each node is
						// shown.
						Thread.Sleep(0);
					}

					// Only off-diagonal cells are made writable; diagonal cells keep the control's
					// default.
					if (r != c) textBox.ReadOnly = false;

					//句子序列的始位置处理
					if (r == 0 && c == (dimension - 1))
					{
						// Only the top-right cell (0, dimension - 1) gets the sentence id and the
						// chosen-node handler. It is therefore the only source of SelectedNode,
						// which buttonOK_Click requires.
						textBox.SentenceId = SentenceId;

						textBox.SemanticNodeChosenEvent += new SemanticTreeUserControl.SemanticNodeChosenEventHandler(position_SemanticNodeChosenEvent);
					}

					textBox.NodeSelectedEvent += new SemanticTreeUserControl.NodeSelectedEventHandler(position_NodeSelectedEvent);
					textBox.SemanticNodeEvent += new SemanticTreeUserControl.SemanticNodeEventHandler(position_SemanticNodeEvent);
				}
			}

			InProgram = false;
		}

		void position_SemanticNodeEvent(SemanticNode semanticnode, SemanticTreeUserControl.SemanticNodeEventType eventtype)
		{
			switch (eventtype)
			{
				case SemanticTreeUserControl.SemanticNodeEventType.Caliberate:
					// The node is made its own Caliber and then handed to a calibrator built on
					// the knowledge set.
					semanticnode.Caliber = semanticnode;
					Pyramid.Learn.Caliberator cal = new Pyramid.Learn.Caliberator(KnowledgeBase.Reference.KnowledgeSet);
					cal.CalibrateWinner(semanticnode);
					break;
			}
		}

		void position_NodeSelectedEvent(SemanticTreeUserControl sender, SemanticTreeUserControl.NodeSelectedEventArgs e)
		{
			//Show SemanticNode
			semanticNodeUserControl1.ShowConception(e.SelectedNode.Conception);
		}

		void position_SemanticNodeChosenEvent(SemanticTreeUserControl sender, SemanticTreeUserControl.SemanticNodeChosenEventArgs e)
		{
			SelectedNode = e.ChoseNode;
		}
		void position_DoubleClick(object sender, EventArgs e)
		{
			SemanticPosition position = (SemanticPosition)((TextBox)sender).Tag;
			SemanticPositionDialog dialog = new SemanticPositionDialog(position);
			dialog.Show(this);
		}

		private bool InProgram = false;

		/// <summary>
		/// Keyed by position key. SortedList.Add throws on a duplicate key, so ShowTELRARATree can
		/// register each position only once per form.
		/// </summary>
		private SortedList<int, SemanticTreeUserControl> Positions = new SortedList<int, SemanticTreeUserControl>();

		private void TELRARAForm_SizeChanged(object sender, EventArgs e)
		{
			if (InProgram) return;
			if (TELRARATree == null) return;

			int dimension = TELRARATree.Dimension;
			if (dimension == 0) dimension = TELRARATree.RidgePositions.Count;
			// Returning on zero avoids dividing the height by zero below.
			if (dimension == 0) return;
			int pixels = this.Height / dimension;
			if (pixels < 100)
			{
				IEnumerator<KeyValuePair<int, SemanticTreeUserControl>> enumerator = Positions.GetEnumerator();
				// When cells would fall under 100 px and the first view is already 100 high, the
				// grid is already at its floor, so the relayout is skipped.
				if (enumerator.MoveNext() && enumerator.Current.Value.Height == 100) return;	//防止频繁
				pixels = 100;
			}

			int tbWidth = pixels;
			for (int r = 0; r < dimension; r++)
			{
				for (int c = r; c < dimension; c++)
				{
					SemanticPosition position = TELRARATree[r, c];
					if (position == null) continue;

					// Throws if the position was not registered by ShowTELRARATree.
					Control textBox = Positions[position.Key];
					textBox.Width = tbWidth;
					textBox.Height = pixels;
					textBox.Left = c * tbWidth;
					textBox.Top = r * pixels;
				}
			}
		}

		public void TELRARA(SemanticPosition position)
		{
			// A new processor and pattern set are built on each call, and the form's tree is
			// handed to the processor.
			TELRARAProcessor processor = new TELRARAProcessor(0);
			processor.PatternSet = new Telvenex.Mind.Pattern.SemanticPatternSet(null, "语义模式");
			processor.TELRARATree = this.TELRARATree;

			processor.CombineAndCategorize(position);
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			//确定一个Node被选择了
			if (SelectedNode == null)
			{
				MessageBox.Show("No SemanticNode Selected!");
				return;
			}

			// The dialog result is OK only once a node has been chosen in the top-right cell.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void semanticTreeEditControl1_NodeComposistedEvent(SemanticTreeEditControl sender, SemanticTreeEditControl.NodeComposistedEventArg e)
		{
			// The composite node is added to the view registered for its position; an unregistered
			// key throws KeyNotFoundException.
			SemanticTreeUserControl posi = Positions[e.CompositePosition.Key];
			posi.ShowSemanticNode(e.CompositeNode, posi.Nodes, 0);
		}

	}
}
