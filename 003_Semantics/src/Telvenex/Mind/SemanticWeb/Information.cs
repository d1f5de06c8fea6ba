/*
 * A Conception subtype with a source proposition and a type enum; ToString(ToStringType) returns
 * null unless overridden.
 */
using System.Xml.Serialization;

namespace Telvenex.Mind.SemanticWeb
{
	public class Information : Conception
	{
		public enum InformationType
		{
			Conception,
			Phrase,
			Question,
			Solicitation,
			RelationShip,
			Dynamic
		}
		/// <summary>
		/// Hides the base Text, so code holding a Conception reference reads the inherited field.
		/// </summary>
		public new string Text;
		public Proposition SourceProposition;
		public Information()
		{
		}
		public Information(string text)
		{
			this.Text = text;
		}
		public enum ToStringType
		{
			Internal,
			DialogueOutput
		}
		public virtual string ToString(ToStringType type)
		{
			return null;
		}
	}

}
