/*
 * Observer of ItemCategory values, bound at construction to the given ItemCategoryObservable.
 */
#region

using Svelto.Observer.IntraNamespace;

#endregion

internal sealed class ItemCategoryObserver : Observer<ItemCategory>
{
    public ItemCategoryObserver(ItemCategoryObservable itemCategoryChangedObservable) : base(itemCategoryChangedObservable)
    {
    }
}
