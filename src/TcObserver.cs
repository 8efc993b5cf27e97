/*
 * Observer of CommandEnvelope items bound to the given GameStateObservable.
 */
using Svelto.Observer;
using Svelto.Observer.IntraNamespace;

sealed class TcObserver : Observer<CommandEnvelope>
{
    public TcObserver(GameStateObservable observable) : base((Observable<CommandEnvelope>)observable)
    {
    }
}
