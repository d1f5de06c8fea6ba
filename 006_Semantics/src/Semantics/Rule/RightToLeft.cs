/*
 * RightToLeft pairs a rule's right-hand side string with its node types and holds a list of rules,
 * which starts empty.
 */
namespace Semantics.Rule
{
	/// <summary>
	/// Summary description for RightToLeft.
	/// </summary>
	public class RightToLeft
	{
		public string Right;
		public System.Collections.ArrayList Rules = new System.Collections.ArrayList();

		public NodeType[] RightTypes ;
		public RightToLeft(string right, NodeType[] righttypes)
		{
			this.Right = right;
			this.RightTypes = righttypes;
		}
	}
}
