/// <summary>
/// Raised with the player's slot when a player joins a chat channel.
/// </summary>
internal interface ChannelMemberJoinedEvent : IDataReceiver<SlotInfo>, IEventSource
{
}
