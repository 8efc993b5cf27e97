/// <summary>
/// Tells its observers the capacity that the tracker has counted.
/// </summary>
internal sealed class CapacityDispatcher : Svelto.Observer.Observable<uint>
{
}
