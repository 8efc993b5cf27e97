/// <summary>
/// Ticked engine of the battle that hears the item descriptors and their use. Its callers tell
/// nothing more of it, so it does nothing more.
/// </summary>
internal sealed class dge : Svelto.ECS.IEngine, Svelto.Context.IWaitForFrameworkDestruction, Svelto.Ticker.Legacy.ITickable
{
	private readonly IntObserver intObserver;
	private readonly ItemDescriptorObserver3 itemObserver;
	private readonly ItemDescriptorObserver itemDescriptorObserver;
	private readonly ItemDescriptorObserver2 itemUsageObserver;

	public dge(IntObserver intObserver, ItemDescriptorObserver3 itemObserver, ItemDescriptorObserver itemDescriptorObserver, ItemDescriptorObserver2 itemUsageObserver)
	{
		this.intObserver = intObserver;
		this.itemObserver = itemObserver;
		this.itemDescriptorObserver = itemDescriptorObserver;
		this.itemUsageObserver = itemUsageObserver;
	}

	public void Tick(float deltaSec)
	{
	}

	public void OnFrameworkDestroyed()
	{
	}
}
