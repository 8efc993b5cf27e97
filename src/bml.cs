/// <summary>
/// Ticked weapon engine of the battle, registered after the spin engines. Its callers tell nothing
/// more of it, so it does nothing more.
/// </summary>
internal sealed class bml : Svelto.ECS.IEngine, Svelto.Ticker.Legacy.ITickable
{
	public void Tick(float deltaSec)
	{
	}
}
