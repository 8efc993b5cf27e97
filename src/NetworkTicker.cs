/*
 * On each tick, calls the screen navigator's OnEscapePressed when its shortcut policy is nonzero
 * and the input service reports a named button down.
 */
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
		// The policy is checked first, so input is not queried when the policy is 0.
		if (this.screenNavigator.EffectiveShortCutPolicy() != 0 && PlayerInputService.GetInstance().IsButtonDownByName(StringLookup.Lookup(1458754174)))
		{
			this.screenNavigator.OnEscapePressed();
		}
	}
}
