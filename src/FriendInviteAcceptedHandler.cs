/*
 * When an accepted-invite event arrives, marks the named friend in the session cache as accepted
 * and online. It then dispatches the name together with a read-only view of the friend list. The
 * dispatch happens even when the name is not in the cache.
 */
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class FriendInviteAcceptedHandler : SocialEventCommand<FriendListEntry>, FriendAddedEvent2, IDataReceiver<FriendListEntry>, IEventSource
{
	public override SocialEventCode EventCode()
	{
		return SocialEventCode.FriendInviteAccepted;
	}

	protected override void HandleEvent(EventData eventData)
	{
		string friendName = (string)eventData.Parameters[1];
		var friend = SessionCache.friends.Find(f => f.Name == friendName);
		if (friend != null)
		{
			friend.InviteStatus = FriendInviteStatus.Accepted;
			friend.IsOnline = true;
		}
		FriendListEntry entry = new FriendListEntry(friendName, SessionCache.friends.AsReadOnly());
		Dispatch(entry);
	}
}
