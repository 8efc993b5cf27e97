/*
 * Handles the removed-from-clan social event: clears the cached clan and its member map, then
 * notifies subscribers.
 */
using System.Collections.Generic;
using SocialServiceLayer.Photon;

internal sealed class RemovedFromClanHandler : PhotonEventBase3, RemovedFromClanEvent, IEventCodeProvider, IEventSource
{
	protected override void HandleEvent(ExitGames.Client.Photon.EventData a)
	{
		SessionCache.currentClan = null;
		SessionCache.itemsByKey = new Dictionary<string, ClanMemberEntry>();
		// The cache is cleared first, so subscribers see the emptied state.
		InvokeAll();
	}

	public override SocialEventCode GetEventCode()
	{
		return SocialEventCode.RemovedFromClan;
	}
}
