/// <summary>
/// Ticked engine of the battle that hears the item descriptors. Its callers tell nothing more of
/// it, so it does nothing more.
/// </summary>
internal sealed class me : Svelto.ECS.IEngine, Svelto.Ticker.Legacy.ITickable, Svelto.Context.IWaitForFrameworkDestruction
{
	private readonly ItemDescriptorObserver3 itemObserver;
	private readonly ItemDescriptorObserver itemDescriptorObserver;

	public me(ItemDescriptorObserver3 itemObserver, ItemDescriptorObserver itemDescriptorObserver)
	{
		this.itemObserver = itemObserver;
		this.itemDescriptorObserver = itemDescriptorObserver;
	}

	public void Tick(float deltaSec)
	{
	}

	public void OnFrameworkDestroyed()
	{
	}
}
