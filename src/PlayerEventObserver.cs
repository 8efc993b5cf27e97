/*
 * Observes JoinSessionEvent through the base Observer and adds no behaviour of its own.
 */
using Svelto.Observer.IntraNamespace;

sealed class PlayerEventObserver : Observer<JoinSessionEvent>
{
    public PlayerEventObserver(Svelto.Observer.Observable<JoinSessionEvent> observable) : base(observable)
    {
    }
}
