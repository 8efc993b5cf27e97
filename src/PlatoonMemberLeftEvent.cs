/// <summary>
/// A member left the party, by name.
/// </summary>
interface PlatoonMemberLeftEvent : IDataReceiver<string>, IEventSource
{
}
