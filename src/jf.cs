/// <summary>
/// Observer bound to the given observable of transform snapshots.
/// </summary>
internal sealed class jf : Svelto.Observer.IntraNamespace.Observer<TransformSnapshot>
{
  public jf(StateObservable a) : base((Svelto.Observer.Observable<TransformSnapshot>) a)
  {
  }
}
