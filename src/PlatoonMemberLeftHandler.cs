/*
 * Handles the platoon-member-left event for the member named in parameter 1, and ignores names not
 * in the roster. It takes that member's status from the roster, defaulting to Invited, then
 * shrinks or resets the roster. Finally it dispatches the name and status and publishes a clone of
 * the roster.
 */
using System;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class PlatoonMemberLeftHandler : SocialEventHandlerBase<string, PlayerQueueEntry.PlayerStatus>, InviteDeclinedEvent, IClanEventHandlerTyped<string, PlayerQueueEntry.PlayerStatus>, IEventSource
{
	public override SocialEventCode GetEventCode()
	{
		return SocialEventCode.PlatoonMemberLeft;
	}

	protected override void HandleEvent(EventData eventData)
	{
		string text = (string)eventData.Parameters[1];
		if (!SessionCache.serviceCache.ContainsMember(text))
		{
			return;
		}
		PlayerQueueEntry.PlayerStatus status = PlayerQueueEntry.PlayerStatus.Invited;
		for (int i = 0; i < SessionCache.serviceCache.Entries().Length; i++)
		{
			PlayerQueueEntry memberEntry = SessionCache.serviceCache.Entries()[i];
			if (memberEntry.Name == text)
			{
				status = memberEntry.Status;
				break;
			}
		}
		// With two or fewer entries the roster is replaced by a new one, so a departure from a
		// two-member roster clears it entirely.
		if (SessionCache.serviceCache.Count() > 2)
		{
			SessionCache.serviceCache.RemoveMember(text);
		}
		else
		{
			SessionCache.serviceCache = new RosterList();
		}
		this.Dispatch(text, status);
		GlobalEventBus.Instance().Publish<ChatMessageEvent, RosterList>((RosterList)SessionCache.serviceCache.Clone());
	}
}
