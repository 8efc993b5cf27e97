/// <summary>
/// Raised once a frame by the dispatcher service, for whatever observes its tick.
/// </summary>
internal sealed class DispatcherTickObservable : Svelto.Observer.Observable
{
}
