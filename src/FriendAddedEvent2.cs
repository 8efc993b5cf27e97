/// <summary>
/// The social event of a friend invite that was accepted.
/// </summary>
internal interface FriendAddedEvent2 : IDataReceiver<FriendListEntry>
{
}
