/// <summary>
/// Dispatches chs values to ChsObserver; nothing in the client builds one.
/// </summary>
internal sealed class auc : Svelto.Observer.Observable<chs>
{
}
