/*
 * Observer of RemoteLocatorData values, bound to the RemoteLocatorObservable passed to its
 * constructor.
 */
using UnityEngine;

internal sealed class RemoteLocatorObserver : Svelto.Observer.IntraNamespace.Observer<RemoteLocatorData>
{
    public RemoteLocatorObserver(RemoteLocatorObservable observable) : base((Svelto.Observer.Observable<RemoteLocatorData>)observable)
    {
    }
}
