/// <summary>
/// Observer of MachineStunnedData that subscribes to the given StunnedObservable through its base
/// constructor.
/// </summary>
internal sealed class StunnedMachineObserver : Svelto.Observer.IntraNamespace.Observer<MachineStunnedData>
{
  public StunnedMachineObserver(StunnedObservable a) : base((Svelto.Observer.Observable<MachineStunnedData>) a)
  {
  }
}
