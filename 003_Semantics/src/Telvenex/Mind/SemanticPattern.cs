using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Pyramid;
using System.Runtime.Serialization.Formatters.Soap;
using Semantics;
using Semantics.Base;

namespace Telvenex.Mind
{
	[Serializable]
	public sealed class SemanticPattern: Node
	{
		public SemanticRole[] Roles;
		/// <summary>
		/// Names other than the first eight are only reached through PatternTypeFromString's
		/// Enum.Parse fallback, so renaming a member breaks reading saved text.
		/// </summary>
		public enum PatternType{None, Combinatory, Subsuming, Absorbing, Relational, Collective, Clause, Complicated, Relation, Frame, Reference, Syntax, 概念, 连接, 传递, 同现, 顺承, 概念集, Core, Child, Erasing, FrameperSonality, CenterConception, Aggregate, RelationPattern, NodePattern, StarPattern, SetPattern, VirtualPattern, ClausePattern, Leaf}
		public PatternType Type = PatternType.None;
		/// <summary>
		/// CoreRole is the index into Roles of the [概念] or [关系] role, or -1 when there is none; if
		/// both appear, the later one wins.
		/// </summary>
		public int CenterRole = -1;
		public int CoreRole = -1;
		public ExampleClass[] Examples;
		public bool IsSentence;
		public bool Independent;
		public string PatternLevel;
		public bool IsTransitive;
		public RelationPattern RelationPattern;

		public int PatternId;               
		public string Example;
		/// <summary>
		/// Enum.Parse is case-sensitive and throws ArgumentException for a name not in PatternType.
		/// </summary>
		public static PatternType PatternTypeFromString(string text) {
			switch (text) {
				case "None":
					return PatternType.None;
				case "Combinatory":
					return PatternType.Combinatory;
				case "Subsuming":
					return PatternType.Subsuming;
				case "Absorbing":
					return PatternType.Absorbing;
				case "Relational":
					return PatternType.Relational;
				case "Collective":
					return PatternType.Collective;
				case "Clause":
					return PatternType.Clause;
				case "Complicated":
					return PatternType.Complicated;
			}
			// The other names that the save writes (PatternType.ToString()), e.g. Syntax.
			return (PatternType)Enum.Parse(typeof(PatternType), text);
		}

		public string Pattern;
		public string Conception;
		public Node ConceptionNode;
		public string Attributes;
		public string ConceptionSequence;
		/// <summary>
		/// Needs at least two roles, otherwise Roles[1] throws IndexOutOfRangeException.
		/// </summary>
		public bool IsAttaching {
			get {
				return (this.Roles[1].Conception == "，" && (this.Roles[0].Attribute == "[主体]" || this.Roles[0].Attribute == "[客体]"));
			}
		}

		/// <summary>
		/// Returns the first role whose Attribute matches exactly, or null when none does.
		/// </summary>
		public SemanticRole GetSemanticRole(string role) {
			for(int i = 0; i < this.Roles.Length; i ++) {
				if(this.Roles[i].Attribute == role){
					return this.Roles[i];
				}		
			}
			return null;

		}
			
		public SemanticRole EntityRole;
		public SemanticRole SubjectiveRole;
		public SemanticRole ObjectiveRole;
		/// <summary>
		/// NonSerialized fields come back null after deserialization, including AttributePatterns,
		/// since formatter deserialization does not run field initializers.
		/// </summary>
		[NonSerialized]
		public NodeList SemanticSequence;
		[NonSerialized]
		public Node StarCenter;
		[NonSerialized]
		public List<Edge> StarEdges;
		[NonSerialized]
		public List<SemanticRoleRelation> RoleRelations;
		[NonSerialized]
		public List<AttributePattern> AttributePatterns = new List<AttributePattern>();

		[NonSerialized]
		public GraphGrammar GraphGrammar;

		public string ConceptionAttributePattern {
			get {
				// Attributes stays null when no role is an attribute, so the result is then just
				// Conception followed by "-".
				return Conception + "-" + Attributes;
			}
		}

