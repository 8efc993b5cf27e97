/*
 * An observable with no members of its own, typed for JoinSessionEvent payloads.
 */
using Svelto.Observer;

sealed class EventDispatcher3 : Observable<JoinSessionEvent>
{
}
