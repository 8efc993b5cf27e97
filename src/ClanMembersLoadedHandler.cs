using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

/// <summary>
/// A player joined the clan. Parameter 1 holds the new member as the server describes clan members;
/// the member is cached by name and listeners get every cached member and the new one.
/// </summary>
internal sealed class ClanMembersLoadedHandler : SocialEventHandlerBase<ClanMemberEntry[], ClanMemberEntry>, ClanMembersLoadedEvent, IClanEventHandlerTyped<ClanMemberEntry[], ClanMemberEntry>, IEventSource
{
	protected override void HandleEvent(EventData packet)
	{
		ClanMemberEntry joinedMember = ClanMemberEntry.FromHashtable((Hashtable)packet.Parameters[1]);
		if (SessionCache.itemsByKey != null)
		{
			SessionCache.itemsByKey[joinedMember.Name] = joinedMember;
			Dispatch(EnumerableExtensions.ToArray<string, ClanMemberEntry>(SessionCache.itemsByKey.Values), joinedMember);
		}
	}

	public override SocialEventCode GetEventCode()
	{
		return SocialEventCode.ClanMemberJoined;
	}
}
