/*
 * Int observer that hands its IntObservable4 to the base Observer.
 */
using Svelto.Observer.IntraNamespace;

internal sealed class IntObserverAlpha : Observer<int>
{
	public IntObserverAlpha(IntObservable4 observable):base(observable)
	{
	}
}
