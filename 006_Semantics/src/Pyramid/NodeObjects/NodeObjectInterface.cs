namespace Pyramid.NodeObjects
{
	/// <summary>
	/// A node whose text is worked out when asked (the day of the week, the date, the time).
	/// </summary>
	interface NodeObject
	{
		string GetText();
	}
}
