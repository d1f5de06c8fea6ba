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
		Command,
		Inquiry,
		KeywordSearch,
		Statement,
		ERROR,
		CONCEPT,
		POSTULATE,
		KNOW,
		// the names the dialogue code gives these types
		Narative = Narrative,
		Solicit = Soliciting,
		Greet = Greeting,
		GREET = Greeting,
		Request = Command,
		COMMAND = Command,
		ASK = Question,
		Enquiry = Inquiry
	}
}
