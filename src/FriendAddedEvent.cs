using System.Collections.Generic;

/// <summary>
/// The social event of a friend's status: the friend and the friend list.
/// </summary>
internal interface FriendAddedEvent : IClanEventHandlerTyped<Friend, IList<Friend>>
{
}
