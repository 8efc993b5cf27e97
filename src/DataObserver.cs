/*
 * Observes SerializedState values from the BattleStateObservable passed in, with all behaviour
 * inherited.
 */
using Svelto.Observer;
using Svelto.Observer.IntraNamespace;

internal sealed class DataObserver : Observer<SerializedState>
{
	public DataObserver(BattleStateObservable observable) : base(observable)
	{
	}
}
