/*
 * Observer of ItemDescriptor values, bound to the ItemDescriptorObservable passed to its
 * constructor.
 */
using UnityEngine;

internal sealed class ItemDescriptorObserver : Svelto.Observer.IntraNamespace.Observer<ItemDescriptor>
{
    public ItemDescriptorObserver(ItemDescriptorObservable observable) : base((Svelto.Observer.Observable<ItemDescriptor>)observable)
    {
    }
}
