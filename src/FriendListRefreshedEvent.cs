using System.Collections.Generic;

/// <summary>
/// The social event of the whole friend list going offline.
/// </summary>
internal interface FriendListRefreshedEvent : IDataReceiver<IList<Friend>>
{
}
