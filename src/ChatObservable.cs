/*
 * An observable that passes GridPosition values to its observers and declares no members of its
 * own.
 */
using Svelto.Observer;

internal sealed class ChatObservable : Observable<GridPosition>
{
}
