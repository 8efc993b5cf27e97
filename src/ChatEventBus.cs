/// <summary>
/// Makes dispatchers of the chat server's events; each dispatcher hears the events for as long as it
/// is kept.
/// </summary>
internal interface ChatEventBus : IFactory
{
	EventDispatcher4 CreateDispatcher() => GetRecord();
	EventDispatcher4 __na1d1fe3943a90a49972f5909() => GetRecord();
}
