/*
 * Registers hits against targets and turns qualifying player hits into a one-time kill. ProcessHit
 * routes player hits to the damage listeners and all other hits to the heal listeners. An aiming
 * player hit removes the target from the target index, credits the shooter's counter and raises
 * the kill listeners. The target is then recorded, so a repeat hit only logs an error. Listener
 * lists are delegate fields changed through lock-free add and remove pairs, and event bus
 * subscriptions clear kill records and remove targets.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Simulation.Hardware.Weapons;
using Svelto.Command;
using Svelto.Context;
using Svelto.IoC;

internal sealed class HitRegistrar : IInitialize, IWaitForFrameworkDestruction
{
	/// <summary>
	/// Only the setter is public, so outside code can set this dependency but not read it.
	/// </summary>
	[Inject]
	public IntCounterMap PlayerInventory
	{
		private get
		{
			return this.playerInventory;
		}
		set
		{
			this.playerInventory = value;
		}
	}

	[Inject]
	public TargetIdIndex TargetService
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
	public ICommandFactory CommandFactory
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
	public PlayerEventHub EventBus
	{
		private get
		{
			return this.eventBus;
		}
		set
		{
			this.eventBus = value;
		}
	}

	public HitRegistrar()
	{
		// Every listener starts as a no-op so the fields can be invoked without null checks;
		// removing a handler through the paired methods leaves the no-op in place.
		this.killStreakDeadPlayer = delegate(int targetId)
		{
		};
		this.onPlayerDied = delegate(int targetId, int sourceId)
		{
		};
		this.okToWinOnDeath = delegate(int targetId)
		{
		};
		this.onDamage = delegate(TargetingContext context)
		{
		};
		this.onHeal = delegate(TargetingContext context)
		{
		};
		this.alreadyAppliedDeath = new HashSet<int>();
	}

	public void OnDependenciesInjected()
	{
		// Subscribes here rather than in the constructor, because EventBus is set by injection and
		// is still null during construction.
		this.EventBus.AddCompleted(new Action<LoadRequest>(this.onDeathNOdeRemove));
		this.EventBus.AddItemSelected(new Action<ChannelInfo>(this.onVIPKilled));
	}

	public void OnFrameworkDestroyed()
	{
		// New delegates over the same instance method compare equal, so these removals undo the
		// subscriptions made after injection.
		this.EventBus.RemoveCompleted(new Action<LoadRequest>(this.onDeathNOdeRemove));
		this.EventBus.RemoveItemSelected(new Action<ChannelInfo>(this.onVIPKilled));
	}

	private void onDeathNOdeRemove(LoadRequest request)
	{
		// Forgets a recorded kill so the same id can be killed again through ProcessHit.
		this.alreadyAppliedDeath.Remove(request.Id);
	}

	private void onVIPKilled(ChannelInfo channel)
	{
		this.RemoveTarget(channel.Index);
	}

	public void AddTargetRemoved(Action<int> handler)
	{
		// Retries the compare-exchange until no other thread has swapped the delegate between the
		// read and the write; every add and remove below uses the same loop. Handlers added here
		// run only from RemoveTarget.
		Action<int> action = this.killStreakDeadPlayer;
		Action<int> action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange<Action<int>>(ref this.killStreakDeadPlayer, (Action<int>)Delegate.Combine(action2, handler), action);
		}
		while (action != action2);
	}

	public void RemoveTargetRemoved(Action<int> handler)
	{
		Action<int> action = this.killStreakDeadPlayer;
		Action<int> action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange<Action<int>>(ref this.killStreakDeadPlayer, (Action<int>)Delegate.Remove(action2, handler), action);
		}
		while (action != action2);
	}

	/// <summary>
	/// Handlers added here receive the target and source ids when ProcessHit applies a kill.
	/// </summary>
	public void AddTargetDamaged(Action<int, int> handler)
	{
		Action<int, int> action = this.onPlayerDied;
		Action<int, int> action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange<Action<int, int>>(ref this.onPlayerDied, (Action<int, int>)Delegate.Combine(action2, handler), action);
		}
		while (action != action2);
	}

	public void RemoveTargetDamaged(Action<int, int> handler)
	{
		Action<int, int> action = this.onPlayerDied;
		Action<int, int> action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange<Action<int, int>>(ref this.onPlayerDied, (Action<int, int>)Delegate.Remove(action2, handler), action);
		}
		while (action != action2);
	}

	/// <summary>
	/// Handlers added here run both on a kill in ProcessHit and on RemoveTarget, before the other
	/// listeners on each path.
	/// </summary>
	public void AddTargetRegistered(Action<int> handler)
	{
		Action<int> action = this.okToWinOnDeath;
		Action<int> action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange<Action<int>>(ref this.okToWinOnDeath, (Action<int>)Delegate.Combine(action2, handler), action);
		}
		while (action != action2);
	}

	public void RemoveTargetRegistered(Action<int> handler)
	{
		Action<int> action = this.okToWinOnDeath;
		Action<int> action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange<Action<int>>(ref this.okToWinOnDeath, (Action<int>)Delegate.Remove(action2, handler), action);
		}
		while (action != action2);
	}

	/// <summary>
	/// Raised for every Player hit, before the kill check.
	/// </summary>
	public void AddHitConfirmed(Action<TargetingContext> handler)
	{
		Action<TargetingContext> action = this.onDamage;
		Action<TargetingContext> action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange<Action<TargetingContext>>(ref this.onDamage, (Action<TargetingContext>)Delegate.Combine(action2, handler), action);
		}
		while (action != action2);
	}

	public void RemoveHitConfirmed(Action<TargetingContext> handler)
	{
		Action<TargetingContext> action = this.onDamage;
		Action<TargetingContext> action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange<Action<TargetingContext>>(ref this.onDamage, (Action<TargetingContext>)Delegate.Remove(action2, handler), action);
		}
		while (action != action2);
	}

	/// <summary>
	/// Raised for every hit whose target type is not Player.
	/// </summary>
	public void AddHitMissed(Action<TargetingContext> handler)
	{
		Action<TargetingContext> action = this.onHeal;
		Action<TargetingContext> action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange<Action<TargetingContext>>(ref this.onHeal, (Action<TargetingContext>)Delegate.Combine(action2, handler), action);
		}
		while (action != action2);
	}

	public void RemoveHitMissed(Action<TargetingContext> handler)
	{
		Action<TargetingContext> action = this.onHeal;
		Action<TargetingContext> action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange<Action<TargetingContext>>(ref this.onHeal, (Action<TargetingContext>)Delegate.Remove(action2, handler), action);
		}
		while (action != action2);
	}

	public void ProcessHit(ref TargetingContext context)
	{
		if (context.targetType == TargetType.Player)
		{
			this.onDamage(context);
			// An aiming player hit kills at most once per target id, until a completed load
			// request with that id clears the record.
			if (context.isAiming)
			{
				if (!this.alreadyAppliedDeath.Contains(context.targetId))
				{
					// Removal and the counter increment happen before the listeners run, so
					// listeners see the target already gone from the index.
					this.killPlayer(context.targetId, context.sourceId, context.targetType);
					this.ClearOutPlayerDeath(context.targetId, context.sourceId);
					this.alreadyAppliedDeath.Add(context.targetId);
				}
				else
				{
					// A repeat kill only logs; the counter is not incremented and the kill
					// listeners do not fire.
					Utility.Console.LogException(new Exception(StringLookup.Lookup(1458754227)));
				}
			}
		}
		else
		{
			this.onHeal(context);
		}
	}

	/// <summary>
	/// Removes a player target without a kill, so there is no counter increment and no kill record;
	/// unknown ids do nothing.
	/// </summary>
	public void RemoveTarget(int targetId)
	{
		if (this.TargetService.HasTarget(TargetType.Player, targetId))
		{
			this.TargetService.RemoveTarget(TargetType.Player, targetId);
			this.okToWinOnDeath(targetId);
			this.killStreakDeadPlayer(targetId);
		}
	}

	private void killPlayer(int targetId, int sourceId, TargetType targetType)
	{
		this.TargetService.RemoveTarget(targetType, targetId);
		if (targetType == TargetType.Player)
		{
			// Credits the shooter by incrementing the counter keyed by sourceId.
			this.PlayerInventory.Increment(sourceId);
		}
	}

	private void ClearOutPlayerDeath(int targetId, int sourceId)
	{
		// Raises the shared removal listeners first, then the kill listeners with both ids.
		this.okToWinOnDeath(targetId);
		this.onPlayerDied(targetId, sourceId);
	}

	private IntCounterMap playerInventory;

	private TargetIdIndex targetService;

	private ICommandFactory commandFactory;

	private PlayerEventHub eventBus;

	private Action<int> killStreakDeadPlayer;

	private Action<int, int> onPlayerDied;

	private Action<int> okToWinOnDeath;

	private Action<TargetingContext> onDamage;

	private Action<TargetingContext> onHeal;

	/// <summary>
	/// Target ids whose kill has been applied; entries leave the set only through
	/// onDeathNOdeRemove.
	/// </summary>
	private HashSet<int> alreadyAppliedDeath;
}
