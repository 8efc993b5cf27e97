/*
 * Handles the clan-member-left event by updating the session's cached member map. It promotes a
 * new leader when the packet names one, removes the departed member, and then dispatches the
 * remaining members together with the removed entry.
 */
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class ClanMemberLeftEventHandler : SocialEventHandlerBase<ClanMemberEntry[], ClanMemberEntry>, ClanMemberChangedEvent, IClanEventHandlerTyped<ClanMemberEntry[], ClanMemberEntry>, IEventSource
{
	protected override void HandleEvent(EventData packet)
	{
		string memberName = (string)packet.Parameters[1];
		// With no cached map the event is ignored and nothing is dispatched.
		if (SessionCache.itemsByKey != null)
		{
			// Stays null when the departed member was not cached, so listeners can receive null.
			ClanMemberEntry leftMember = null;
			if (packet.Parameters.ContainsKey(45))
			{
				string newLeaderName = (string)packet.Parameters[45];
				SessionCache.itemsByKey[newLeaderName].SetRole(ClanRole.Leader);
			}
			if (SessionCache.itemsByKey.ContainsKey(memberName))
			{
				leftMember = SessionCache.itemsByKey[memberName];
				SessionCache.itemsByKey.Remove(memberName);
			}
			Dispatch(EnumerableExtensions.ToArray<string, ClanMemberEntry>(SessionCache.itemsByKey.Values), leftMember);
		}
	}

	public override SocialEventCode GetEventCode()
	{
		return SocialEventCode.ClanMemberLeft;
	}
}
