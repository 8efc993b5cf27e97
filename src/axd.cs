/// <summary>
/// Engine of the battle that the composition root registers with the shared int observer. Its
/// callers tell nothing more of it, so it does nothing more.
/// </summary>
internal sealed class axd : Svelto.ECS.IEngine
{
	private readonly IntObserver2 observer;

	public axd(IntObserver2 observer)
	{
		this.observer = observer;
	}
}
