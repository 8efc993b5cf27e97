/*
 * Observable that dispatches int values and adds nothing to Observable<int>.
 */
using Svelto.Observer;

internal sealed class IntEventSource : Observable<int>
{
}
