/*
 * Shows a leader effect on whichever player currently leads and hides the local player's own
 * effect while zoomed in. Each refreshed player gets a newly built effect parented at its
 * rigidbody's center of mass and stored by player id. Leader-change, damage and load-completed
 * events then switch, stop or restart those stored effects. Handlers are subscribed once
 * dependencies are injected and removed on framework destruction.
 */
using System;
using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

internal sealed class LeaderFXController : IInitialize, IWaitForFrameworkDestruction
{
    [Inject]
    internal TargetIdIndex TargetIndex { private get; set; }
    [Inject]
    internal ObserverHub Observers { private get; set; }
    [Inject]
    internal IGameObjectFactory GameObjectFactory { private get; set; }
    [Inject]
    internal RigidbodyRegistry RigidbodyLookup { private get; set; }
    [Inject]
    internal TargetRegistryService TargetRegistry { private get; set; }
    [Inject]
    internal PlayerEventHub PlayerEvents { private get; set; }
    [Inject]
    internal TargetLockTracker TargetLock { private get; set; }
    [Inject]
    internal WeaponZoomEngine ZoomEngine { private get; set; }
    [Inject]
    internal HitRegistrar HitEvents { private get; set; }

    /// <summary>
    /// Particle renderers of the local player's effect, including inactive ones. It stays null
    /// until the local player is refreshed.
    /// </summary>
    private FasterList<ParticleSystemRenderer> _localRenderers;
    /// <summary>
    /// One effect per player id. A later refresh of the same player overwrites the earlier entry.
    /// </summary>
    private Dictionary<int, PitLeaderFX> _leaderEffects = new Dictionary<int, PitLeaderFX>();
    /// <summary>
    /// -1 means no leader yet, so the first change demotes nobody.
    /// </summary>
    private int _currentLeader = -1;
    /// <summary>
    /// Last demoted leader, kept until its own load completes so its effect can be stopped at once.
    /// </summary>
    private int _previousLeader = -1;

    void IInitialize.OnDependenciesInjected()
    {
        PlayerEvents.AddRefreshed(new Action<LoadRequest>(OnPlayerRefreshed));
        Observers.LeaderChanged += new Action<int>(OnLeaderChanged);
        PlayerEvents.AddCompleted(new Action<LoadRequest>(OnPlayerCompleted));
        HitEvents.AddTargetDamaged(new Action<int, int>(OnTargetDamaged));
        ZoomEngine.AddZoomChangedHandler(new Action<ZoomState, float>(OnZoomChanged));
    }

    /// <summary>
    /// Unsubscribes the same five handlers added in OnDependenciesInjected.
    /// </summary>
    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        PlayerEvents.RemoveRefreshed(new Action<LoadRequest>(OnPlayerRefreshed));
        Observers.LeaderChanged -= new Action<int>(OnLeaderChanged);
        PlayerEvents.RemoveCompleted(new Action<LoadRequest>(OnPlayerCompleted));
        ZoomEngine.RemoveZoomChangedHandler(new Action<ZoomState, float>(OnZoomChanged));
        HitEvents.RemoveTargetDamaged(new Action<int, int>(OnTargetDamaged));
    }

    private void OnZoomChanged(ZoomState state, float amount)
    {
        // Assumes the local player's effect exists. Otherwise _localRenderers is null and the
        // dictionary lookup throws KeyNotFoundException.
        if (state == ZoomState.ZoomedIn)
        {
            for (int i = 0; i < _localRenderers.Count; i++)
            {
                if (_localRenderers[i] != null)
                    _localRenderers[i].enabled = false;
            }
            // A negative trail time while zoomed in, one second when zoomed back out.
            _leaderEffects[TargetLock.GetLocalTargetId()].trailRend.time = -1f;
        }
        else
        {
            for (int i = 0; i < _localRenderers.Count; i++)
            {
                if (_localRenderers[i] != null)
                    _localRenderers[i].enabled = true;
            }
            _leaderEffects[TargetLock.GetLocalTargetId()].trailRend.time = 1f;
        }
    }

    private void OnLeaderChanged(int playerId)
    {
        // Repeated notices for the same leader are ignored. Example: leader 3 then 5 makes 3
        // previous, turns off 3's leader state and turns on 5's.
        if (_currentLeader != playerId)
        {
            if (_currentLeader >= 0)
            {
                _previousLeader = _currentLeader;
                // The old leader's effect is only touched while that player is still a registered
                // player target.
                if (IsPlayerRegistered(_previousLeader))
                    _leaderEffects[_previousLeader].SetLeader(false);
            }
            _currentLeader = playerId;
            // The indexer throws if the player has no entry. The null check covers a stored effect
            // whose component lookup returned null.
            if (_leaderEffects[playerId] != null)
                _leaderEffects[playerId].SetLeader(true);
        }
    }

    private bool IsPlayerRegistered(int playerId)
    {
        return TargetIndex.HasTarget(TargetType.Player, playerId);
    }

    private void OnTargetDamaged(int playerId, int damage)
    {
        // Any damage to the current leader stops its leader effect.
        if (_currentLeader == playerId && _leaderEffects[_currentLeader] != null)
            _leaderEffects[_currentLeader].StopLeaderFX();
    }

    private void OnPlayerCompleted(LoadRequest request)
    {
        // A demoted leader that has loaded again, and is not leader once more, loses its effect
        // immediately and stops being tracked.
        if (request.Id == _previousLeader && _previousLeader != _currentLeader)
        {
            _leaderEffects[_previousLeader].StopLeaderFXImmediately();
            _previousLeader = -1;
        }
        // The current leader's effect is restarted once its load completes.
        if (request.Id == _currentLeader)
            _leaderEffects[_currentLeader].RestartEffect();
    }

    private void OnPlayerRefreshed(LoadRequest request)
    {
        // Builds the effect, takes the player's machine id, and attaches the effect to that
        // machine's rigidbody at its center of mass with no extra rotation.
        GameObject effectObject = GameObjectFactory.Build(StringLookup.Lookup(1458825159));
        int machineId = TargetRegistry.GetTargetId(TargetType.Player, request.Id);
        Transform effectTransform = effectObject.transform;
        Rigidbody rigidbody = RigidbodyLookup.Get(TargetType.Player, machineId);
        effectTransform.parent = rigidbody.transform;
        effectTransform.localRotation = Quaternion.identity;
        effectTransform.localPosition = rigidbody.centerOfMass;
        _leaderEffects[request.Id] = effectObject.GetComponent<PitLeaderFX>();
        effectObject.SetActive(true);
        int playerId = request.Id;
        // Only the local player's renderers are cached, because only they are hidden on zoom.
        if (TargetLock.IsLocalTarget(TargetType.Player, playerId))
            _localRenderers = new FasterList<ParticleSystemRenderer>(_leaderEffects[playerId].GetComponentsInChildren<ParticleSystemRenderer>(true));
    }
}
