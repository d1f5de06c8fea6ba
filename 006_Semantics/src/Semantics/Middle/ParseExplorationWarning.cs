/*
 * Warning type that carries a Windows Forms DialogResult, starting as None.
 */
using System;
using System.Windows.Forms;

namespace Semantics.Middle
{
    public class ParseExplorationWarning : Semantics.Base.MindObject.Warning
    {
        public ParseExplorationWarning() { }
        public DialogResult Action = DialogResult.None;
    }
}
