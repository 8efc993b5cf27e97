using System;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

/// <summary>
/// The listener that FriendInviteEvent's subscribers (the friend list and the notifications box)
/// join; a friend list published under FriendInviteEvent reaches them through it. The server's
/// invite is handled by FriendInviteEventHandler, so this registers for the NotUsed code, where
/// UnusedSocialEventListener, bound later, takes its place.
/// </summary>
internal sealed class FriendInviteReceivedHandler : SocialEventCommand<FriendListEntry>, FriendInviteEvent, IDataReceiver<FriendListEntry>, IEventSource
{
	public override SocialEventCode EventCode()
	{
		return SocialEventCode.NotUsed;
	}

	protected override void HandleEvent(EventData eventData)
	{
		throw new NotSupportedException("the server's friend invite goes to FriendInviteEventHandler");
	}
}
