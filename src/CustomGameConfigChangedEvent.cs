/// <summary>
/// Event of a custom game whose configuration changed; its handler receives the option and its
/// value.
/// </summary>
internal interface CustomGameConfigChangedEvent : IDataReceiver<TextPair>, IEventSource
{
}
