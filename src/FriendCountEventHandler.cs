/*
 * Handles the friend-count social event by reading an int from parameter key 4 and passing it to
 * Dispatch.
 */
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class FriendCountEventHandler : SocialEventCommand<int>, ClanEvent
{
    public override SocialEventCode EventCode()
    {
        return SocialEventCode.FriendCount;
    }

    protected override void HandleEvent(EventData eventData)
    {
        // The cast throws if key 4 is missing or not a boxed int.
        int friendCount = (int)eventData.Parameters[4];
        Dispatch(friendCount);
    }
}
