namespace KnowledgeBase.ConceptionLattice
{
	/// <summary>
	/// Marks the classes that keep the conception hierarchy in the database.
	/// </summary>
	public interface IConceptionStorage
	{
	}
}
