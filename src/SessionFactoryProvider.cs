/// <summary>
/// Each CreateSession call returns a new handler sharing the one listener.
/// </summary>
internal sealed class SessionFactoryProvider : UpdateConfiguration, IFactory
{
	public SessionFactoryProvider(SinglePlayerEventListener listener)
	{
		this.listener = listener;
	}

	public EventDispatcher4 CreateSession()
	{
		return new SinglePlayerEventHandler(this.listener);
	}

	private SinglePlayerEventListener listener;
}
