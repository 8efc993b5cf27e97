/// <summary>
/// Raised with the number of the player's friends when the server sends it.
/// </summary>
internal interface ClanEvent : IDataReceiver<int>, IEventSource
{
}
