/*
 * Observable of int values with no members beyond its base.
 */
using Svelto.Observer;

internal sealed class IntObservable : Observable<int>
{
}
