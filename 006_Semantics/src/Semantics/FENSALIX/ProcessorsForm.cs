using System.Collections;
using System.Windows.Forms;

namespace Semantics.FENSALIX
{
	/// <summary>
	/// The chart processors of a FENSALIX parse, one per block of the sentence and the last for
	/// the whole; double-clicking one shows its chart (CYKForm).
	/// </summary>
	public class ProcessorsForm : Form
	{
		private ListBox listBoxProcessors = new ListBox();

		public ProcessorsForm(ArrayList processors)
		{
			Text = "FENSALIX";
			listBoxProcessors.Dock = DockStyle.Fill;
			for (int i = 0; i < processors.Count; i++)
				listBoxProcessors.Items.Add(new Item(i, (Pyramid.FENSALIX.FENSALIXProcessor)processors[i]));
			listBoxProcessors.DoubleClick += new System.EventHandler(listBoxProcessors_DoubleClick);
			Controls.Add(listBoxProcessors);
		}

		private void listBoxProcessors_DoubleClick(object sender, System.EventArgs e)
		{
			Item item = (Item)listBoxProcessors.SelectedItem;
			if (item != null && item.Processor.CCTree != null)
				new CYKForm(item.Processor.CCTree).Show(this);
		}

		private class Item
		{
			public int Index;
			public Pyramid.FENSALIX.FENSALIXProcessor Processor;

			public Item(int index, Pyramid.FENSALIX.FENSALIXProcessor processor)
			{
				Index = index;
				Processor = processor;
			}

			public override string ToString()
			{
				return (Index + 1) + ": " + (Processor.CCTree == null ? 0 : Processor.CCTree.Dimension) + " 个位置";
			}
		}
	}
}
