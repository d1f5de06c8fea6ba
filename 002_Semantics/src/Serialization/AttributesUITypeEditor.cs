/*
 * Property-grid editor that shows AttributesEditorDialog on the value. On OK it returns the same
 * object reference, otherwise the base result.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Semantics.UI;

namespace Semantics.Serialization
{
	public class AttributesUITypeEditor : System.Drawing.Design.UITypeEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			AttributesEditorDialog f=new AttributesEditorDialog(value);
			DialogResult dr=f.ShowDialog();
			if(dr==DialogResult.OK)
			{
				return value;
			}
			return base.EditValue (context, provider, value);
		}

		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Modal makes the property grid offer an ellipsis button that calls EditValue.
			return System.Drawing.Design.UITypeEditorEditStyle.Modal;
		}
	}
}
