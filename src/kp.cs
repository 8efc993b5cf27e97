/// <summary>
/// Engine of the battle that the composition root registers with no dependency and tells of the
/// framework's destruction. Its callers tell nothing more of it, so it does nothing more.
/// </summary>
internal sealed class kp : Svelto.ECS.IEngine, Svelto.Context.IWaitForFrameworkDestruction
{
	public void OnFrameworkDestroyed()
	{
	}
}
