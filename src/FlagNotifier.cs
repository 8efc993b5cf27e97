using Svelto.ECS;

/// <summary>
/// Holds one DispatchOnChange&lt;bool&gt; tagged with the sender id: whether the machine takes part
/// in the match.
/// </summary>
sealed class FlagNotifier : IFlagNotifier, LinkData
{
    private DispatchOnChange<bool> flagDispatcher;

    public FlagNotifier(int senderId)
    {
        flagDispatcher = new DispatchOnChange<bool>(senderId);
    }

    public DispatchOnChange<bool> GetFlagDispatcher()
    {
        return flagDispatcher;
    }

    public DispatchOnChange<bool> GetIsActive()
    {
        return flagDispatcher;
    }
}
