/// <summary>
/// An observable of int values, built only through its parameterless constructor.
/// </summary>
internal sealed class IntObservable4 : Svelto.Observer.Observable<int>
{
    public IntObservable4()
    {
    }
}
