/*
 * Passes the given HitObservable straight to the Svelto base Observer of SpawnPoint.
 */
using Svelto.Observer.IntraNamespace;

internal sealed class InnerChannelObserver : global::Svelto.Observer.IntraNamespace.Observer<SpawnPoint>
{
    public InnerChannelObserver(HitObservable observable) : base(observable)
    {
    }
}
