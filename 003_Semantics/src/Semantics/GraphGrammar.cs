/*
 * Holds a list of edge constructors. Each constructor is a scored triple of outgoing, relation and
 * incoming Elements. An Element is typed by ElementType and can point to a SemanticRole or an
 * implicit Node. ToXmlString and FromXmlString return null.
 */
using System;
using System.Collections.Generic;
using Semantics.Base;
using Pyramid;

namespace Semantics
{
	public class GraphGrammar
	{
		public List<EdgeConstructor> Edges;

		public string ToXmlString()
		{
			return null;
		}

		private static GraphGrammar FromXmlString()
		{

			return null;
		}


		public class EdgeConstructor
		{
			public double Score;
			public Element Outgoing= new Element();
			public Element Relation= new Element();
			public Element Incoming = new Element();
		}

		public class Element
		{
			public ElementType Type;
			public Node ImplicitNode;
			public SemanticRole ExplicitRole;

			public Element()
			{
			}

			public Element(SemanticRole role)
			{
				Type = ElementType.Explicit;
				ExplicitRole = role;
			}

			/// <summary>
			/// Subsuming is 0, so a new Element() is Subsuming until its Type is set. Variable
			/// shares that same value.
			/// </summary>
			public enum ElementType
			{
				Subsuming,
				Explicit,
				Implicit,
				Rrole,
				// the pattern control's other name of Subsuming (its radio button reads Subsuming)
				Variable = Subsuming
			}
		}
	}
}
