/*
 * SemanticRule describes a rewrite rule from Left to Right, with role conceptions, an optional
 * core role and per-role slots. AttributesString parses slot text and checks it against Roles, so
 * Roles must be set first. PK delegates rule competition to the shared rule manager.
 */
using System;
using System.Collections;
using Pyramid;

namespace Semantics.Rule
{
	/// <summary>
	/// Summary description for SemanticRule.
	/// </summary>
	public class SemanticRule
	{
		public int RuleId;
		public string Left;
		public string[] Roles;
		/// <summary>
		/// -1 means the rule has no core role.
		/// </summary>
		public int CoreRole=-1;
		public string Right;
		public double Possibility;
		public string CenterConception;
		public object ShortWin;
		public Slot[] Slots;

		public override string ToString()
		{
			return this.Left+"->"+this.Right;
		}

		public string AttributesString
		{
			set
			{
				ArrayList slotlist = new ArrayList();



				// The expected format is role:attribute:conception, separated by ';', one entry
				// per role in order. For example, "0:a:X;1:b:Y" matches Roles {"X","Y"}. A
				// non-numeric role throws FormatException, and an entry with fewer than three
				// parts throws IndexOutOfRangeException.
				string[] divs = value.Split(';');
				
				if (!(divs.Length == this.Roles.Length)) 
					throw new Exception("Rule " + this.RuleId + "invalid: Slots number mismatch Roles number!");
				for (int i=0;i<divs.Length;i++)
				{
					char[] cs = {':'};
					string[] s = divs[i].Split(cs);

					Slot slot = new Slot();
					slot.Role = System.Convert.ToInt32(s[0]);
					if(!(slot.Role == i)) throw new Exception("Rule " + this.RuleId + "invalid: Slots number misorder!");
					slot.Attribute = s[1];
					slot.Conception = s[2] ;
					if (!(slot.Conception == this.Roles[i]) ) throw new Exception("Rule " + this.RuleId + "invalid: Slots number misorder!");
					slotlist.Add(slot);
				}


				this.Slots = (Slot[])slotlist.ToArray(typeof(Slot));



			}
		}

		public enum RulePKResult
		{
			Undetermined = 0, Win = 1, Lost = 2
		}

		public SemanticRule.RulePKResult PK(int competent)
		{
            // The result depends on the rule manager, which compares this rule against the
            // competing rule id.
            return Reference.RuleManager.PK(this, competent);
		}


		public class Slot
		{
			public int Role;
			public string Attribute;
			public string Conception;
		}
	}
}
