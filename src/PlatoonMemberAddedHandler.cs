/*
 * Handles the Photon event for a member joining a platoon: it reads the member from the event
 * parameters, adds it to the session cache, notifies listeners, and publishes a roster.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class PlatoonMemberAddedHandler : PhotonEventBase3, IPlatoonEventListener, IEventCodeProvider, IEventSource
{
    public override SocialEventCode GetEventCode()
    {
        return SocialEventCode.PlatoonMemberAdded;
    }

    protected override void HandleEvent(EventData eventData)
    {
        Dictionary<byte, object> parameters = eventData.Parameters;
        PlayerQueueEntry member = DictionaryParameterExtensions.GetParameter<PlayerQueueEntry>(parameters, SocialParameterCode.PlatoonMember);
        SessionCache.serviceCache.AddMember(member);
        // The member is added before listeners run, so they see the updated cache; subscribers
        // receive a clone, not the cache itself.
        InvokeAll();
        GlobalEventBus.Instance().Publish<ChatMessageEvent, RosterList>((RosterList)SessionCache.serviceCache.Clone());
    }
}
