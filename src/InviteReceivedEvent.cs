/// <summary>
/// The social event of a party invitation being received.
/// </summary>
internal interface InviteReceivedEvent : IDataReceiver<InviteRequestResponse>, IEventSource
{
}
