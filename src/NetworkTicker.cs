using Svelto.Ticker.Legacy;

internal sealed class NetworkTicker : ITickable, ITickableBase
{
	private ScreenNavigator2 screenNavigator;

	public NetworkTicker(ScreenNavigator2 screenNavigator)
	{
		this.screenNavigator = screenNavigator;
	}

	public void Tick(float time)
	{
		// The input check runs only when the navigator reports a nonzero value, so the button is
		// ignored otherwise.
		if (this.screenNavigator.__na5f0389159e52db965a19381() != 0 && PlayerInputService.GetInstance().IsButtonDownByName(StringLookup.Lookup(1458754174)))
		{
			this.screenNavigator.__n664917786eecb24305aac8af();
		}
	}
}
