/// <summary>
/// Raised with the player's name when a player joins the custom game.
/// </summary>
internal interface CustomGamePlayerJoinedEvent : IDataReceiver<StringHolder>, IEventSource
{
}
