/*
 * Plain data holders: a Molecule carries its Text, and an Entity adds a thing, a description and a
 * quantity.
 */
namespace Semantics.Base.SemanticWeb
{
	/// <summary> SemanticWeb 分子
	/// </summary>
	public class Molecule
	{
		public string Text ;
		public Molecule(){}

	}
	public class Entity:Molecule 
	{
		public string Thing ;
		public string Description ;
		public Quantity Quantity ;
		public Entity(){}
		public Entity(string text) 
		{
			this.Text = text;
		}

		public override string ToString()
		{
			// Produces Quantity then Thing, with Description in front when it is not null.
			string r = this.Quantity +this.Thing ;
			if(Description!=null)r = Description + r ;
			return r ;
		}
	}


}
