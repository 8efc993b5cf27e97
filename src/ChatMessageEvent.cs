/// <summary>
/// Raised with the platoon roster when it changes.
/// </summary>
internal interface ChatMessageEvent : IDataReceiver<RosterList>, IEventSource
{
}
