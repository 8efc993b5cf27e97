/// <summary>
/// The chat event of a player's state changing.
/// </summary>
internal interface IChatHandler : IDataReceiver<MenuEntryData>, IEventSource
{
}
