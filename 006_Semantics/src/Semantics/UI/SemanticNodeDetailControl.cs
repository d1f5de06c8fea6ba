/*
 * A two-column list of name and value rows for one semantic node: assigning SemanticNode clears
 * the list and, unless the node is null, refills it, adding one row for each attribute of the
 * node's conception after the conception itself.
 */
using System.Windows.Forms;
using SemanticNode = Telvenex.Mind.SemanticNode;

namespace Semantics.UI
{
	/// <summary>
	/// The details of a semantic node: its words, conception with its attributes, pattern,
	/// probability and state.
	/// </summary>
	public class SemanticNodeDetailControl : ListView
	{
		private SemanticNode semanticNode;

		public SemanticNodeDetailControl()
		{
			View = View.Details;
			Columns.Add("项", 80);
			Columns.Add("值", 300);
		}

		public SemanticNode SemanticNode
		{
			get { return semanticNode; }
			set
			{
				semanticNode = value;
				Items.Clear();
				if (value == null)
					return;
				Add("词语", value.Value);
				Add("概念", value.Conception == null ? null : value.Conception.Value);
				if (value.Conception != null)
					foreach (Telvenex.Mind.ConceptionAttribute attribute in value.Conception.Attributes)
						Add(attribute.Name, attribute.Value == null ? null : attribute.Value.Value);
				Add("模式", value.Pattern == null ? null : value.Pattern.ToString());
				Add("概率", value.Possibility.ToString());
				Add("状态", value.IsValidNode() ? "有效" : "被击败: " + value.DefeatedBy);
			}
		}

		private void Add(string name, string text)
		{
			// A null value shows as an empty cell, so every row always has both columns filled.
			Items.Add(new ListViewItem(new string[] { name, text ?? "" }));
		}
	}
}
