/// <summary>
/// Whether a session is still pending for the garage's start checks. Nothing in the project opens
/// one, so none is pending.
/// </summary>
internal sealed class SessionTracker
{
    public bool IsPending()
    {
        return false;
    }
}
