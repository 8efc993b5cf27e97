using Svelto.Observer.IntraNamespace;

/// <summary>
/// Receives the InGameStatsData values of the match's items from the given observable.
/// </summary>
internal sealed class MatchStatsObserver : Observer<InGameStatsData>
{
	public MatchStatsObserver(ItemObservable2 observable) : base(observable)
	{
	}
}
