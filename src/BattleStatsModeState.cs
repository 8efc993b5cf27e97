using System;

/// <summary>
/// Whether the battle stats are shown; listeners hear each change of mode.
/// </summary>
internal sealed class BattleStatsModeState : BattleStatsSource
{
	Action<BSMode> _listeners;
	BSMode _mode = BSMode.undefined;

	public void SubscribeModeChanged(Action<BSMode> listener)
	{
		_listeners += listener;
	}

	public void UnsubscribeModeChanged(Action<BSMode> listener)
	{
		_listeners -= listener;
	}

	/// <summary>
	/// Setting the mode it already has tells nobody.
	/// </summary>
	public void SetMode(BSMode mode)
	{
		if (mode == _mode)
			return;
		_mode = mode;
		if (_listeners != null)
			_listeners(mode);
	}
}
