/*
 * Declares nested data classes for conceptions, rule roles and losers, with private fields and no
 * behaviour.
 */
using System.Collections;

namespace Pyramid.TELRARA
{
	class TELRARAArbitrator
	{
		public TELRARAArbitrator()
		{
		}
		class Conception
		{
			string Value;
			Hashtable RuleRoles=new Hashtable();
		}
		class ConceptionRuleRole
		{
			string Conception;
			int RuleId;
			string Role;
			Hashtable Losers=new Hashtable();
		}
		class Loser
		{
			int RuleId;
			string Conception;
		}
	}
}
