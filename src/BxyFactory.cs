/// <summary>
/// Wraps the stored listener in a new LobbyEventHandler on every Create call, and GetRecord simply
/// forwards to Create.
/// </summary>
internal sealed class BxyFactory : FactoryBase, IFactory
{
	private readonly LobbyEventListener listener;

	public BxyFactory(LobbyEventListener eventListener)
	{
		listener = eventListener;
	}

	public EventDispatcher4 Create()
	{
		return new LobbyEventHandler(listener);
	}

	public EventDispatcher4 GetRecord()
	{
		return Create();
	}
}
