/*
 * Handles the clan-invite social event. It builds a ServerEndpoint from the event's name, tag,
 * member count and level parameters. It records that endpoint in the shared
 * SessionCache.lookupByKey under its name, then dispatches it together with every cached entry.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class ClanInviteEventListener : SocialEventHandlerBase<ServerEndpoint, ServerEndpoint[]>, InvitesLoadedSignal, IClanEventHandlerTyped<ServerEndpoint, ServerEndpoint[]>, IEventSource
{
	public override SocialEventCode GetEventCode()
	{
		return SocialEventCode.ClanInviteReceived;
	}

	protected override void HandleEvent(EventData data)
	{
		Dictionary<byte, object> parameters = data.Parameters;
		string clanName = (string)parameters[1];
		string clanTag = (string)parameters[31];
		int clanMemberCount = (int)parameters[35];
		bool autoCalculateLevel = (bool)parameters[13];
		int clanLevel = (int)parameters[14];
		ServerEndpoint clan = new ServerEndpoint(clanName, clanTag, clanMemberCount, new FlagCountMessage(autoCalculateLevel, clanLevel));
		// When an invite arrives from a clan already cached under that name, the earlier entry
		// stays in the cache. The new object is still dispatched as the first argument.
		if (!SessionCache.lookupByKey.ContainsKey(clan.name))
		{
			SessionCache.lookupByKey.Add(clan.name, clan);
		}
		Dispatch(clan, EnumerableExtensions.ToArray(SessionCache.lookupByKey.Values));
	}
}
