/// <summary>
/// Observer of ItemData2 values whose constructor binds it to a CategoryObservable.
/// </summary>
sealed class ItemChangeObserver : Svelto.Observer.IntraNamespace.Observer<ItemData2>
{
    public ItemChangeObserver(CategoryObservable observable) : base(observable)
    {
    }
}
