using ChatServiceLayer.Photon;

/// <summary>
/// Base of the handlers of the chat server's events: each handles the event of one code and
/// dispatches what it reads to its subscribers.
/// </summary>
internal abstract class ChatEventHandlerBase<T> : WeakEventDispatcher<T>
{
    public abstract ChatEventCode EventCode();

    /// <summary>
    /// The event code's byte value, which the router reads as the code that this handler takes.
    /// </summary>
    public override int GetListenerCount()
    {
        return (byte)EventCode();
    }
}
