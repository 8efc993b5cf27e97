using Svelto.ECS;

/// <summary>
/// Holds one DispatchOnChange&lt;bool&gt; tagged with the sender id.
/// </summary>
sealed class FlagNotifier : IFlagNotifier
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
}
