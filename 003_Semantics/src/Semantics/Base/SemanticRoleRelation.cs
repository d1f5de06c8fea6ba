/*
 * An Edge that links two roles: Outgoing is the fore role, Incoming the back role, and Class the
 * relation type node. The properties only rename and cast the base edge fields.
 */
using Pyramid;
namespace Semantics.Base
{
	/// <summary>
	/// Summary description for SemanticRoleRelation.
	/// </summary>
	public class SemanticRoleRelation : Edge
	{
		public SemanticRole ForeRole
		{
			get
			{
				return (SemanticRole)this.Outgoing;
			}
			set
			{
				this.Outgoing = value;
			}
		}

		public SemanticRole BackRole
		{
			get
			{
				return (SemanticRole)this.Incoming;
			}
			set
			{
				this.Incoming = value;
			}
		}

		public Node RelationType
		{
			get
			{
				return this.Class;
			}
			set
			{
				this.Class = value;
			}
		}

		public SemanticRoleRelation()
		{
		}
	}
}
