/*
 * Observes item descriptors and is bound to the given usage dispatcher when constructed.
 */
using Svelto.Observer.IntraNamespace;

internal sealed class ItemDescriptorObserver2 : Observer<ItemDescriptor>
{
	public ItemDescriptorObserver2(ItemUsageDispatcher observed) : base(observed) {}
}
