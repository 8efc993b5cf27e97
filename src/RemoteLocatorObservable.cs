/// <summary>
/// Observable channel for `RemoteLocatorData` values, adding nothing to its base.
/// </summary>
internal sealed class RemoteLocatorObservable : Svelto.Observer.Observable<RemoteLocatorData>
{
}