		public int InstanceNumber;
		public enum PKResult{Undetermined, Win, Lost, Left, Right, Equal, Bigger, Smaller, NoRelation,
			// the chart's names of a PK's outcome, seen from the first of the two: Smaller means it is
			// above the other (earlier in the sequence, or below it in the cluster hierarchy) and wins
			Me = Smaller, Rival = Bigger, Nobody = NoRelation,
			// the pattern control's names of the PK sides: the patterns this one is over (it was enrolled above them), and under
			Over = Smaller, Under = Bigger};

		public PragmaticType PragmaticType = PragmaticType.None;
		public double Possibility;

		public SemanticPattern() {
		}

		/// <summary>
		/// A role without ':' makes roleAndConception[1] throw, and a repeated [主体] or [客体] role
		/// throws too; both are rewrapped below with the id and pattern text.
		/// </summary>
		public SemanticPattern(int patternid, string pattern, string conception, bool isSentence) {
            PatternId = patternid;
			Pattern = pattern;
			this.Conception = conception;
			this.IsSentence = isSentence;

			try {
				ParseRoles(pattern);
				// ParseRoles stores Attribute without its '@' anchor, so rebuilding turns
				// "[主体]@a:人-[概念]:吃" into "[主体]:人-[概念]:吃" and resets the ConceptionSequence that
				// ParseRoles appended to.
				MakePatternString();
			}
			catch(Exception err) {
				throw new Exception("ID" + patternid + ":无效的语义模式" + pattern + err.Message);
			}
			// This overrides the Type chosen in ParseRoles; for example, a [概念] conception forces
			// Subsuming even when no role is a core role.
			switch(this.Conception) {
				case "[概念]":
					this.PragmaticType = PragmaticType.Specifying;
					Type = PatternType.Subsuming;
					break;
				case "[关系]":
					this.PragmaticType = PragmaticType.Specifying;
					Type = PatternType.Relational;
					break;
				case "[标注]":
					this.PragmaticType = PragmaticType.Annotation;
					Type = PatternType.Absorbing;
					break;
				case "[事件]":
					this.PragmaticType = PragmaticType.Narrative;
					Type = PatternType.Subsuming;
					break;
				case "[子句]":
					this.PragmaticType = PragmaticType.Narrative;
					Type = PatternType.Clause;
					break;
				case "[疑问句]":
					this.PragmaticType = PragmaticType.Question;
					break;
			}            
			// The value is unused; the read matters because IsValid throws when a Subsuming or
			// Absorbing pattern has CoreRole -1, such as conception [概念] with only [属性] roles.
			bool isValid = IsValid;
		}

		/// <summary>
		/// Gives the same Pattern and ConceptionSequence as MakePatternString, computed from the
		/// current Roles.
		/// </summary>
		public void RebuildPatternString() {
			Pattern = "";
			ConceptionSequence = "";
			for (int i = 0; i < Roles.Length; i++) {
				if (i > 0) {
					Pattern += "-";
					ConceptionSequence += "-";
				}
				SemanticRole role = Roles[i];
				Pattern += role.Attribute + ":" + role.Conception;
				ConceptionSequence += role.Conception;
			}
		}

		public string TextOfConception {
			get {
				string text = Conception;
				if (ConceptionNode != null) {
					text += "(" + ConceptionNode.ToString() + ")";
				}
				return text;
			}
		}
		/// <summary>
		/// Unlike Pattern, this also appends each role's bound Node in parentheses.
		/// </summary>
		public string TextOfPattern {
			get {
				string text = "";
				for (int i = 0; i < Roles.Length; i++) {
					if (i > 0) text += "-";
					SemanticRole role = Roles[i];
					text += role.Attribute + ":" + role.Conception;
					if (role.Node != null) text += "(" + role.Node.ToString() + ")";
				}
				return text;
			}
		}
		public override string ToString() {
			return this.PatternId + ":" + this.Pattern + "->" + this.Conception;
		}


		public void MakePatternString() {
			Pattern = "";
			ConceptionSequence = "";
			for(int i = 0; i < Roles.Length; i ++) {
				SemanticRole role = Roles[i];
				if(i > 0) ConceptionSequence += "-";
				ConceptionSequence += role.Conception;
				if(i > 0) Pattern += "-";
				Pattern += role.Attribute + ":" + role.Conception;
			}
		}


