namespace Semantics.Rule
{
	/// <summary>
	/// A node type (a conception or word class) of the grammar rules, with the number of rules
	/// that take it in each role of their right side; a parser skips a type in a role no rule takes.
	/// </summary>
	public class NodeType
	{
		public string Type;
		public int[] RulesNumberOfRole = new int[RuleManager.MaxRightNodes];

		public NodeType(string type)
		{
			this.Type = type;
		}
	}
}
