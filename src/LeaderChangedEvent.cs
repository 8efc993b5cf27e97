/// <summary>
/// The custom game session has a new leader, by name.
/// </summary>
interface LeaderChangedEvent : IDataReceiver<string>, IEventSource
{
}
