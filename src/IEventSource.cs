/// <summary>
/// A listener of a server event, as the bindings hold it under the interface that it is bound to.
/// </summary>
internal interface IEventSource
{
}
