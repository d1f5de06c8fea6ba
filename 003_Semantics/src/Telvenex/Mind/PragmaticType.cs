using Pyramid;

namespace Telvenex.Mind
{
	/// <summary>
	/// Communicative intent of an utterance.
	/// </summary>
	public enum PragmaticType
	{
		None,
		Word,
		Specifying,
		Annotation,
		Narrative,
		Question,
		Soliciting,
		Acknowledge,
		Greeting,
		Command
	}
}
