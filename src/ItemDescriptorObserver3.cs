/*
 * Observer of ItemDescriptor values from an ItemObservable, adding no behavior beyond its base
 * class.
 */
using Svelto.Observer.IntraNamespace;

internal sealed class ItemDescriptorObserver3 : Observer<ItemDescriptor>
{
	public ItemDescriptorObserver3(ItemObservable observable) : base(observable)
	{
	}
}
