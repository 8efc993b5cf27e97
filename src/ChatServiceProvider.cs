/// <summary>
/// Makes dispatchers of the social server's events; each dispatcher hears the events for as long as
/// it is kept.
/// </summary>
internal interface ChatServiceProvider : IFactory
{
	EventDispatcher4 Create() => GetRecord();
	EventDispatcher4 CreateDispatcher() => GetRecord();
	EventDispatcher4 CreateEventDispatcher() => GetRecord();
	EventDispatcher4 GetEventDispatcher() => GetRecord();
	EventDispatcher4 CreateListener() => GetRecord();
	EventDispatcher4 __na1d1fe3943a90a49972f5909() => GetRecord();
}
