/*
 * Handles the all-friends-offline social event by marking each cached friend offline and then
 * dispatching the cached list to receivers as a read-only view.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class AllFriendsOfflineEvent : SocialEventCommand<IList<Friend>>, FriendListRefreshedEvent, IDataReceiver<IList<Friend>>, IEventSource
{
	public override SocialEventCode EventCode()
	{
		return SocialEventCode.AllFriendsOffline;
	}

	protected override void HandleEvent(EventData eventData)
	{
		// With no cached friend list, nothing is changed or dispatched.
		if (SessionCache.friends != null)
		{
			foreach (Friend friend in SessionCache.friends)
			{
				friend.IsOnline = false;
			}
			Dispatch(SessionCache.friends.AsReadOnly());
		}
	}
}
