/// <summary>
/// The social event of a friend invite that was declined.
/// </summary>
internal interface FriendRequestEvent : IDataReceiver<FriendListEntry>
{
}
