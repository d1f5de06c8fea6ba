/*
 * Declares the store for semantic nodes that are kept as XML strings and keyed by sentence id,
 * along with corpus and category lookups.
 */
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using Pyramid;

namespace Telvenex.Mind
{
	public interface IMentor
	{
		void SaveSemanticNode(int sentenceid,string xmlsemanticnode);

		string GetSemanticNode(int sentenceid);
		ArrayList GetCorpusSentences();
		void CreateNode(string word,int categoryid);
		ArrayList GetSubCategories(int nodeid);
	}
}
