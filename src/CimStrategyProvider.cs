/// <summary>
/// Factory that, on every GetRecord call, wraps the observer given at construction in a new
/// ChatEventListener.
/// </summary>
internal sealed class CimStrategyProvider : ChatEventBus, IFactory
{
	private readonly ChatEventObserver m_observer;

	public CimStrategyProvider(ChatEventObserver observer)
	{
		this.m_observer = observer;
	}

	public EventDispatcher4 GetRecord()
	{
		return new ChatEventListener(this.m_observer);
	}
}
