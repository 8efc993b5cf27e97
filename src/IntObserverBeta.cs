/*
 * Int observer that hands its IntEventSource to the base Observer.
 */
using Svelto.Observer.IntraNamespace;

internal sealed class IntObserverBeta : Observer<int>
{
	public IntObserverBeta(IntEventSource source):base(source)
	{
	}
}
