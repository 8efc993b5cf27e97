/// <summary>
/// The party has a new leader, by name.
/// </summary>
interface PlatoonLeaderChangedEvent : IDataReceiver<string>, IEventSource
{
}
