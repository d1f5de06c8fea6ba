/*
 * Declares persistence calls for sentence semantic-node XML, corpus sentences and category nodes.
 */
using System.Collections;

namespace Semantics.Base
{
	public interface IMentor
	{
		void SaveSemanticNode(int sentenceid, string xmlsemanticnode);
		string GetSemanticNode(int sentenceid);
		ArrayList GetCorpusSentences();

		void CreateNode(string word, int categoryid);

		ArrayList GetSubCategories(int nodeid);
	}
}
