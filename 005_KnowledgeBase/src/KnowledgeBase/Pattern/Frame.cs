/*
 * Holds a frame for one concept, taking the concept from Node when one is attached and from a
 * stored string otherwise, and groups semantic roles by their Attribute into per-key lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Pyramid;
using Telvenex.Mind;
using Telvenex.Mind.Pattern;
using Semantics.Base;

namespace KnowledgeBase.Pattern
{
	/// <summary>
	/// Frame 的摘要说明。
	/// </summary>
	public class Frame
	{
		private string conception;
		public Node Node;
		public Hashtable Attributes = new Hashtable();
		public Frame(Node node)
		{
			Node = node;
		}

		/// <summary>
		/// The setter only updates the stored string, which the getter ignores while Node is
		/// non-null.
		/// </summary>
		public string Conception
		{
			get
			{
				if(Node == null) 
					return conception;
				else
					return Node.Value;
			}
			set
			{
				conception = value;
			}
		}

		/// <summary>
		/// The list for a key is created with its first role; later roles are appended in call
		/// order.
		/// </summary>
		public void EnrolleAttribute(SemanticRole role)
		{
			List<SemanticRole> roles = (List<SemanticRole>)Attributes[role.Attribute];
			if(roles == null)
			{
				roles = new List<SemanticRole>();
				Attributes.Add(role.Attribute,roles);
			}
			roles.Add(role);
		}
	}
}
