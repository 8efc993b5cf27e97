/// <summary>
/// The social event of a friend invite that was received.
/// </summary>
internal interface FriendListUpdatedEvent : IDataReceiver<FriendListEntry>
{
}
