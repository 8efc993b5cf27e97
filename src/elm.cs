/// <summary>
/// Engine of the battle's item dependencies, registered both as an engine and as a component of
/// the legacy root. Its callers tell nothing more of it, so it does nothing more.
/// </summary>
internal sealed class elm : Svelto.ECS.IEngine, Svelto.ES.Legacy.IComponent, Svelto.Context.IWaitForFrameworkDestruction
{
	private readonly ItemDescriptorObserver3 itemObserver;
	private readonly ItemDescriptorObserver itemDescriptorObserver;
	private readonly ItemCategoryObservable categoryObservable;

	public elm(ItemDescriptorObserver3 itemObserver, ItemDescriptorObserver itemDescriptorObserver, ItemCategoryObservable categoryObservable)
	{
		this.itemObserver = itemObserver;
		this.itemDescriptorObserver = itemDescriptorObserver;
		this.categoryObservable = categoryObservable;
	}

	public void OnFrameworkDestroyed()
	{
	}
}
