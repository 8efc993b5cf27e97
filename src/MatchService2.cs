/// <summary>
/// Hears that matchmaking found no robot for the player, with the server's message.
/// </summary>
internal interface MatchService2 : IDataReceiver<string>, IEventSource
{
}
