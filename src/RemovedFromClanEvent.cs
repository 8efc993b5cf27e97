/// <summary>
/// The player was removed from their clan.
/// </summary>
interface RemovedFromClanEvent : IEventCodeProvider, IEventSource
{
}
