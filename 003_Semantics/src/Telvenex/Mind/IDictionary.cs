/*
 * Declares the dictionary store that the semantic code reads and edits words through. An entry is
 * identified by its text together with a conception or a type, so modify, delete and single-word
 * lookups take both. InsertWord and ModifyWord accept either loose field values or a whole
 * Pyramid.Word.
 */
using System.Windows.Forms;
using Pyramid;
using System.Collections;
using Telvenex.Mind.SemanticWeb;


namespace Telvenex.Mind
{
	public  interface IDictionary
	{
		bool IsLoaded{get;}		
		Pyramid.Word InsertWord(string word,  string conception, string type, int frequency, int newpriority, string example);
		void InsertWord(Pyramid.Word  word);
		void InsertWord(string word, string[] types, int[] frequencies);
		void ModifyWord(string word, string previousconception, string conception,string newtype, int newfrequency, int newpriority, string example);
		void ModifyWord(string word, string previousconception, Pyramid.Word wordentry);
		void DeleteWord(string word, string conception);
		void DeleteWord(Pyramid.Word word);
		/// <summary>
		/// GetWords returns an array because one text can map to several entries, while GetWord
		/// narrows the lookup by type to a single entry.
		/// </summary>
		Pyramid.Word[] GetWords(string word);
		Pyramid.Word GetWord(string word, string type);	
		Pyramid.Word GetConceptionWord(string conception, string langauge);	
		bool EditWord(string word, string conception);
        Pyramid.Word TakingNode(Pyramid.Node node); 
	}

}
