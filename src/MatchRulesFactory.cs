/// <summary>
/// Each GetRecord call returns a new WebServicesEventHandler built over the shared observer.
/// </summary>
internal sealed class MatchRulesFactory : ClanMessageSource, IFactory
{
	private readonly WebServicesEventObserver eventObserver;

	public MatchRulesFactory(WebServicesEventObserver observer)
	{
		this.eventObserver = observer;
	}

	public EventDispatcher4 GetRecord()
	{
		return new WebServicesEventHandler(this.eventObserver);
	}
}
