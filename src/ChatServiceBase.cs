/// <summary>
/// What the event hubs see of a connection to one of the game's servers: whether it is connected,
/// and the registration of the routers that the server's events are offered to.
/// </summary>
internal interface ChatServiceBase
{
	bool IsConnected();

	void Register(EventListenerHub router);

	void RegisterListener(EventListenerHub router) => Register(router);
	void RegisterEventObserver(EventListenerHub router) => Register(router);
	void __n33cf81027055f6259bd2f05b(EventListenerHub router) => Register(router);
}
