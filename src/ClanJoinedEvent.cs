/// <summary>
/// Raised with the names involved when the player joins a clan.
/// </summary>
internal interface ClanJoinedEvent : IDataReceiver<NameTriple>, IEventSource
{
}
