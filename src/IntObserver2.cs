/*
 * Int observer that hands its IntObservable2 source to the base Observer.
 */
using Svelto.Observer.IntraNamespace;

internal sealed class IntObserver2 : Observer<int>
{
	public IntObserver2(IntObservable2 observable) : base(observable) {}
}
