/*
 * Observer of KeyedFlag values, bound to the MatchStateObservable passed to its base constructor.
 */
using Svelto.Observer.IntraNamespace;

internal sealed class ObservableAdapter2 : Observer<KeyedFlag>
{
	public ObservableAdapter2(MatchStateObservable observable)
		: base(observable)
	{
	}
}
