/*
 * Applies platoon member status events to the cached roster. It dispatches the member name with
 * the old and new status, then publishes a clone of the roster.
 */
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class PlatoonMemberStatusHandler : SocialEventHandlerBase<string, InviteResult>, InviteAcceptedEvent, IClanEventHandlerTyped<string, InviteResult>, IEventSource
{
	public override SocialEventCode GetEventCode()
	{
		return SocialEventCode.PlatoonMemberStatusChanged;
	}

	protected override void HandleEvent(EventData eventData)
	{
		// Events are ignored unless IsNew() on the cached service returns true.
		if (SessionCache.serviceCache.IsNew())
		{
			string memberName = (string)eventData.Parameters[(byte)1];
			PlayerQueueEntry.PlayerStatus newStatus = (PlayerQueueEntry.PlayerStatus)eventData.Parameters[(byte)3];
			// The old status is read before SetMemberState overwrites it. The member must already
			// be in the cache, since the lookup result is used directly.
			PlayerQueueEntry.PlayerStatus oldStatus = SessionCache.serviceCache.FindMember(memberName).Status;
			SessionCache.serviceCache.SetMemberState(memberName, newStatus);
			InviteResult result = default(InviteResult);
			result.ResultCode = oldStatus;
			result.Status = newStatus;
			Dispatch(memberName, result);
			GlobalEventBus.Instance().Publish<ChatMessageEvent, RosterList>((RosterList)SessionCache.serviceCache.Clone());
		}
	}
}
