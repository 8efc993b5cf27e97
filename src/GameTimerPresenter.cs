/*
 * Shows and updates a GameTimer. SetTimer stores the timer and registers this presenter for state
 * changes. After that, each time value from GameTimeSource is passed to the timer, and the end of
 * the countdown reveals it outside Pit mode. A full-screen style hides it.
 */
using Svelto.Context;
using Svelto.IoC;

internal sealed class GameTimerPresenter : IInitialize, IGameTimerPresenter, IWaitForFrameworkDestruction
{
	[Inject]
	internal LobbyCountdownTicker MatchEvents
	{
		private get;
	set; }

	[Inject]
	internal GameTimeSource GameTimeSourceProperty
	{
		private get;
	set; }

	[Inject]
	internal IStateSink PresenterRegistryProperty
	{
		private get;
	set; }

	private GameTimer gameTimer;

	/// <summary>
	/// Set once the timer is revealed, so later countdown-finished events do not activate it again.
	/// </summary>
	private bool timerShown;

	void IInitialize.OnDependenciesInjected()
	{
		MatchEvents.OnCountdownFinished += () =>
		{
			// Nothing is shown until gameTimer has been set through SetTimer.
			if (WorldSwitchController.GetGameMode() != GameModeType.Pit && !timerShown && null != gameTimer && null != gameTimer.gameObject)
			{
				gameTimer.gameObject.SetActive(true);
				timerShown = true;
			}
		};
		GameTimeSourceProperty.AddTimeListener(time =>
		{
			if (null != gameTimer)
			{
				gameTimer.SetTime(time);
			}
		});
	}

	public void SetTimer(GameTimer timer)
	{
		gameTimer = timer;
		PresenterRegistryProperty.AddStateListener(this);
	}

	public void SetStyle(ScreenLayer style)
	{
		if (style == ScreenLayer.FullScreen)
		{
			gameTimer.Hide();
		}
	}

	public void OnFrameworkDestroyed()
	{
		PresenterRegistryProperty.RemoveStateListener(this);
	}
}
