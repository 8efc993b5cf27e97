/*
 * Raises a tooltip visibility signal a few seconds after the local player takes damage, provided
 * some player target passes the same-group check. OnDependenciesInjected subscribes
 * OnTargetDamaged to the hit registrar, and OnFrameworkDestroyed unsubscribes it. Each qualifying
 * hit starts its own delayed coroutine, which then raises the visibility event with the damage
 * source ID and plays the appear sound. Listeners register through SubscribeVisibility and
 * UnsubscribeVisibility. OnFrameworkInitialized also builds a game object from the factory and
 * leaves it inactive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Fabric;
using NewH;
using Simulation.Hardware.Weapons;
using Svelto.Command;
using Svelto.Context;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

internal sealed class TooltipPresenter2 : IInitialize, IWaitForFrameworkDestruction, IWaitForFrameworkInitialization, IFrameworkLifecycle
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private HitRegistrar targetService;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ICommandFactory commandFactory;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TargetIdIndex weaponQuery;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TargetLockTracker targetEvaluator;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IGameObjectFactory gameObjectFactory;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Action<int, bool> onVisibilityChanged;

	[Inject]
	internal HitRegistrar TargetService
	{
		private get
		{
			return this.targetService;
		}
		set
		{
			this.targetService = value;
		}
	}

	[Inject]
	internal ICommandFactory CommandFactory
	{
		private get
		{
			return this.commandFactory;
		}
		set
		{
			this.commandFactory = value;
		}
	}

	[Inject]
	internal TargetIdIndex WeaponQuery
	{
		private get
		{
			return this.weaponQuery;
		}
		set
		{
			this.weaponQuery = value;
		}
	}

	[Inject]
	internal TargetLockTracker TargetEvaluator
	{
		private get
		{
			return this.targetEvaluator;
		}
		set
		{
			this.targetEvaluator = value;
		}
	}

	[Inject]
	internal IGameObjectFactory GameObjectFactory
	{
		private get
		{
			return this.gameObjectFactory;
		}
		set
		{
			this.gameObjectFactory = value;
		}
	}

	/// <summary>
	/// Lock-free add: Delegate.Combine builds a new invocation list, and CompareExchange publishes
	/// it only if the field still holds the list it was built from. Otherwise the loop retries, so
	/// concurrent subscribers are not lost.
	/// </summary>
	private void AddVisibilityChanged(Action<int, bool> handler)
	{
		Action<int, bool> action = this.onVisibilityChanged;
		Action<int, bool> action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange<Action<int, bool>>(ref this.onVisibilityChanged, (Action<int, bool>)Delegate.Combine(action2, handler), action);
		}
		while (action != action2);
	}

	/// <summary>
	/// Same retry loop as AddVisibilityChanged but with Delegate.Remove; removing a handler that
	/// was never added leaves the list unchanged.
	/// </summary>
	private void RemoveVisibilityChanged(Action<int, bool> handler)
	{
		Action<int, bool> action = this.onVisibilityChanged;
		Action<int, bool> action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange<Action<int, bool>>(ref this.onVisibilityChanged, (Action<int, bool>)Delegate.Remove(action2, handler), action);
		}
		while (action != action2);
	}

	void IInitialize.OnDependenciesInjected()
	{
		this.TargetService.AddTargetDamaged(new Action<int, int>(this.OnTargetDamaged));
	}

	void IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		GameObject gameObject = this.GameObjectFactory.Build(StringLookup.Lookup(1458817010));
		gameObject.SetActive(false);
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		// A new delegate over the same method and instance compares equal to the one passed to
		// AddTargetDamaged.
		this.TargetService.RemoveTargetDamaged(new Action<int, int>(this.OnTargetDamaged));
	}

	public void SubscribeVisibility(Action<int, bool> handler)
	{
		this.AddVisibilityChanged(handler);
	}

	public void UnsubscribeVisibility(Action<int, bool> handler)
	{
		this.RemoveVisibilityChanged(handler);
	}

	private void OnTargetDamaged(int targetId, int sourceId)
	{
		if (this.TargetEvaluator.IsLocalTarget(TargetType.Player, targetId))
		{
			// Every qualifying hit starts a separate coroutine, so several hits within the delay
			// raise the event several times.
			TaskRunner.Instance.Run(this.ShowTooltipAfterDelay(3f, sourceId));
		}
	}

	private IEnumerator ShowTooltipAfterDelay(float delay, int sourceId)
	{
		// Counts down by frame time; a 3 s delay at about 60 frames per second waits roughly 180
		// frames.
		while ((delay -= Time.deltaTime) > 0f)
		{
			yield return null;
		}
		if (this.HasSameGroupPlayer())
		{
			this.RaiseVisibilityChanged(sourceId, true);
		}
	}

	private bool HasSameGroupPlayer()
	{
		// Returns true as soon as any player target passes the same-group check; an empty list
		// gives false.
		IList<int> list = this.WeaponQuery.GetTargetIds(TargetType.Player);
		for (int i = 0; i < list.Count; i++)
		{
			if (this.TargetEvaluator.IsSameGroupAsLocal(TargetType.Player, list[i]))
			{
				return true;
			}
		}
		return false;
	}

	private void RaiseVisibilityChanged(int sourceId, bool visible)
	{
		// With no subscribers, neither the event nor the sound fires.
		if (this.onVisibilityChanged != null)
		{
			this.onVisibilityChanged(sourceId, visible);
			this.PlayTooltipSound(visible);
		}
	}

	private void PlayTooltipSound(bool visible)
	{
		if (visible)
		{
			EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.ToolTipAppear), EventAction.PlaySound);
		}
		else
		{
			EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.ToolTipDisappear), EventAction.PlaySound);
		}
	}
}
