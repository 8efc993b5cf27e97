/*
 * Observable type through which GameModeType values reach observers; it adds no members.
 */
using Svelto.Observer;

internal sealed class GameModeObservable : Observable<GameModeType>
{
}
