namespace Telvenex.Mind
{
	/// <summary>
	/// Role numbers of a word slot (a Chaos node): the word itself takes the Ego role.
	/// </summary>
	public static class ConceptionRole
	{
		public const int Ego = 0;
	}
}
