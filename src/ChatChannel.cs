using Svelto.WeakEvents;

interface ChatChannel
{
    string Key();
    string Name();
    ChannelType GetChannelType();
    /// <summary>
    /// A loaded channel is set aside: it is not chosen as the current channel, and its messages and
    /// join notices are not shown.
    /// </summary>
    bool IsLoaded();
    void SetLoaded( bool loaded );
    /// <summary>
    /// Listener is given as a WeakAction together with its ViewBinding.
    /// </summary>
    void Subscribe( ViewBinding binding, WeakAction<ViewBinding> action );
}