		private void ParseRoles(string pattern) {
			// A conception containing '-' or ':' is split apart here, because there is no
			// escaping.
			string[] roles = pattern.Split('-');
			ArrayList list = new ArrayList();
			char[] sep = {':'};
			for(int i = 0; i < roles.Length; i ++) {

				string role = roles[i];
				string[] roleAndConception = role.Split(sep);
				SemanticRole semanticRole = new SemanticRole();
				semanticRole.OnwerPattern = this;
				semanticRole.RoleIndex = i;
				
				//Deal with anchors
				char[] anchorSeq = {'@'};
				string[] attributes = roleAndConception[0].Split(anchorSeq);
				semanticRole.Attribute = attributes[0];
				if(attributes.Length == 2){
					semanticRole.Anchor = attributes[1];
				}
				
				// The "[SF]" prefix marks a functor; "[SF][Words]" (4 plus 7 characters) also
				// keeps the conception text as the role's Words.
				if(semanticRole.Attribute.Length >= 4 && semanticRole.Attribute.Substring(0,4) == "[SF]") {
					semanticRole.RoleType = SemanticRole.SemanticRoleType.Functor;
					if(semanticRole.Attribute.Length>= 11 && semanticRole.Attribute.Substring(4, 7) == "[Words]") {
						semanticRole.WordsOrConception = SemanticRole.EnumWordsOrConception.Words;
						semanticRole.Words = roleAndConception[1].ToString();
					}
				}
				semanticRole.Conception = roleAndConception[1];
				switch(semanticRole.Attribute) {
					case "[概念]":
						semanticRole.RoleType = SemanticRole.SemanticRoleType.CoreConception;
                        if (IsSentence)
                        {
							// A [概念] role yields Absorbing in sentence patterns and Subsuming
							// otherwise; FromText always passes isSentence true.
							Type = PatternType.Absorbing;
						} else {
							Type = PatternType.Subsuming;
						}
						CoreRole = i;
						break;
					case "[关系]":
						semanticRole.RoleType = SemanticRole.SemanticRoleType.Relation;
						CoreRole = i;
						Type = PatternType.Relational;
						break;
					case "[主体]":
						if(SubjectiveRole != null) throw new Exception("Duplicated subjective role in pattern '" + this.ToString() + "'!");
						SubjectiveRole = semanticRole;
						if(semanticRole.RoleIndex == 0) EntityRole = SubjectiveRole;
						semanticRole.RoleType = SemanticRole.SemanticRoleType.AttributeValue;
						// Attribute conceptions are concatenated with no separator, so [主体]:人
						// followed by [属性]:红 gives "人红".
						Attributes += semanticRole.Conception;
						break;
					case "[客体]":
						if(ObjectiveRole != null) throw new Exception("Duplicated subjective role in pattern '" + this.ToString() + "'!");
						ObjectiveRole = semanticRole;
						if(semanticRole.RoleIndex == 0) EntityRole = ObjectiveRole;
						semanticRole.RoleType = SemanticRole.SemanticRoleType.AttributeValue;
						Attributes += semanticRole.Conception;
						break;
					case "[属性]":
						semanticRole.RoleType = SemanticRole.SemanticRoleType.AttributeValue;
						Attributes += semanticRole.Conception;
						break;
                    case "[成员]":
						semanticRole.RoleType = SemanticRole.SemanticRoleType.Member;
						Type = PatternType.Collective;
						break;
				}
				semanticRole.Conception = roleAndConception[1];
				list.Add(semanticRole);
				if(i > 0) ConceptionSequence += "-";
				ConceptionSequence += semanticRole.Conception;
			}
			// A [描述] conception forces Absorbing; otherwise, without a core role, the pattern
			// becomes Collective for [集合] or Combinatory, even overriding a Collective type set by
			// a [成员] role.
			if(this.Conception == "[描述]") {
				this.Type = PatternType.Absorbing;
			} else
				if(CoreRole == -1) {
					if(this.Conception == "[集合]") {
						this.Type = PatternType.Collective;
					} else {
						this.Type = PatternType.Combinatory;
					}
				}


			Roles = (SemanticRole[])list.ToArray(typeof(SemanticRole));
			// Except to core, role defaults to AttributeValue
			if(Type == PatternType.Absorbing || Type == PatternType.Subsuming) {
				for(int i = 0; i < Roles.Length; i++) {
					if(Roles[i].RoleType == SemanticRole.SemanticRoleType.None) Roles[i].RoleType = SemanticRole.SemanticRoleType.AttributeValue;
				}
			}
		}

