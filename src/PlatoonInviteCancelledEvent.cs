/*
 * Handles the platoon-invite-cancelled event by reading the string at key 19 and clearing
 * SessionCache.currentSession. It then dispatches that string to receivers, so they already see
 * the session cleared.
 */
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class PlatoonInviteCancelledEvent : SocialEventCommand<string>, RequestDeclinedEvent, IDataReceiver<string>, IEventSource
{
    public PlatoonInviteCancelledEvent()
    {
    }

    public override SocialEventCode EventCode()
    {
        return SocialEventCode.PlatoonInviteCancelled;
    }

    protected override void HandleEvent(EventData eventData)
    {
        string value = (string)eventData.Parameters[19];
        SessionCache.currentSession = null;
        this.Dispatch(value);
    }
}
