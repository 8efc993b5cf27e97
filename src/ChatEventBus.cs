/// <summary>
/// Makes dispatchers of the chat server's events; each dispatcher hears the events for as long as it
/// is kept.
/// </summary>
internal interface ChatEventBus : IFactory
{
}
