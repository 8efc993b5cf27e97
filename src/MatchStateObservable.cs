/*
 * Observable of KeyedFlag values, adding nothing to its Observable base.
 */
using Svelto.Observer;

internal sealed class MatchStateObservable : Observable<KeyedFlag>
{
}
