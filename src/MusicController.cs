/*
 * Switches match music between loops in response to game events. Once a MusicManager is set,
 * framework initialization subscribes to time, hit, target and phase events. The first confirmed
 * hit or phase event starts the main loop once. Low remaining time, a team reaching its event
 * threshold, or either side being down to one player starts the end-game loop and stops listening.
 * The mainLoopStarted and listeningStopped flags keep each switch from repeating, and they keep
 * the main loop from starting after the end-game loop.
 */
using System.Collections.Generic;
using Svelto.IoC;
using Svelto.Context;
using Simulation.Hardware.Weapons;

internal sealed class MusicController : IWaitForFrameworkInitialization, IWaitForFrameworkDestruction, IChatHandler2
{
	private bool listeningStopped;

	private bool mainLoopStarted;

	private MusicManager musicManager;

	/// <summary>
	/// Per-team event counts, indexed by team 0 or 1.
	/// </summary>
	private int[] teamEventCounts = new int[2];

	[Inject]
	internal AudioVolumeSettings Clock { private get; set; }

	[Inject]
	internal GameTimeSource TimeSource { private get; set; }

	[Inject]
	internal HitRegistrar GameEvents { private get; set; }

	[Inject]
	internal TargetIdIndex TeamRoster { private get; set; }

	[Inject]
	internal TargetLockTracker UnitState { private get; set; }

	[Inject]
	internal CombatEventHub PhaseEvents { private get; set; }

	public void OnFrameworkInitialized()
	{
		// Subscribes only if SetMusicManager ran first; otherwise no handler is ever added.
		if (musicManager != null)
		{
			Subscribe();
		}
	}

	private void Subscribe()
	{
		TimeSource.ixd(OnTimeChanged);
		GameEvents.AddHitConfirmed(OnHitConfirmed);
		GameEvents.AddTargetRegistered(OnTargetRegistered);
		PhaseEvents.AddHandlerC(0, OnTeamZeroEvent);
		PhaseEvents.AddHandlerC(1, OnTeamOneEvent);
		PhaseEvents.AddHandlerA(0, OnPhaseEvent);
		PhaseEvents.AddHandlerA(1, OnPhaseEvent);
	}

	/// <summary>
	/// StopListening does not remove the hit handler, so it is removed here separately.
	/// </summary>
	public void OnFrameworkDestroyed()
	{
		if (musicManager != null)
		{
			GameEvents.RemoveHitConfirmed(OnHitConfirmed);
			StopListening();
		}
	}

	public void SetMusicManager(MusicManager manager)
	{
		musicManager = manager;
		// Music starts only when the master volume is above zero. The manager is stored either
		// way, so later switches still reach it.
		if (Clock.LoadMasterVolume() > 0f)
		{
			musicManager.StartMusic();
		}
	}

	private void StopListening()
	{
		// The flag makes repeated end-game triggers unsubscribe only once.
		if (!listeningStopped)
		{
			listeningStopped = true;
			TimeSource.ixe(OnTimeChanged);
			GameEvents.RemoveTargetRegistered(OnTargetRegistered);
			PhaseEvents.RemoveHandlerC(0, OnTeamZeroEvent);
			PhaseEvents.RemoveHandlerC(1, OnTeamOneEvent);
		}
	}

	private void OnTeamZeroEvent()
	{
		CountTeamEvent(0);
	}

	private void OnTeamOneEvent()
	{
		CountTeamEvent(1);
	}

	private void CountTeamEvent(int team)
	{
		teamEventCounts[team]++;
		// True only when the count reaches 3: counts 1 and 2 do nothing, and the third event for
		// that team starts the end-game loop.
		if (4 - teamEventCounts[team] == 1)
		{
			musicManager.SwitchToEndGameLoop();
			StopListening();
		}
	}

	private void OnTargetRegistered(int targetId)
	{
		if (musicManager == null)
		{
			return;
		}
		// Counts players in group 0 against everyone else. If either side has exactly one player,
		// for example 3 against 1, the end-game loop starts. Zero on both sides does not trigger
		// it.
		int firstGroupCount = 0;
		int otherGroupCount = 0;
		List<int> list = TeamRoster.GetTargetIds(TargetType.Player);
		for (int i = 0; i < list.Count; i++)
		{
			int playerId = list[i];
			int group = UnitState.GetTargetGroup(TargetType.Player, playerId);
			if (group == 0)
			{
				firstGroupCount++;
			}
			else
			{
				otherGroupCount++;
			}
		}
		if (firstGroupCount == 1 || otherGroupCount == 1)
		{
			musicManager.SwitchToEndGameLoop();
			StopListening();
		}
	}

	private void OnHitConfirmed(TargetingContext context)
	{
		StartMainLoop();
	}

	private void OnPhaseEvent()
	{
		StartMainLoop();
	}

	private void StartMainLoop()
	{
		// Runs at most once and never after the end-game switch. It then removes the phase and hit
		// handlers so later events do nothing.
		if (!mainLoopStarted && !listeningStopped)
		{
			mainLoopStarted = true;
			musicManager.SwitchToMainLoop();
			PhaseEvents.RemoveHandlerA(0, OnPhaseEvent);
			PhaseEvents.RemoveHandlerA(1, OnPhaseEvent);
			GameEvents.RemoveHitConfirmed(OnHitConfirmed);
		}
	}

	private void OnTimeChanged(float timeLeft)
	{
		// Below 60 the end-game loop starts; exactly 60 does not.
		if (timeLeft < 60f)
		{
			musicManager.SwitchToEndGameLoop();
			StopListening();
		}
	}
}
