/// <summary>
/// The chat of the hub: it announces the channels' events, keeps the minimized state that the
/// player left it in and follows the hub's screens; it has no battle channels to join or leave.
/// </summary>
internal sealed class MothershipChatPresenter : SocialChatPresenter
{
    protected override void OnStartupComplete()
    {
    }

    protected override void OnReleaseResources()
    {
    }
}
