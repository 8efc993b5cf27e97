using Svelto.Observer.IntraNamespace;

/// <summary>
/// Observes grid position notifications.
/// </summary>
sealed class ObservableEventObserver : Observer<GridPosition>
{
	/// <summary>
	/// The observer only forwards the observable to the base class and adds no behaviour.
	/// </summary>
	public ObservableEventObserver(ChatObservable observable) : base(observable)
	{
	}
}
