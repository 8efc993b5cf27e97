/// <summary>
/// A row of the friend list: the friend, and whether the player may invite them to a party now.
/// </summary>
internal sealed class FriendEntry
{
	public readonly Friend friend;

	public readonly bool canInvite;

	public FriendEntry(Friend friend, bool canInvite)
	{
		this.friend = friend;
		this.canInvite = canInvite;
	}
}
