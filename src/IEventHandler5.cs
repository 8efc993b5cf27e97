/// <summary>
/// The event of a developer message.
/// </summary>
internal interface IEventHandler5 : IDataReceiver<string>, IEventSource
{
}
