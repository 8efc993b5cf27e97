/// <summary>
/// What the event hubs see of a connection to one of the game's servers: whether it is connected,
/// and the registration of the routers that the server's events are offered to.
/// </summary>
internal interface ChatServiceBase
{
	bool IsConnected();

	void Register(EventListenerHub router);

}
