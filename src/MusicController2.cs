/*
 * Moves match music from its start to the main loop and then to the end-game loop. It subscribes
 * to timer ticks once dependencies are injected and unsubscribes when the framework is destroyed.
 * SetMusicManager has to run before the first tick or round change, because both of them use the
 * manager. Once the end-game loop starts, no later tick or round switches the music again.
 */
using System;
using Svelto.Context;
using Svelto.IoC;

internal sealed class MusicController2 : IInitialize, IWaitForFrameworkDestruction, IChatHandler2
{
	[Inject]
	internal AudioVolumeSettings MatchState { private get; set; }

	[Inject]
	internal GameTimeSource TimerService { private get; set; }

	public void OnDependenciesInjected()
	{
		this.TimerService.ixd(new Action<float>(this.OnTimeTick));
	}

	public void OnFrameworkDestroyed()
	{
		this.TimerService.ixe(new Action<float>(this.OnTimeTick));
	}

	private void OnTimeTick(float timeLeft)
	{
		// Below 60 seconds the end-game loop starts once, and the flag prevents a repeat switch on
		// later ticks.
		if (timeLeft < 60f)
		{
			if (this._endGameStarted)
			{
				return;
			}
			this._endGameStarted = true;
			this._musicManager.SwitchToEndGameLoop();
		}
	}

	public void SetMusicManager(MusicManager musicManager)
	{
		this._musicManager = musicManager;
		// Music starts only when the stored master volume is above zero. Loop switches still reach
		// the manager when it is not.
		if (this.MatchState.LoadMasterVolume() > 0f)
		{
			this._musicManager.StartMusic();
		}
	}

	internal void SetRoundCount(int roundCount)
	{
		this._roundCount = roundCount;
	}

	internal void OnRoundChanged(int round)
	{
		if (this._endGameStarted)
		{
			return;
		}
		// Round 1 starts the main loop once. With the default of 30 rounds, round 29 starts the
		// end-game loop. With 2 rounds, round 1 switches to the main loop and then straight to the
		// end-game loop.
		if (round == 1 && !this._mainLoopStarted)
		{
			this._mainLoopStarted = true;
			this._musicManager.SwitchToMainLoop();
		}
		if (this._roundCount - round == 1)
		{
			this._endGameStarted = true;
			this._musicManager.SwitchToEndGameLoop();
		}
	}

	private bool _endGameStarted;

	private bool _mainLoopStarted;

	private int _roundCount = 30;

	private MusicManager _musicManager;
}
