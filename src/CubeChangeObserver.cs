/// <summary>
/// Observes PlayerCubeSlotData notifications from the given ChangeNotifier through the Svelto
/// observer base.
/// </summary>
internal sealed class CubeChangeObserver : Svelto.Observer.IntraNamespace.Observer<PlayerCubeSlotData>
{
    public CubeChangeObserver(ChangeNotifier observable) : base(observable)
    {}
}
