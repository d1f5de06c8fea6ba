using System;

namespace Pyramid
{
	/// <summary>
	/// A node whose value is a number, such as "3".
	/// </summary>
	[Serializable]
	public class Quantity : Node
	{
		public Quantity(string value) : base(value)
		{
		}
	}

	/// <summary>
	/// A node whose value is a range of numbers, such as "3~5".
	/// </summary>
	[Serializable]
	public class QuantityRange : Node
	{
		public QuantityRange(string value) : base(value)
		{
		}
	}
}
