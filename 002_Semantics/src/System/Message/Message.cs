using System.Windows.Forms;

namespace System.Message
{
	/// <summary>
	/// An object of the mind that can raise warnings (Semantics.MindObject).
	/// </summary>
	public interface IMindObject
	{
	}

	public delegate void WarningEventHandler(IMindObject sender, Semantics.Base.MindObject.Warning warning);

	/// <summary>
	/// A graph that a bridge can be built on or hand out as its ontology.
	/// </summary>
	public interface IGraph
	{
	}

	/// <summary>
	/// A parser that a bridge creates.
	/// </summary>
	public interface IParser
	{
	}

	/// <summary>
	/// The bridge that NLP loads from Semantics.Middle.dll: it starts the language system and hands
	/// out its parser, dictionary, ontology and hierarchy window.
	/// </summary>
	public interface IBridge
	{
		void Initialize();
		IGraph Graphbase { set; }
		IGraph Ontology { get; }
		Semantics.IDictionary Dictionary { get; }
		IParser CreateSemanticParser();
		Form ShowClassHierarchy();
	}
}
