using LobbyServiceLayer.Photon;

/// <summary>
/// Base for lobby event handlers.
/// </summary>
internal abstract class LobbyEventHandlerBase<T> : WeakEventDispatcher<T>
{
    public abstract LobbyEventCode GetEventCode();

    public override int GetListenerCount()
    {
        // This returns the event code cast to a byte, not a count of listeners.
        return (byte)GetEventCode();
    }
}
