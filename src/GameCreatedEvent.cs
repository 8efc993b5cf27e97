/// <summary>
/// The event of the custom game being created.
/// </summary>
internal interface GameCreatedEvent : IDataReceiver<LobbyEntry>
{
}
