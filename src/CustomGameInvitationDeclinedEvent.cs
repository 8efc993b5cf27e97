/// <summary>
/// Event of a custom game invitation that was declined; its handler receives who declined.
/// </summary>
internal interface CustomGameInvitationDeclinedEvent : IDataReceiver<StringHolder>, IEventSource
{
}
