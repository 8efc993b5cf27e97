/*
 * Declares an observable of int values, adding nothing to the base.
 */
using Svelto.Observer;

internal sealed class IntObservable6 : Observable<int>
{
}
