/// <summary>
/// The social event of a friend invite for the player.
/// </summary>
internal interface FriendInviteEvent : IDataReceiver<FriendListEntry>
{
}
