/// <summary>
/// Raised with the channel and player names when a player leaves a chat channel.
/// </summary>
internal interface ChannelMemberLeftEvent : IDataReceiver<StringPair2>, IEventSource
{
}
