/// <summary>
/// Engine of the battle registered with the shared bool observable as an engine of both roots, a
/// ticked object and a component. Its callers tell nothing more of it, so it does nothing more.
/// </summary>
internal sealed class aud : Svelto.ECS.IEngine, Svelto.ES.Legacy.IEngine, Svelto.ES.Legacy.IComponent, Svelto.Ticker.Legacy.ITickable
{
	private readonly BoolObservable2 observable;

	public aud(BoolObservable2 observable)
	{
		this.observable = observable;
	}

	public void Tick(float deltaSec)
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
