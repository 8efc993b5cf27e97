/// <summary>
/// Wraps a list of changed friends; the reference is fixed at construction.
/// </summary>
internal sealed class FriendListHolder
{
    public readonly System.Collections.Generic.IList<Friend> Friends;
    public FriendListHolder(System.Collections.Generic.IList<Friend> changedFriends)
    {
        Friends = changedFriends;
    }
}
