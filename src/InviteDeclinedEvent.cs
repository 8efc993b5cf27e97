/// <summary>
/// The social event of a member leaving the party; it carries the name and the status.
/// </summary>
internal interface InviteDeclinedEvent : IClanEventHandlerTyped<string, PlayerQueueEntry.PlayerStatus>, IEventSource
{
}
