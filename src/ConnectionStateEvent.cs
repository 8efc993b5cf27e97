/// <summary>
/// Raised with a friend's name and clan name when the friend's clan changes.
/// </summary>
internal interface ConnectionStateEvent : IDataReceiver<NamePair>, IEventSource
{
}
