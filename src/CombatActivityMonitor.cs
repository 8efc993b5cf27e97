/*
 * Tracks recent combat activity for regen timing. A confirmed obstructed hit, the lobby countdown
 * finishing, and (in multiplayer) a completed load for the local player each record the current
 * time and raise the activated callbacks. The visibility callback is treated as the end of the
 * match and raises the interrupted callbacks. hasTimeoutOccurred checks the last recorded time
 * against a fixed 10-second window. Callers raise the regen and respawn ticks.
 */
using System;
using Svelto.IoC;
using Svelto.Context;
using Simulation.Hardware.Weapons;
using UnityEngine;

internal sealed class CombatActivityMonitor : IInitialize, IWaitForFrameworkDestruction, IPlayerSession
{
	public CombatActivityMonitor()
	{
		// Empty delegates let every raise site invoke its action without a null check.
		_activated = delegate { };
		_regenTick = delegate { };
		_respawnTick = delegate { };
		_interrupted = delegate { };
		// Starting at -10 means the window has already elapsed at any positive Time.time until
		// activity is recorded.
		_lastGameTime = -10f;
	}

	[Inject]
	public HitRegistrar MatchService { private get; set; }

	[Inject]
	public TargetLockTracker TargetSelector { private get; set; }

	[Inject]
	public LobbyCountdownTicker SpawnNotifier { private get; set; }

	[Inject]
	public IFrameworkLifecycle MatchStateSource { private get; set; }

	[Inject]
	public PlayerEventHub HealthSource { private get; set; }

	public void AddActivated(Action action)
	{
		_activated += action;
	}

	public void RemoveActivated(Action action)
	{
		_activated -= action;
	}

	public void AddRegenTick(Action action)
	{
		_regenTick += action;
	}

	public void RemoveRegenTick(Action action)
	{
		_regenTick -= action;
	}

	public void AddRespawnTick(Action action)
	{
		_respawnTick += action;
	}

	public void RemoveRespawnTick(Action action)
	{
		_respawnTick -= action;
	}

	public void AddInterrupted(Action action)
	{
		_interrupted += action;
	}

	public void RemoveInterrupted(Action action)
	{
		_interrupted -= action;
	}

	public float GetRegenWindow()
	{
		return 10f;
	}

	public bool hasTimeoutOccurred()
	{
		// Example: with activity at 50 and Time.time at 60.5, 60.5 > 60 gives a timeout. Outside
		// multiplayer or after match end the result is true regardless of time.
		if (!WorldSwitchController.IsMultiplayerTarget() || _isEndOfMatch || Time.time > _lastGameTime + 10f)
			return true;
		return false;
	}

	public void RaiseRegenTick()
	{
		_regenTick();
	}

	public void RaiseRespawnTick()
	{
		_respawnTick();
	}

	void IInitialize.OnDependenciesInjected()
	{
		MatchService.AddHitConfirmed(new Action<TargetingContext>(OnHitConfirmed));
		SpawnNotifier.OnCountdownFinished += new Action(IsInMatch);

		// Match-end tracking is skipped in Pit mode, so there _isEndOfMatch is not set and
		// interrupted is not raised from here.
		if (WorldSwitchController.GetGameMode() != GameModeType.Pit)
			MatchStateSource.SubscribeVisibility(new Action<int, bool>(EndOfMatch));

		if (WorldSwitchController.IsMultiplayerTarget())
		{
			HealthSource.AddCompleted(new Action<LoadRequest>(request =>
			{
				if (TargetSelector.IsLocalTarget(TargetType.Player, request.Id))
				{
					_lastGameTime = Time.time;
					// A fresh local load clears the end-of-match flag, so the timeout depends on
					// elapsed time again.
					_isEndOfMatch = false;
					_activated();
				}
			}));
		}
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		if (MatchService != null)
			MatchService.RemoveHitConfirmed(new Action<TargetingContext>(OnHitConfirmed));
		if (SpawnNotifier != null)
			SpawnNotifier.OnCountdownFinished -= new Action(IsInMatch);
		if (MatchStateSource != null)
			MatchStateSource.UnsubscribeVisibility(new Action<int, bool>(EndOfMatch));
	}

	void EndOfMatch(int a, bool b)
	{
		_isEndOfMatch = true;
		_interrupted();
	}

	void IsInMatch()
	{
		_lastGameTime = Time.time;
		_activated();
		// The handler removes itself, so only the first countdown finish counts.
		SpawnNotifier.OnCountdownFinished -= new Action(IsInMatch);
	}

	void OnHitConfirmed(TargetingContext context)
	{
		if (context.isObstructed)
		{
			_lastGameTime = Time.time;
			_activated();
		}
	}

	private Action _activated;
	private Action _regenTick;
	private Action _respawnTick;
	private Action _interrupted;
	private float _lastGameTime;
	private bool _isEndOfMatch;
}
