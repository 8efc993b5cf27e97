/// <summary>
/// Observable carrying int values, declaring no members of its own.
/// </summary>
internal sealed class IntObservable2 : Svelto.Observer.Observable<int>
{
}
