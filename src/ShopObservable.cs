/*
 * Adds nothing to Observable and exists only as a separate named type.
 */
using Svelto.Observer;

internal sealed class ShopObservable : Observable
{
	public ShopObservable() {}
}
