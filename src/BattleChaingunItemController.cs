/// <summary>
/// Ticked engine of the battle that hears the item descriptors and their use: the chaingun item
/// controller, which nothing else registers, blocking the fire of the selected item.
/// </summary>
internal sealed class BattleChaingunItemController : ChaingunItemController
{
	public BattleChaingunItemController(IntObserver intObserver, ItemDescriptorObserver3 itemObserver, ItemDescriptorObserver itemDescriptorObserver, ItemDescriptorObserver2 itemUsageObserver) : base(intObserver, itemObserver, itemDescriptorObserver, itemUsageObserver)
	{
	}
}
