/*
 * Observable of int values adding nothing beyond its base class.
 */
using Svelto.Observer;

internal sealed class IntegerObservable : Observable<int>
{
	public IntegerObservable()
	{
	}
}
