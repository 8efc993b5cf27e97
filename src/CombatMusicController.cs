/*
 * Tracks, for each target, which shooters hold a rocket-launcher lock and at what level, and turns
 * the highest level on the local player's target into one of four music states. OnWeaponFired is
 * the entry point: rocket shots go through SetLevel into threatLevels, then UpdateMusicState picks
 * the state, notifies listeners, posts play and stop events and syncs the markers. Every shot, of
 * any weapon, is then dispatched as MotionData. ResetPlayer runs on target registration and purges
 * a player from the maps, while a looping task calls UpdateRocketCharge on each step. threatLevels
 * exists only after OnDependenciesInjected, so nothing else may run before injection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Fabric;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Tasks;
using UnityEngine;

internal sealed class CombatMusicController : IInitialize, IWaitForFrameworkDestruction
{
    /// <summary>
    /// Target id to a map of shooter id to lock level. SetLevel removes a shooter instead of
    /// storing 0, so 0 never appears here, and a target's inner map can stay empty after its last
    /// shooter leaves.
    /// </summary>
    private Dictionary<int, Dictionary<int, int>> threatLevels;
    /// <summary>
    /// Rocket shooters and their levels on the local target, rebuilt from scratch on each rocket
    /// update.
    /// </summary>
    private Dictionary<int, int> rocketLevels;
    /// <summary>
    /// Shooter id to the category of its last rocket shot. Only the rocket branch of OnWeaponFired
    /// writes it, and it does so before SetLevel, so every shooter key in threatLevels has an entry
    /// here.
    /// </summary>
    private Dictionary<int, ItemCategory> weaponCategories;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private HitRegistrar playerEvents;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TargetRegistryService targetProvider;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TargetLockTracker playerIdProvider;
    /// <summary>
    /// Music state now playing, from 0 to 3. It is compared with the highest lock level so that
    /// events are posted only when the state changes.
    /// </summary>
    private int currentLevel;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private EventDispatcher2 eventDispatcher;
    /// <summary>
    /// Time spent in state 3, capped at 3 and set back to 0 each time state 3 is entered.
    /// </summary>
    private float rocketCharge;
    /// <summary>
    /// Shared do-nothing delegate, created once. Starting stateListeners with it keeps the
    /// multicast non-null when UpdateMusicState invokes it, even before any listener is added.
    /// </summary>
    private static Action<int> noOpListener;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TargetMarkerSystem ammoInventory;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Action<int> stateListeners;

    [Inject]
    internal HitRegistrar PlayerEvents
    {
        private get
        {
            HitRegistrar obj;
            obj = this.playerEvents;
            return obj;
        }
        set
        {
            this.playerEvents = value;
            return;
        }
    }

    [Inject]
    internal EventDispatcher2 EventDispatcher
    {
        private get
        {
            EventDispatcher2 obj;
            obj = this.eventDispatcher;
            return obj;
        }
        set
        {
            this.eventDispatcher = value;
            return;
        }
    }

    [Inject]
    internal TargetLockTracker PlayerIdProvider
    {
        private get
        {
            TargetLockTracker obj;
            obj = this.playerIdProvider;
            return obj;
        }
        set
        {
            this.playerIdProvider = value;
            return;
        }
    }

    [Inject]
    internal TargetRegistryService TargetProvider
    {
        private get
        {
            TargetRegistryService obj;
            obj = this.targetProvider;
            return obj;
        }
        set
        {
            this.targetProvider = value;
            return;
        }
    }

    [Inject]
    internal TargetMarkerSystem AmmoInventory
    {
        private get
        {
            TargetMarkerSystem obj;
            obj = this.ammoInventory;
            return obj;
        }
        set
        {
            this.ammoInventory = value;
            return;
        }
    }

    public CombatMusicController()
    {
        if (CombatMusicController.noOpListener == null)
        {
            CombatMusicController.noOpListener = new Action<int>(CombatMusicController.IgnoreState);
        }
        this.stateListeners = CombatMusicController.noOpListener;
        this.rocketLevels = new Dictionary<int, int>();
        this.weaponCategories = new Dictionary<int, ItemCategory>();
        return;
    }

    /// <summary>
    /// Adds a listener with a compare-and-swap loop. It combines the listener into the snapshot it
    /// read and retries if another thread replaced stateListeners in the meantime, so concurrent
    /// adds and removes don't overwrite each other.
    /// </summary>
    public void AddStateListener(Action<int> listener)
    {
        Action<int> action;
        Action<int> action1;
        action = this.stateListeners;
        do
        {
            action1 = action;
            action = Interlocked.CompareExchange<Action<int>>(ref this.stateListeners, (Action<int>)Delegate.Combine(action1, listener), action);
        }
        while ((object)action != (object)action1);
        return;
    }

    /// <summary>
    /// Mirror of AddStateListener using Delegate.Remove. Removing a listener that was never added
    /// leaves the delegate unchanged.
    /// </summary>
    public void RemoveStateListener(Action<int> listener)
    {
        Action<int> action;
        Action<int> action1;
        action = this.stateListeners;
        do
        {
            action1 = action;
            action = Interlocked.CompareExchange<Action<int>>(ref this.stateListeners, (Action<int>)Delegate.Remove(action1, listener), action);
        }
        while ((object)action != (object)action1);
        return;
    }

    /// <summary>
    /// Runs on each step of the loop task started at injection, and acts only in state 3. Example:
    /// a charge of 2.9 plus a 0.2 s frame gives 3.1, which is clamped to 3. The &lt; 3 test then
    /// stops further updates until state 3 is entered again.
    /// </summary>
    private void UpdateRocketCharge()
    {
        if (this.currentLevel == 3 && this.rocketCharge < 3f)
        {
            this.rocketCharge += Time.deltaTime;
            if (this.rocketCharge > 3f)
            {
                this.rocketCharge = 3f;
            }
            EventManager.Instance.SetParameter(StringLookup.Lookup(1458821567), StringLookup.Lookup(1458821527), this.rocketCharge, null);
        }
        return;
    }

    /// <summary>
    /// True when shooterId holds a lock above level 0 on the local player's target. Returns false
    /// if that target has no map yet.
    /// </summary>
    private bool IsLockedOnLocalPlayer(int shooterId)
    {
        Dictionary<int, int> locks;
        if (!this.threatLevels.ContainsKey(this.PlayerIdProvider.GetLocalTargetId()))
        {
            return false;
        }
        locks = this.threatLevels[this.PlayerIdProvider.GetLocalTargetId()];
        return locks.ContainsKey(shooterId) && locks[shooterId] > 0;
    }

    /// <summary>
    /// The local-lock check must run before the removals below. Once the player is removed as a
    /// shooter, the check would always return false.
    /// </summary>
    private void ResetPlayer(int playerId)
    {
        bool wasLockingLocalPlayer;
        Dictionary<int, Dictionary<int, int>>.Enumerator enumerator;
        wasLockingLocalPlayer = this.IsLockedOnLocalPlayer(playerId);
        if (this.threatLevels.ContainsKey(playerId))
        {
            // Drops everyone locking this player but keeps the now empty inner map.
            this.threatLevels[playerId].Clear();
        }
        enumerator = this.threatLevels.GetEnumerator();
        // Removes the player as a shooter from every target's map. Only the inner maps change, so
        // enumerating the outer dictionary stays valid.
        while (enumerator.MoveNext())
        {
            Dictionary<int, int> item = enumerator.Current.Value;
            if (item.ContainsKey(playerId))
            {
                item.Remove(playerId);
            }
        }
        // If the player had locked the local target, that target is re-evaluated with the rocket
        // category, which rebuilds rocketLevels and the markers without the player. Otherwise the
        // call has an effect only when the reset player is the local target itself, because
        // UpdateMusicState ignores any other id.
        if (!wasLockingLocalPlayer)
        {
            if (this.weaponCategories.ContainsKey(playerId))
            {
                this.UpdateMusicState(playerId, this.weaponCategories[playerId]);
            }
        }
        else
        {
            this.UpdateMusicState(this.PlayerIdProvider.GetLocalTargetId(), ItemCategory.RocketLauncher);
        }
        return;
    }

    /// <summary>
    /// Acts only for the local player's target, and only once that target has a threat map.
    /// </summary>
    private void UpdateMusicState(int playerId, ItemCategory category)
    {
        Dictionary<int, int> item;
        int num;
        if (playerId != this.PlayerIdProvider.GetLocalTargetId() || !this.threatLevels.ContainsKey(playerId))
        {
            return;
        }
        item = this.threatLevels[playerId];
        if (category == ItemCategory.RocketLauncher)
        {
            // Rebuilds rocketLevels from the current shooters and passes the full shooter map to
            // the marker system.
            this.rocketLevels.Clear();
            foreach (KeyValuePair<int, int> keyValuePair in item)
            {
                if (this.weaponCategories[keyValuePair.Key] != ItemCategory.RocketLauncher)
                {
                    continue;
                }
                this.rocketLevels[keyValuePair.Key] = keyValuePair.Value;
            }
            this.AmmoInventory.SyncMarkers(item);
        }
        // Nothing changes when no one locks the target and the music is already in state 0.
        if (item.Count == 0 && this.currentLevel == 0)
        {
            return;
        }
        // Example: shooters {7: 2, 9: 3} give 3. With currentLevel at 1, listeners receive 3, and
        // the fourth event plays while the other three stop.
        num = this.GetHighestLevel(playerId);
        if (this.GetHighestLevel(playerId) == this.currentLevel)
        {
            return;
        }
        // Listeners hear the new level before any event is posted. A level outside 0 to 3 still
        // reaches the listeners but leaves currentLevel and the audio unchanged.
        this.stateListeners(num);
        // Each case plays one of the four events and stops the other three.
        switch (num)
        {
            case 0:
                EventManager.Instance.PostEvent(StringLookup.Lookup(1458821504), EventAction.PlaySound);
                EventManager.Instance.PostEvent(StringLookup.Lookup(1458821607), EventAction.StopSound);
                EventManager.Instance.PostEvent(StringLookup.Lookup(1458821438), EventAction.StopSound);
                EventManager.Instance.PostEvent(StringLookup.Lookup(1458821567), EventAction.StopSound);
                this.currentLevel = 0;
                break;
            case 1:
                EventManager.Instance.PostEvent(StringLookup.Lookup(1458821504), EventAction.StopSound);
                EventManager.Instance.PostEvent(StringLookup.Lookup(1458821607), EventAction.PlaySound);
                EventManager.Instance.PostEvent(StringLookup.Lookup(1458821438), EventAction.StopSound);
                EventManager.Instance.PostEvent(StringLookup.Lookup(1458821567), EventAction.StopSound);
                this.currentLevel = 1;
                break;
            case 2:
                EventManager.Instance.PostEvent(StringLookup.Lookup(1458821504), EventAction.StopSound);
                EventManager.Instance.PostEvent(StringLookup.Lookup(1458821607), EventAction.StopSound);
                EventManager.Instance.PostEvent(StringLookup.Lookup(1458821438), EventAction.PlaySound);
                EventManager.Instance.PostEvent(StringLookup.Lookup(1458821567), EventAction.StopSound);
                this.currentLevel = 2;
                break;
            case 3:
                EventManager.Instance.PostEvent(StringLookup.Lookup(1458821504), EventAction.StopSound);
                EventManager.Instance.PostEvent(StringLookup.Lookup(1458821607), EventAction.StopSound);
                EventManager.Instance.PostEvent(StringLookup.Lookup(1458821438), EventAction.StopSound);
                EventManager.Instance.PostEvent(StringLookup.Lookup(1458821567), EventAction.PlaySound);
                this.currentLevel = 3;
                // Entering state 3 restarts the charge that UpdateRocketCharge ramps up.
                this.rocketCharge = 0f;
                break;
        }
        return;
    }

    /// <summary>
    /// Maximum lock level on the target, starting from 0, so an empty map gives 0. The indexer
    /// throws if the target has no map, which is why both callers check ContainsKey first.
    /// </summary>
    private int GetHighestLevel(int playerId)
    {
        int num;
        Dictionary<int, int>.Enumerator enumerator;
        Dictionary<int, int> item = this.threatLevels[playerId];
        if (item.Count == 0)
        {
            return 0;
        }
        num = 0;
        enumerator = item.GetEnumerator();
        while (enumerator.MoveNext())
        {
            int value = enumerator.Current.Value;
            if (value > num)
            {
                num = value;
            }
        }
        return num;
    }

    /// <summary>
    /// Creates the target's map on first use. A level of 0 removes the shooter instead of storing
    /// it.
    /// </summary>
    private void SetLevel(int playerId, int shooterId, int level)
    {
        Dictionary<int, int> item;
        if (!this.threatLevels.ContainsKey(playerId))
        {
            item = new Dictionary<int, int>();
            this.threatLevels[playerId] = item;
        }
        else
        {
            item = this.threatLevels[playerId];
        }
        if (level != 0)
        {
            item[shooterId] = level;
        }
        else
        {
            item.Remove(shooterId);
        }
        return;
    }

    private static void IgnoreState(int level)
    {
        return;
    }

    /// <summary>
    /// Registers ResetPlayer, creates threatLevels and starts an endless task that calls
    /// UpdateRocketCharge on each step.
    /// </summary>
    void Svelto.IoC.IInitialize.OnDependenciesInjected()
    {
        this.PlayerEvents.AddTargetRegistered(new Action<int>(this.ResetPlayer));
        this.threatLevels = new Dictionary<int, Dictionary<int, int>>();
        TaskRunner.Instance.AllocateNewTaskRoutine().SetEnumerator(new LoopActionEnumerator(new Action(this.UpdateRocketCharge))).Start(null, null);
        return;
    }

    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        // A new delegate over the same instance and method compares equal, so this removes the
        // delegate registered at injection.
        this.PlayerEvents.RemoveTargetRegistered(new Action<int>(this.ResetPlayer));
        return;
    }

    /// <summary>
    /// Only rocket-launcher shots change the lock state. The category is recorded before SetLevel
    /// so that UpdateMusicState can look up every shooter it finds, and a level of 0 clears that
    /// shooter's lock.
    /// </summary>
    public void OnWeaponFired(int shooterId, int targetId, int level, Byte3 packedData, ItemCategory category)
    {
        MotionData data;
        if (category == ItemCategory.RocketLauncher)
        {
            this.weaponCategories[shooterId] = category;
            this.SetLevel(targetId, shooterId, level);
            this.UpdateMusicState(targetId, category);
        }
        // Every shot is forwarded as MotionData, with the target resolved as a player target and a
        // flag that is true when the level is 3.
        data = new MotionData(shooterId, targetId, this.TargetProvider.GetTargetId(Simulation.Hardware.Weapons.TargetType.Player, targetId), level == 3, packedData);
        this.EventDispatcher.Dispatch(ref data);
        return;
    }
}
