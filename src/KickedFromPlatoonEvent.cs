/// <summary>
/// The player was kicked from their party.
/// </summary>
interface KickedFromPlatoonEvent : IEventCodeProvider, IEventSource
{
}
