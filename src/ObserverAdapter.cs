using Svelto.Observer;

/// <summary>
/// Observer bound to a shop observable.
/// </summary>
internal sealed class ObserverAdapter : Observer
{
    public ObserverAdapter(ShopObservable observable) : base(observable)
    {
    }
}
