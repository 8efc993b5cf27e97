/// <summary>
/// Observer bound to the given observable of transform snapshots.
/// </summary>
internal sealed class TransformSnapshotObserver : Svelto.Observer.IntraNamespace.Observer<TransformSnapshot>
{
  public TransformSnapshotObserver(StateObservable a) : base((Svelto.Observer.Observable<TransformSnapshot>) a)
  {
  }
}
