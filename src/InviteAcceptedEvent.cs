/// <summary>
/// The social event of a party member's status changing; it carries the name and the result.
/// </summary>
internal interface InviteAcceptedEvent : IClanEventHandlerTyped<string, InviteResult>, IEventSource
{
}