		private string ToXmlString() {	
			SoapFormatter formatter = new SoapFormatter();

			MemoryStream stream = new MemoryStream();

			// Only fields without NonSerialized are written.
			formatter.Serialize(stream, this);

			// The bytes are decoded as UTF-16 from the stream's whole internal buffer.
			string s = System.Text.Encoding.Unicode.GetString(stream.GetBuffer());

			return s;
		}

		public bool IsValid {
			get {
				if(Type == PatternType.Subsuming || Type == PatternType.Absorbing) {
					if(CoreRole == -1) {
						throw new Exception("No center role defined! (" + this + ")");
					}
				}

				// Both values are zero on a new pattern, so a pattern that passes the core-role
				// check returns true.
				return (this.InstanceNumber >0 || this.Possibility > -1);
			}
		}

		public string ToText() {
			return PatternId + "|" + Pattern + "|" + this.Conception;
		}

		/// <summary>
		/// Because anchors are dropped from Pattern, a ToText and FromText round trip loses them,
		/// and a '|' inside any part shifts the fields.
		/// </summary>
		public static SemanticPattern FromText(string text) {
			char[] seperator = {'|'};
			string[] parts = text.Split(seperator);
			SemanticPattern pattern = new SemanticPattern(Convert.ToInt32(parts[0]), parts[1], parts[2], true);
			return pattern;
		}

		public SemanticPattern Copy() {
			SemanticPattern p = new SemanticPattern();
			p.PatternLevel = this.PatternLevel;
			p.Type =this.Type;
			p.Conception = this.Conception;
			p.ConceptionNode = this.ConceptionNode;
			p.Pattern = this.Pattern;
			p.ConceptionSequence = this.ConceptionSequence;
			p.CoreRole = this.CoreRole;
			List<SemanticRole> roles = new List<SemanticRole>();
			for(int i=0;i<this.Roles.Length;i++) {
				roles.Add(this.Roles[i].Copy());
			}
			p.Roles = roles.ToArray();
			return p;
		}
		/// <summary>
		/// Links three graph grammar elements (an outgoing role, a relation role and an incoming
		/// role) under an attribute kind.
		/// </summary>
		[Serializable]
		public class AttributePattern
		{
			public enum AttributeType {Explicit, Implicit, AttributeOfRelation };
			public string ImplicitAttributeName;
			public AttributePattern() {
			}

			public GraphGrammar.Element OutgoingRole;
			public GraphGrammar.Element RelationRole;
			public GraphGrammar.Element IncomingRole;
			public AttributePattern(string s) {
			}
			public AttributeType Type;
			public override string ToString() {
				string s = "";
				return s;
			}
			public string ToSoapString() {
				MemoryStream stream = new MemoryStream();

				SoapFormatter formatter = new SoapFormatter();

				formatter.Serialize(stream, this);

				// Base64 keeps the SOAP bytes storable as plain text; FromSoapString reverses it.
				return Convert.ToBase64String(stream.ToArray());
			}


			public static AttributePattern FromSoapString(string s) {
				MemoryStream stream = new MemoryStream(Convert.FromBase64CharArray(s.ToCharArray(), 0, s.Length));

				SoapFormatter formatter = new SoapFormatter();

				return (AttributePattern)formatter.Deserialize(stream);
			}
		}
		[Serializable]
		public class ExampleClass
		{
			public ExampleClass() {
			}

			public string Text;
			/// <summary>
			/// Words is private and is serialized with Text, while Tag is left out.
			/// </summary>
			Word[] Words;
			[NonSerialized]
			public object Tag;
		}
	}
}
