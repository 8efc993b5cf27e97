/// <summary>
/// The party was disbanded.
/// </summary>
interface PlatoonDisbandedEvent : IEventCodeProvider, IEventSource
{
}
