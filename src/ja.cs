/// <summary>
/// Ticked legacy engine of the battle, registered last among the legacy engines. Its callers tell
/// nothing more of it, so it does nothing more.
/// </summary>
internal sealed class ja : Svelto.ES.Legacy.IEngine, Svelto.Ticker.Legacy.ITickable, Svelto.Context.IWaitForFrameworkDestruction
{
	public void Tick(float deltaSec)
	{
	}

	public void OnFrameworkDestroyed()
	{
	}

	public System.Type[] AcceptedComponents()
	{
		return new System.Type[0];
	}

	public void Add(Svelto.ES.Legacy.IComponent component)
	{
	}

	public void Remove(Svelto.ES.Legacy.IComponent component)
	{
	}
}
