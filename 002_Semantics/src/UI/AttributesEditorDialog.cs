/*
 * Shows a property grid bound to the object passed in. The grid writes each edit into that object
 * as it is made, so the result of the dialog only tells the caller which button closed it.
 */
using System.Windows.Forms;

namespace Semantics.UI
{
	/// <summary>
	/// Edits the attributes of an object in place, in a property grid; OK keeps the edits.
	/// </summary>
	public class AttributesEditorDialog : Form
	{
		private PropertyGrid propertyGrid;

		public AttributesEditorDialog(object value)
		{
			propertyGrid = new PropertyGrid();
			propertyGrid.Dock = DockStyle.Fill;
			propertyGrid.SelectedObject = value;
			Button ok = new Button();
			ok.Text = "确定";
			ok.DialogResult = DialogResult.OK;
			Button cancel = new Button();
			cancel.Text = "取消";
			cancel.DialogResult = DialogResult.Cancel;
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.AutoSize = true;
			// With right-to-left flow the first control added sits at the right, so Cancel ends up
			// right of OK.
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			// The grid is added before the button panel because docking lays out later-added
			// controls first, so the panel takes the bottom and the grid fills the rest.
			Controls.Add(propertyGrid);
			Controls.Add(buttons);
			AcceptButton = ok;
			CancelButton = cancel;
			Text = "属性";
			ClientSize = new System.Drawing.Size(400, 480);
		}
	}
}
