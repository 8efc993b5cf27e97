/// <summary>
/// The bindings of the chat server's events to their handlers.
/// </summary>
internal interface ChatEventSource : IBindingsContract
{
}
