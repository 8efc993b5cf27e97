/*
 * Wraps one friend list; the constructor and SetFriends store the caller's list reference, so
 * later edits to that list show through GetFriends.
 */
using System.Collections.Generic;

sealed class FriendListHolder2
{
    IList<Friend> _friends;

    public FriendListHolder2(IList<Friend> friends)
    {
        SetFriends(friends);
    }

    public IList<Friend> GetFriends()
    {
        return _friends;
    }

    public void SetFriends(IList<Friend> friends)
    {
        _friends = friends;
    }
}
