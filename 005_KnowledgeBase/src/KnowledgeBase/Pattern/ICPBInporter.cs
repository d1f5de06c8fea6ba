using Telvenex.Mind;
using Telvenex.Mind.DataAccess;

namespace KnowledgeBase.Pattern
{
	/// <summary>
	/// Description of ICPBImporter.
	/// </summary>
	public interface ICPBInporter
	{
		/// <summary>
		/// Builds a semantic node for one frame of a word, chosen by frame index and tree path.
		/// </summary>
		SemanticNode GetCPBFrame(int wordid,string frameindex,string treepath);
	}
}
