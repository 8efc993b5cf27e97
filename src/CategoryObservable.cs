/*
 * Declares an observable of ItemData2 with no members beyond those Observable provides.
 */
using Svelto.Observer;

internal sealed class CategoryObservable : Observable<ItemData2>
{
}
