using System;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

/// <summary>
/// Carries the friend list after this client removes a friend (GetFriendsRequest2 publishes it
/// under FriendStatusEvent) to the friend list's subscribers. The server sends no event of its own
/// for it, so it registers for the NotUsed code, where UnusedSocialEventListener, bound later,
/// takes its place.
/// </summary>
internal sealed class FriendRemovedHandler : SocialEventCommand<FriendListEntry>, FriendStatusEvent, IDataReceiver<FriendListEntry>, IEventSource
{
	public override SocialEventCode EventCode()
	{
		return SocialEventCode.NotUsed;
	}

	protected override void HandleEvent(EventData eventData)
	{
		throw new NotSupportedException("no server event removes a friend");
	}
}
