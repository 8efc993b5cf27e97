using Svelto.WeakEvents;

interface ChatChannel
{
    string Key();
    string Name();
    ChannelType GetChannelType();
    bool IsLoaded();
    void SetLoaded( bool isActive );
    /// <summary>
    /// Listener is given as a WeakAction together with its ViewBinding.
    /// </summary>
    void Subscribe( ViewBinding binding, WeakAction<ViewBinding> action );
}
