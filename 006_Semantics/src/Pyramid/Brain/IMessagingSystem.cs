namespace Pyramid.Brain
{
	/// <summary>
	/// An instant-messenger network that the dialogue sessions can be reached through (a host
	/// that is not part of the program; nothing sets it here).
	/// </summary>
	public interface IMessagingSystem
	{
	}

	/// <summary>
	/// A correspondent's conversation on the messenger network.
	/// </summary>
	public interface IMessengerSession
	{
		void SendMessengerText(string text);
	}
}
