/*
 * Creates the TELRARAForm window that shows the given TELRARATree at the given level.
 */
using Semantics.Base;
using Semantics;
using System.Windows.Forms;

namespace Semantics.UI
{
	public class UI
	{
        public static Form CreateHForm(TELRARATree tree, int level)
        {
            return new Pyramid.TELRARA.TELRARAForm(tree, level);
        }
		public UI()
		{
		}
	}
}
