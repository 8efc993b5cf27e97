/// <summary>
/// Ticked engine of the battle that hears players blinking over the network. Its callers tell
/// nothing more of it, so it does nothing more.
/// </summary>
internal sealed class axf : Svelto.ECS.IEngine, Svelto.Ticker.Legacy.ITickable
{
	private readonly NetworkPlayerBlinkedObserver blinkedObserver;
	private readonly IntObserver4 intObserver;

	public axf(NetworkPlayerBlinkedObserver blinkedObserver, IntObserver4 intObserver)
	{
		this.blinkedObserver = blinkedObserver;
		this.intObserver = intObserver;
	}

	public void Tick(float deltaSec)
	{
	}
}
