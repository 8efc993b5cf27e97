/// <summary>
/// The event of a friend removed from the friend list.
/// </summary>
internal interface FriendStatusEvent : IDataReceiver<FriendListEntry>
{
}
