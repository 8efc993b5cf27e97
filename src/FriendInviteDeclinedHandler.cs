/*
 * Handles the friend-invite-declined social event. It reads the declining name from parameter 1,
 * drops that friend from the session cache, and dispatches the name with a read-only view of the
 * updated list.
 */
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class FriendInviteDeclinedHandler : SocialEventCommand<FriendListEntry>, FriendRequestEvent, IDataReceiver<FriendListEntry>, IEventSource
{
    public override SocialEventCode EventCode()
    {
        return SocialEventCode.FriendInviteDeclined;
    }

    protected override void HandleEvent(EventData eventData)
    {
        string targetName = (string)eventData.Parameters[(byte)1];
        // Find returns only the first match, so duplicates stay cached. With no match the list is
        // unchanged but the entry is still dispatched.
        Friend friend = SessionCache.friends.Find(candidate => candidate.Name == targetName);
        if (friend != null)
            SessionCache.friends.Remove(friend);

        FriendListEntry entry = new FriendListEntry(targetName, SessionCache.friends.AsReadOnly());
        Dispatch(entry);
    }
}
