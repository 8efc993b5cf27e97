/// <summary>
/// Engine of the battle that hears the remote locators; the composition root tells it of the
/// framework's start and destruction. Its callers tell nothing more of it, so it does nothing
/// more.
/// </summary>
internal sealed class nn : Svelto.ECS.IEngine, Svelto.Context.IWaitForFrameworkDestruction, Svelto.Context.IWaitForFrameworkInitialization
{
	private readonly RemoteLocatorObserver observer;

	public nn(RemoteLocatorObserver observer)
	{
		this.observer = observer;
	}

	public void OnFrameworkInitialized()
	{
	}

	public void OnFrameworkDestroyed()
	{
	}
}
