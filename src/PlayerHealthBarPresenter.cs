/*
 * Drives the local player's health bar from rating, hit and visibility events. Rating and hit
 * events are acted on only when TeamRegistry identifies the local player target. Subscriptions
 * start after injection and end on framework destruction. The handlers call the view without a
 * null check, so SetHealthBar must run before events arrive.
 */
using Simulation;
using Svelto.Context;
using Svelto.IoC;
using System;
using Simulation.Hardware.Weapons;

internal sealed class PlayerHealthBarPresenter : IInitialize, IWaitForFrameworkDestruction
{
	[Inject]
	internal TargetLockTracker TeamRegistry
	{
		private get;
		set;
	}

	[Inject]
	internal RatingTracker HealthEvents
	{
		private get;
		set;
	}

	[Inject]
	internal IFrameworkLifecycle VisibilityEvents
	{
		private get;
		set;
	}

	void Svelto.IoC.IInitialize.OnDependenciesInjected()
	{
		this.HealthEvents.AddRatingListener(new Action<int, uint, bool>(this.OnHealthInitialized));
		this.HealthEvents.AddHitListener(new Action<int, TargetType, int, float>(this.OnHit));
		this.VisibilityEvents.SubscribeVisibility(new Action<int, bool>(this.OnVisibilityChanged));
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		this.HealthEvents.RemoveRatingListener(new Action<int, uint, bool>(this.OnHealthInitialized));
		this.HealthEvents.RemoveHitListener(new Action<int, TargetType, int, float>(this.OnHit));
		this.VisibilityEvents.UnsubscribeVisibility(new Action<int, bool>(this.OnVisibilityChanged));
	}

	public void SetHealthBar(LocalPlayerHealthBarView view)
	{
		this.healthBar = view;
	}

	/// <summary>
	/// Clears the current view, whichever view is passed.
	/// </summary>
	public void ClearHealthBar(LocalPlayerHealthBarView view)
	{
		this.healthBar = null;
	}

	/// <summary>
	/// Applies to the bar for every playerId, e.g. hidden true disables it.
	/// </summary>
	private void OnVisibilityChanged(int playerId, bool hidden)
	{
		this.healthBar.Enable(!hidden);
	}

	private void OnHit(int shooterId, TargetType targetType, int targetId, float health)
	{
		// Only hits reported on a Player target are checked against the target id.
		if (targetType == TargetType.Player && this.TeamRegistry.IsLocalTarget(TargetType.Player, targetId))
		{
			this.healthBar.UpdateHealth(health);
		}
	}

	/// <summary>
	/// Only a playerId that TeamRegistry reports as the local Player target initializes the bar.
	/// </summary>
	private void OnHealthInitialized(int playerId, uint maxHealth, bool isLocal)
	{
		if (this.TeamRegistry.IsLocalTarget(TargetType.Player, playerId))
		{
			this.healthBar.InitializeHealth();
		}
	}

	private LocalPlayerHealthBarView healthBar;
}
