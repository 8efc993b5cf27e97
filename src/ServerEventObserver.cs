/*
 * Observer of InGameStatsData values, bound to the given DataObservable.
 */
using Svelto.Observer.IntraNamespace;

internal sealed class ServerEventObserver : Observer<InGameStatsData>
{
    public ServerEventObserver(DataObservable observable) : base(observable)
    {
    }
}
