/*
 * Listens to hit events for the local player. When that player is damaged or removed, it runs a
 * three-second coroutine that notifies subscribers with true, requests a respawn, then notifies
 * them with false. Dependencies arrive by injection before OnDependenciesInjected subscribes to
 * the hit events, and OnFrameworkDestroyed unsubscribes them. Subscribers join and leave the
 * stateChanged delegate through SubscribeVisibility and UnsubscribeVisibility.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;
using Simulation.Hardware.Weapons;
using Svelto.Command;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Tasks;
using UnityEngine;

internal sealed class DelayedTargetHandler : IInitialize, IWaitForFrameworkDestruction, IFrameworkLifecycle
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ICommandFactory commandFactory;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private HitRegistrar weaponEvents;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TargetLockTracker targets;

    /// <summary>
    /// DelayedRespawn invokes this delegate directly, so at least one subscriber must be present
    /// before a respawn starts.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Action<int, bool> stateChanged;

    public DelayedTargetHandler()
    {
    }

    [Inject]
    internal ICommandFactory CommandFactory
    {
        private get
        {
            return commandFactory;
        }
        set
        {
            commandFactory = value;
        }
    }

    [Inject]
    internal HitRegistrar WeaponEvents
    {
        private get
        {
            return weaponEvents;
        }
        set
        {
            weaponEvents = value;
        }
    }

    [Inject]
    internal TargetLockTracker Targets
    {
        private get
        {
            return targets;
        }
        set
        {
            targets = value;
        }
    }

    /// <summary>
    /// Lock-free add: rebuilds the combined delegate from the value just read and retries the
    /// compare-exchange until no other thread has replaced the field in between.
    /// </summary>
    private void AddStateChanged(Action<int, bool> listener)
    {
        Action<int, bool> action = this.stateChanged;
        Action<int, bool> action2;
        do
        {
            action2 = action;
            action = Interlocked.CompareExchange<Action<int, bool>>(ref this.stateChanged, (Action<int, bool>)Delegate.Combine(action2, listener), action);
        }
        while (action != action2);
    }

    /// <summary>
    /// Uses the same retry loop as AddStateChanged but removes the listener; removing a listener
    /// that is not present leaves the delegate unchanged.
    /// </summary>
    private void RemoveStateChanged(Action<int, bool> listener)
    {
        Action<int, bool> action = this.stateChanged;
        Action<int, bool> action2;
        do
        {
            action2 = action;
            action = Interlocked.CompareExchange<Action<int, bool>>(ref this.stateChanged, (Action<int, bool>)Delegate.Remove(action2, listener), action);
        }
        while (action != action2);
    }

    void IInitialize.OnDependenciesInjected()
    {
        this.WeaponEvents.AddTargetDamaged(new Action<int, int>(this.OnTargetDamaged));
        this.WeaponEvents.AddTargetRemoved(new Action<int>(this.OnTargetRemoved));
    }

    /// <summary>
    /// Only the removal of the local player target starts the delay, and subscribers receive the
    /// tracker's local target id rather than the removed id.
    /// </summary>
    private void OnTargetRemoved(int targetId)
    {
        if (this.Targets.IsLocalTarget(TargetType.Player, targetId))
        {
            TaskRunner.Instance.Run(this.DelayedRespawn(3f, this.Targets.GetLocalTargetId()));
        }
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        // These new delegates equal the ones added at injection, because delegate equality
        // compares method and target.
        this.WeaponEvents.RemoveTargetDamaged(new Action<int, int>(this.OnTargetDamaged));
        this.WeaponEvents.RemoveTargetRemoved(new Action<int>(this.OnTargetRemoved));
    }

    public void SubscribeVisibility(Action<int, bool> listener)
    {
        this.AddStateChanged(listener);
    }

    public void UnsubscribeVisibility(Action<int, bool> listener)
    {
        this.RemoveStateChanged(listener);
    }

    private void OnTargetDamaged(int targetId, int shooterId)
    {
        if (this.Targets.IsLocalTarget(TargetType.Player, targetId))
        {
            // Subscribers receive the shooter's id here, not the id of the damaged target.
            TaskRunner.Instance.Run(this.DelayedRespawn(3f, shooterId));
        }
    }

    private IEnumerator DelayedRespawn(float delay, int targetId)
    {
        this.stateChanged(targetId, true);
        // Counts down by each frame's deltaTime and yields once per frame, so a delay of 3 at 60
        // fps runs about 180 frames before the respawn command.
        while ((delay -= Time.deltaTime) > 0f)
        {
            yield return null;
        }
        // The command is built through the injected factory only after the wait, and the false
        // notification follows its execution.
        RequestRespawnCommand command = this.CommandFactory.Build<RequestRespawnCommand>();
        command.Execute();
        this.stateChanged(targetId, false);
    }
}
