/// <summary>
/// Engine of the battle that hears the clan season events. Its callers tell nothing more of it, so
/// it does nothing more.
/// </summary>
internal sealed class pb : Svelto.ECS.IEngine
{
	private readonly EventObserver observer;

	public pb(EventObserver observer)
	{
		this.observer = observer;
	}
}
