/*
 * Observable type whose notifications carry SerializedState values; it adds nothing of its own.
 */
using Svelto.Observer;

internal sealed class BattleStateObservable : Observable<SerializedState>
{
}
