using Svelto.WeakEvents;

interface ChatChannel
{
    string GetLabel();
    string GetDescription();
    ChannelType GetChannelType();
    bool GetIsActive();
    void SetIsActive( bool isActive );
    /// <summary>
    /// Listener is given as a WeakAction together with its ViewBinding.
    /// </summary>
    void Subscribe( ViewBinding binding, WeakAction<ViewBinding> action );
}
