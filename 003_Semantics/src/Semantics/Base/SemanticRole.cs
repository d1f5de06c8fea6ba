/*
 * A serializable Edge that describes one role of a semantic pattern. Incoming holds the owning
 * pattern, Outgoing the node the role points to, and Class the attribute-name node. Extra fields
 * hold the index, conception, words and role type. The class also converts role type names,
 * round-trips through Base64 SOAP text, and copies itself.
 */
using System;
using System.Runtime.Serialization.Formatters.Soap;
using System.IO;
using Pyramid;
using Telvenex.Mind;


namespace Semantics.Base
{
	[Serializable]
	public class SemanticRole : Edge
	{
		public string Attribute;
		public int RoleIndex;
		public string Conception;
		public string Words;
		public SemanticRoleType RoleType;
		public EnumWordsOrConception WordsOrConception = EnumWordsOrConception.Conception;

		public enum EnumWordsOrConception
		{
			Words,
			Conception
		}

		public int AttributeValueRoleIndex;
		public string Morphology;
		public string Anchor;

		public SemanticPattern OnwerPattern
		{
			get
			{
				return (SemanticPattern)this.Incoming;
			}
			set
			{
				this.Incoming = value;
			}
		}


		public Node Node
		{
			get
			{
				return this.Outgoing;
			}
			set
			{
				this.Outgoing = value;
			}
		}

		public Node AttributeNameNode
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

		public enum SemanticRoleType
		{
			None,
			CoreConception,
			Relation,
			AttributeValue,
			AttributeName,
			Member,
			Functor,
			SlotFiller,
			中心角色,
			被传递角色,
			同现,
			SyntagmaticFunction,
			Conception,
			RecusiveParent,
			ConceptionAttribute,
			WordsLitera,
			Role,
			ClauseStruction,
			SetStruction,
			VirtualRole,
			Word,
			MemberOfStruction
		}

		public static SemanticRoleType StringToRoleType(string roletypestring)
		{
			// Checks only the first seven values, None through Functor. For example, "Functor"
			// returns 6, but "SlotFiller" (7) throws ArgumentException.
			for (int i = 0; i <= 6; i++)
			{
				if (((SemanticRoleType)i).ToString() == roletypestring)
					return (SemanticRoleType)i;
			}
			throw new ArgumentException("Invalide role type string '" + roletypestring + "'!");
		}


		public override string ToString()
		{
			return RoleIndex.ToString() + ":" + Conception + "(" + RoleType + ")";
		}

		/// <summary>
		/// Serializes with SoapFormatter and Base64-encodes the bytes to get plain text.
		/// FromSoapString reverses both steps.
		/// </summary>
		public string ToSoapString()
		{
			MemoryStream strm=new MemoryStream();
			SoapFormatter fm=new SoapFormatter();
			fm.Serialize(strm, this);
			return Convert.ToBase64String(strm.ToArray());
		}

		public static SemanticRole FromSoapString(string s)
		{
			MemoryStream strm=new MemoryStream(Convert.FromBase64CharArray(s.ToCharArray(), 0, s.Length));
			SoapFormatter fm=new SoapFormatter();
			return (SemanticRole)fm.Deserialize(strm);
		}

		/// <summary>
		/// Copy a role
		/// </summary>
		/// <returns></returns>
		public SemanticRole Copy()
		{
			// Makes a shallow copy: Node and AttributeNameNode stay shared. OnwerPattern is not
			// set, so the copy has no owner until one is assigned.
			SemanticRole pm = new SemanticRole();
			pm.Conception = this.Conception;
			pm.Attribute = this.Attribute;
			pm.RoleIndex = this.RoleIndex;
			pm.Node = this.Node;
			pm.AttributeNameNode = this.AttributeNameNode;
			pm.AttributeValueRoleIndex = this.AttributeValueRoleIndex;
			pm.Morphology = this.Morphology;
			pm.RoleType = this.RoleType;
			pm.Words = this.Words;
			pm.WordsOrConception = this.WordsOrConception;
			pm.Anchor = this.Anchor;
			return pm;
		}
	}
}
