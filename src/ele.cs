/// <summary>
/// Engine of the battle that watches the shared observer hub and the transform snapshots; the
/// composition root tells it of the framework's start and destruction. Its callers tell nothing
/// more of it, so it does nothing more.
/// </summary>
internal sealed class ele : Svelto.ECS.IEngine, Svelto.Context.IWaitForFrameworkInitialization, Svelto.Context.IWaitForFrameworkDestruction
{
	private readonly ObservableWatcher watcher;
	private readonly jf snapshotObserver;

	public ele(ObservableWatcher watcher, jf snapshotObserver)
	{
		this.watcher = watcher;
		this.snapshotObserver = snapshotObserver;
	}

	public void OnFrameworkInitialized()
	{
	}

	public void OnFrameworkDestroyed()
	{
	}
}
