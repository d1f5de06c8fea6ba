/*
 * Declares the contracts used here: lookup and editing of a conception hierarchy by name, corpus
 * access that turns sentence ids into semantic nodes and maps them onto Pyramid nodes, interactive
 * choice of a hierarchy node, and a dictionary segment that loads entries, enrolls nodes and
 * matches words in text. Only signatures are given, so behaviour on missing names is left to each
 * implementation.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using Telvenex.Mind;
using Telvenex.Mind.Dictionary;
using Telvenex.Mind.DataAccess;
using Pyramid;

//Summary namespace(s) for the KnowledgeBase functionality
namespace KnowledgeBase
{
	/// <summary>
	/// Summary description for IConceptionHierarchy.
	/// </summary>
	public interface IConceptionHierarchy
	{
		#region "Basic Operations"
		/// <summary>
		/// FindConception returns a Conception object, while GetConception returns the data row for
		/// the same name.
		/// </summary>
		Conception FindConception(string conception);

		DataRow GetConception(string conception);

		void InsertConception(string conception,string parent);

		/// <summary>
		/// Move absolutely, the loaded hierachey may change after this operation.
		/// </summary>
		void MoveConception(string conception,string parent);

		void Init_Load();

		Conception GetConceptionAttributeAttachingPoint(Conception conception,Conception attribute);

		bool IsNamedEntity(Telvenex.Mind.Conception c);

		/// <summary>
		/// Obsolete
		/// </summary>
		Conception FindCommonAncestor(Conception[] conceptions);

		Conception FindCommonAncestor(Conception c1,Conception c2);

		#endregion

	}

	public interface ICorpus
	{
		SemanticNode GetCorpusNode(int sentenceid);
		SemanticNode Transform(SemanticNode original);
		void LearnPattern(SemanticNode node,int sentenceid);
		Node MapOntology(SemanticNode semanticnode);
		Node ResolveWordNode(string word,string poslabel);
	}

	public interface IHierarchy
	{
		/// <summary>
		/// One overload starts from a conception name and the other from an existing node; Ontology
		/// forwards both to a window.
		/// </summary>
		Node ChooseConception(string current);
		Node ChooseConception(Pyramid.Node original);
	}
}

namespace Telvenex.Mind.Dictionary
{
	public interface IDictSeg:IDictionary
	{
		void LoadDictionary();

		void EnrollNode(Pyramid.Node node);

		CharWords GetCharWords(char c);

		Pyramid.Word[] MatchWords(string text,string type);
	}
}
