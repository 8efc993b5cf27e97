/// <summary>
/// Raised with the names involved when a clan is renamed.
/// </summary>
internal interface ClanRenamedEvent : IDataReceiver<NameTriple>, IEventSource
{
}
