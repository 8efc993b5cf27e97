/*
 * Observer of int values, bound to the given IntObservable6 source.
 */
using Svelto.Observer.IntraNamespace;

internal sealed class IntObserver : Observer<int>
{
	public IntObserver(IntObservable6 observable) : base(observable)
	{
	}
}
