/*
 * An observable of ItemDescriptor that adds no members to the base type.
 */
using Svelto.Observer;

internal sealed class ItemObservable : Observable<ItemDescriptor>
{
}
