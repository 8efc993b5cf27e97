/*
 * Observable of item categories that adds nothing to the base Observable.
 */
using Svelto.Observer;

internal sealed class ItemCategoryObservable : Observable<ItemCategory>
{
}
