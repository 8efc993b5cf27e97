using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

/// <summary>
/// Listener of a party invitation: it keeps the invitation as the current session and sends a
/// copy on, so listeners cannot change the cached one.
/// </summary>
internal sealed class InviteReceivedHandler : SocialEventCommand<InviteRequestResponse>, InviteReceivedEvent, IDataReceiver<InviteRequestResponse>, IEventSource
{
    public override SocialEventCode EventCode()
    {
        return SocialEventCode.PlatoonInviteReceived;
    }

    /// <summary>
    /// Parameter 19 holds the inviter's name, 13 and 14 the flag and amount of the invitation.
    /// </summary>
    protected override void HandleEvent(EventData eventData)
    {
        string inviter = (string)eventData.Parameters[19];
        bool isEnabled = (bool)eventData.Parameters[13];
        int amount = (int)eventData.Parameters[14];
        SessionCache.currentSession = new InviteRequestResponse(inviter, new FlagCountMessage(isEnabled, amount));
        this.Dispatch(SessionCache.currentSession.Clone());
    }
}
