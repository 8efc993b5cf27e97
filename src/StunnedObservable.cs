/// <summary>
/// Observable of MachineStunnedData that adds nothing to its base class.
/// </summary>
sealed class StunnedObservable : Svelto.Observer.Observable<MachineStunnedData>
{

}
