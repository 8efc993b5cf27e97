/*
 * Applies a clan-data-changed social event to the cached current clan, then dispatches that cached
 * clan object to listeners.
 */
using System.Collections.Generic;
using SocialServiceLayer;
using SocialServiceLayer.Photon;
using ExitGames.Client.Photon;

internal sealed class ClanDataChangedHandler : SocialEventCommand<ClanInfo>, ClanInfoEvent, IDataReceiver<ClanInfo>, IEventSource
{
	protected override void HandleEvent(EventData eventData)
	{
		Dictionary<byte, object> parameters = eventData.Parameters;
		// Each key is optional, and an absent key leaves that field of the cached clan as it was.
		if (parameters.ContainsKey((byte)32))
		{
			SessionCache.currentClan.ClanDescription = (string)parameters[(byte)32];
		}
		if (parameters.ContainsKey((byte)34))
		{
			SessionCache.currentClan.ClanType = (ClanType)parameters[(byte)34];
		}
		// Dispatches even when neither key is present, sending the unchanged clan.
		Dispatch(SessionCache.currentClan);
	}

	public override SocialEventCode EventCode()
	{
		return SocialEventCode.ClanDataChanged;
	}
}
