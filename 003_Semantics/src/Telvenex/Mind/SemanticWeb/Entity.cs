/*
 * Describes an entity as a Molecule that has a thing, a description and a quantity. ToString joins
 * description, quantity and thing, and skips a null description: "red", a quantity that prints as
 * 3, and "apples" give "red3apples".
 */
using Pyramid;
namespace Telvenex.Mind.SemanticWeb
{
    public class Entity : Molecule
    {
        public string Thing;
        public string Description;
        public Quantity Quantity;



        public Entity()
        { }
        public Entity(string text)
        {
            this.Text = text;
        }
        public override string ToString()
        {
            string fullname = this.Quantity + Thing;
            if (Description != null)
                fullname = Description + fullname;
            return fullname;
        }



    }
}
