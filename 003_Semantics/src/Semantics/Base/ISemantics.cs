/*
 * Declares Windows Forms entry points that show semantic nodes and patterns.
 */
using System.Windows.Forms;

namespace Semantics.Base
{
	public interface ISemantics
	{
		void ShowSemanticNodeDialog(Telvenex.Mind.SemanticNode semanticnode, Control owner);
        System.Windows.Forms.Form ShowSemanticPattners();
	}
}
