/*
 * Connects a LobbyEventListener to the chat service taken from the chat singleton.
 */
using LobbyServiceLayer.Photon;
using Svelto.ServiceLayer;

internal sealed class LobbyEventHandler : EventHubBase<LobbyEventCode>
{
	public LobbyEventHandler(LobbyEventListener listener) : base(listener, ChatSingleton.GetInstance().GetChatService())
	{
	}
}
