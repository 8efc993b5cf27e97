/// <summary>
/// Each GetRecord call returns a new handler sharing the one listener.
/// </summary>
internal sealed class SessionFactoryProvider : UpdateConfiguration, IFactory
{
	public SessionFactoryProvider(SinglePlayerEventListener listener)
	{
		this.listener = listener;
	}

	public EventDispatcher4 GetRecord()
	{
		return new SinglePlayerEventHandler(this.listener);
	}

	private SinglePlayerEventListener listener;
}
