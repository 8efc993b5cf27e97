/// <summary>
/// Ticked engine of the battle registered by the composition root with no dependency. Its callers
/// tell nothing more of it, so it does nothing more.
/// </summary>
internal sealed class aja : Svelto.ECS.IEngine, Svelto.Ticker.Legacy.ITickable
{
	public void Tick(float deltaSec)
	{
	}
}
