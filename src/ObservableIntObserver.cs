/// <summary>
/// Binds an Observer&lt;int&gt; to an IntObservable3 through the base constructor and adds nothing
/// else.
/// </summary>
internal sealed class ObservableIntObserver : Svelto.Observer.IntraNamespace.Observer<int>
{
    public ObservableIntObserver(IntObservable3 observable)
        : base(observable)
    {
        return;
    }
}
