/*
 * Observable of int values that adds nothing to the base Observable.
 */
using Svelto.Observer;

internal sealed class IntObservable3 : Observable<int>
{
}
