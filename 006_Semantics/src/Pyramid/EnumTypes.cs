/*
 * An internal class with no members other than an empty constructor.
 */
using System.Windows.Forms;


namespace Pyramid
{
	internal class EnumTypes
	{
          
		public EnumTypes()
		{
		}
	}
}
