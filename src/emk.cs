/// <summary>
/// Listener of the battle framework's start and destruction. Its callers tell nothing more of it,
/// so it does nothing more.
/// </summary>
internal sealed class emk : Svelto.Context.IWaitForFrameworkInitialization, Svelto.Context.IWaitForFrameworkDestruction
{
	public void OnFrameworkInitialized()
	{
	}

	public void OnFrameworkDestroyed()
	{
	}
}
