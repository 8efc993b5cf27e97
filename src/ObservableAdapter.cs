/*
 * Observer bound to a ShopObservable2, which is handed to the base constructor.
 */
using Svelto.Observer;

internal sealed class ObservableAdapter : Observer
{
    public ObservableAdapter(ShopObservable2 observable) : base(observable)
    {
    }
}
