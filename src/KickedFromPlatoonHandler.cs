/*
 * On the KickedFromPlatoon event, replaces the cached roster with a new RosterList, invokes
 * listeners, then publishes a clone of that roster as a ChatMessageEvent.
 */
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;
using Svelto.Context;

internal sealed class KickedFromPlatoonHandler : PhotonEventBase3, KickedFromPlatoonEvent, IEventCodeProvider, IEventSource
{
	public KickedFromPlatoonHandler()
	{
	}

	public override SocialEventCode GetEventCode()
	{
		return SocialEventCode.KickedFromPlatoon;
	}

	protected override void HandleEvent(EventData eventData)
	{
		SessionCache.serviceCache = new RosterList();
		this.InvokeAll();
		GlobalEventBus.Instance().Publish<ChatMessageEvent, RosterList>((RosterList)SessionCache.serviceCache.Clone());
	}
}
