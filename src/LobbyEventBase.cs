/*
 * Abstract base for lobby event broadcasters. GetListenerCount returns the subclass's event code
 * cast to a byte.
 */
using LobbyServiceLayer.Photon;

internal abstract class LobbyEventBase : WeakEventBroadcaster
{
	public abstract LobbyEventCode GetLobbyEventCode();

	protected LobbyEventBase() {}

	public override int GetListenerCount()
	{
		return (byte)this.GetLobbyEventCode();
	}
}
