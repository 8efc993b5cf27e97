/*
 * Shows weapon hit effects and plays weapon sounds for player machines. Add caches each
 * PlayerNode4 by ID and by item descriptor, preallocates pooled particle objects, and subscribes
 * to its hit and weapon events; stunnable nodes get a stun handler; Remove undoes this. Hits
 * arrive either from those node events or through OnHit from the optional EventObserver, which
 * routes them by target type. Each Show method picks a prefab, takes an instance from the
 * GameObjectPool through a factory that builds from a shared prefab field, and places it; all but
 * the equalizer hit also post a sound on a pooled audio object. Extending and retracting a weapon
 * plays the blade animation and swaps looping sounds.
 */
using System;
using System.Collections.Generic;
using Simulation;
using Simulation.Hardware.Weapons;
using Svelto.Context;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using Svelto.Observer;
using UnityEngine;

sealed class WeaponFiredEngine : INodesEngine, IWaitForFrameworkDestruction
{
    /// <summary>
    /// The factories are created once and kept, so the pool gets the same delegates for Preallocate
    /// and Use. Each factory reads its prefab field at the moment the pool calls it, not when it is
    /// created.
    /// </summary>
    public WeaponFiredEngine()
    {
        _gameObjectAudioFactory = GameObjectAudioPool;
        _bulletFactory = CreateBulletParticles;
        _environmentHitFactory = CreateEnvironmentHitParticles;
        _teamBaseHitFactory = CreateTeamBaseHitParticles;
        _equalizerHitFactory = () => EffectPool.AddRecycleOnDisableForParticlesGO(_equalizerHitParticles, true, true);
    }

    /// <summary>
    /// OnHit is removed again in OnFrameworkDestroyed. The parameterless constructor leaves
    /// _hitObserver null, so that removal is skipped.
    /// </summary>
    public WeaponFiredEngine(EventObserver hitObserver) : this()
    {
        _hitObserver = hitObserver;
        _hitObserver.AddAction(new ObserverAction<SpawnDescriptor>(OnHit));
    }

    [Inject]
    internal GameObjectPool EffectPool { get; private set; }

    /// <summary>
    /// Lists the node types that Add and Remove handle; both methods branch on exactly these two.
    /// </summary>
    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(PlayerNode4), typeof(StunnableNode) };
    }

    public void Add(INode node)
    {
        if (node is PlayerNode4)
        {
            var machineNode = node as PlayerNode4;
            // Keeps the latest machine added for each descriptor. The enemy, team-base and
            // equalizer hit handlers look machines up here, and OnHit drops descriptors that are
            // absent.
            _cachedMachinesByItemId[machineNode.effects.itemDescriptor] = machineNode;
            // Runs before the machine is put into _cachedMachines and overwrites the shared prefab
            // fields from this machine.
            preallocateGOs(machineNode, machineNode.input.IsLocalPlayer());
            // Dictionary.Add throws if a node with the same ID is added again before it is
            // removed.
            _cachedMachines.Add(machineNode.ID, machineNode);

            var hitEvents = machineNode.physics;
            hitEvents.hitEnemy.subscribers += ShowEnemyHit;
            hitEvents.hitEnvironment.subscribers += ShowEnvironmentHit;
            hitEvents.hitProtonium.subscribers += ShowTeamBaseHit;
            hitEvents.hitEqualizer.subscribers += ShowEqualizerHit;

            var machineEvents = machineNode.weapons;
            // Both start and stop release the environment hit effect held for this machine ID.
            machineEvents.GetOnStart().subscribers += HideEnvironmentHit;
            machineEvents.GetOnStop().subscribers += HideEnvironmentHit;
            machineEvents.GetOnHit().subscribers += ExtendWeapon;
            machineEvents.GetOnReset().subscribers += RetractWeapon;

            // If the machine is already active when added, the weapon is extended at once instead
            // of waiting for its hit event.
            if (machineNode.movement.IsActive())
                ExtendWeapon(machineNode.weapons, machineNode.ID);
        }
        else if (node is StunnableNode)
        {
            var stunnableNode = node as StunnableNode;
            // Local and remote stun events share one handler.
            stunnableNode.stunComponent.machineStunned.subscribers += OnMachineStunned;
            stunnableNode.stunComponent.remoteMachineStunned.subscribers += OnMachineStunned;
        }
    }

    public void Remove(INode node)
    {
        if (node is PlayerNode4)
        {
            var machineNode = node as PlayerNode4;
            // The item-descriptor entry is moved to another machine with that descriptor, or
            // cleared, only while it still points at this machine.
            _cachedMachines.Remove(machineNode.ID);
            PlayerNode4 cachedByItem;
            if (_cachedMachinesByItemId.TryGetValue(machineNode.effects.itemDescriptor, out cachedByItem) && cachedByItem == machineNode)
            {
                _cachedMachinesByItemId.Remove(machineNode.effects.itemDescriptor);
                // Example: machines 1 and 2 share descriptor D, and the map points at 2. Removing
                // 2 first drops D; because 2 has already left _cachedMachines, the loop finds 1
                // and points D at it. Removing 1 instead leaves D pointing at 2.
                foreach (PlayerNode4 other in _cachedMachines.Values)
                {
                    if (other.effects.itemDescriptor.Equals(machineNode.effects.itemDescriptor))
                    {
                        _cachedMachinesByItemId[machineNode.effects.itemDescriptor] = other;
                        break;
                    }
                }
            }

            var hitEvents = machineNode.physics;
            hitEvents.hitEnemy.subscribers -= ShowEnemyHit;
            hitEvents.hitEnvironment.subscribers -= ShowEnvironmentHit;
            hitEvents.hitProtonium.subscribers -= ShowTeamBaseHit;
            hitEvents.hitEqualizer.subscribers -= ShowEqualizerHit;

            var machineEvents = machineNode.weapons;
            machineEvents.GetOnStart().subscribers -= HideEnvironmentHit;
            machineEvents.GetOnStop().subscribers -= HideEnvironmentHit;
            machineEvents.GetOnHit().subscribers -= ExtendWeapon;
            machineEvents.GetOnReset().subscribers -= RetractWeapon;
        }
        else if (node is StunnableNode)
        {
            var stunnableNode = node as StunnableNode;
            stunnableNode.stunComponent.machineStunned.subscribers -= OnMachineStunned;
            stunnableNode.stunComponent.remoteMachineStunned.subscribers -= OnMachineStunned;
        }
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        // Null when the engine was built with the parameterless constructor.
        if (_hitObserver != null)
            _hitObserver.RemoveAction(new ObserverAction<SpawnDescriptor>(OnHit));
    }

    /// <summary>
    /// Hits whose descriptor has no cached machine are dropped. An environment hit also needs
    /// BulletId to be a cached machine ID, because ShowEnvironmentHit indexes _cachedMachines with
    /// it. Equalizer-crystal and team-base hits also show the enemy-hit effect and sound. Other
    /// target types do nothing. The sender passed is null.
    /// </summary>
    void OnHit(ref SpawnDescriptor hit)
    {
        ItemDescriptor itemDescriptor = hit.descriptor;

        if (_cachedMachinesByItemId.ContainsKey(itemDescriptor))
        {
            switch (hit.TeamType)
            {
                case TargetType.Player:
                    ShowEnemyHit(null, hit);
                    break;
                case TargetType.Environment:
                    if (_cachedMachines.ContainsKey(hit.BulletId))
                        ShowEnvironmentHit(null, hit);
                    break;
                case TargetType.EqualizerCrystal:
                    ShowEqualizerHit(null, hit);
                    ShowEnemyHit(null, hit);
                    break;
                case TargetType.TeamBase:
                    ShowTeamBaseHit(null, hit);
                    ShowEnemyHit(null, hit);
                    break;
            }
        }
    }

    /// <summary>
    /// Every added machine overwrites the four shared prefab fields, so factories build from the
    /// most recent machine's prefabs until a Use method sets them again. Pool keys are prefab
    /// names. A local player uses the local, secondary and prefab_E variants; a remote player uses
    /// the others.
    /// </summary>
    void preallocateGOs(PlayerNode4 machine, bool isLocalPlayer)
    {
        GameModeType gameMode = WorldSwitchController.GetGameMode();

        if (gameMode == GameModeType.Normal)
        {
            if (isLocalPlayer)
                _teamBaseHitParticles = machine.inventory.GetLocalPrefab();
            else
                _teamBaseHitParticles = machine.inventory.GetRemotePrefab();
            // Normal mode only: one team-base effect and two equalizer effects are preallocated.
            EffectPool.Preallocate(_teamBaseHitParticles.name, 1, _teamBaseHitFactory);

            if (isLocalPlayer)
                _equalizerHitParticles = machine.stats.GetSecondaryObject();
            else
                _equalizerHitParticles = machine.stats.GetPrimaryObject();
            EffectPool.Preallocate(_equalizerHitParticles.name, 2, _equalizerHitFactory);
        }

        if (isLocalPlayer)
            _bulletParticles = machine.audio.prefab_E;
        else
            _bulletParticles = machine.audio.GetPrefab();
        _environmentHitParticles = machine.render.GetPrefab();

        EffectPool.Preallocate(_bulletParticles.name, 1, _bulletFactory);
        EffectPool.Preallocate(_environmentHitParticles.name, 1, _environmentHitFactory);
    }

    /// <summary>
    /// The hit's IsLocal flag picks prefab_E or GetPrefab for the particles. For sound: if the
    /// cached machine is the local player, its own event plays; otherwise a local hit marked
    /// SelfCollision plays audioEventHitMe; anything else plays audioEventEnemyHitOther.
    /// </summary>
    void ShowEnemyHit(HitEvents sender, SpawnDescriptor hit)
    {
        // The indexer throws when the descriptor has no cached machine; OnHit checks for this
        // before calling.
        var machine = _cachedMachinesByItemId[hit.descriptor];
        var isLocal = hit.IsLocal;

        GameObject prefab;
        if (isLocal)
            prefab = machine.audio.prefab_E;
        else
            prefab = machine.audio.GetPrefab();

        SetParticlesAt(UseBulletParticles(prefab), hit.Position, hit.Velocity);

        if (machine.input.IsLocalPlayer())
            PlayAudio(machine.audio.GetEventName(), hit.Position);
        else if (isLocal && hit.SelfCollision)
            PlayAudio(machine.audio.audioEventHitMe, hit.Position);
        else
            PlayAudio(machine.audio.audioEventEnemyHitOther, hit.Position);
    }

    /// <summary>
    /// Keeps one environment-hit object per machine ID. The first hit takes one from the pool and
    /// activates it. Later hits only move it and reparent it, until HideEnvironmentHit releases it
    /// on weapon start or stop. The sound plays on every hit.
    /// </summary>
    void ShowEnvironmentHit(HitEvents sender, SpawnDescriptor hit)
    {
        var machine = _cachedMachines[hit.BulletId];

        if (_locationReseter.ContainsKey(hit.BulletId) == false)
        {
            var prefab = machine.render.GetPrefab();
            var newLocationReseter = UseEnvironmentHitParticles(prefab);
            _locationReseter[hit.BulletId] = newLocationReseter;
            _locationReseter[hit.BulletId].SetActive(true);
        }

        _locationReseter[hit.BulletId].transform.position = hit.Position;
        // Setting the parent after the position keeps the world hit point, and the effect then
        // moves with the machine's network transform.
        _locationReseter[hit.BulletId].transform.parent = machine.network.Transform;

        PlayAudio(machine.render.GetEventName(), hit.Position);
    }

    void ShowTeamBaseHit(HitEvents sender, SpawnDescriptor hit)
    {
        var machine = _cachedMachinesByItemId[hit.descriptor];

        GameObject prefab;
        if (hit.IsLocal)
            prefab = machine.inventory.GetLocalPrefab();
        else
            prefab = machine.inventory.GetRemotePrefab();

        SetParticlesAt(UseTeamBaseHitParticles(prefab), hit.Position, hit.Velocity);

        PlayAudio(machine.render.GetEventName(), hit.Position);
    }

    void ShowEqualizerHit(HitEvents sender, SpawnDescriptor hit)
    {
        var machine = _cachedMachinesByItemId[hit.descriptor];

        GameObject prefab;
        if (hit.IsLocal)
            prefab = machine.stats.GetSecondaryObject();
        else
            prefab = machine.stats.GetPrimaryObject();

        SetParticlesAt(UseEqualizerHitParticles(prefab), hit.Position, hit.Velocity);
    }

    /// <summary>
    /// Plays the blade animation forward, stops the retracted loop, and starts the extended loop
    /// and the weapon clip on the machine's object. It then marks the weapon active so
    /// RetractWeapon will act. There is no check against extending twice.
    /// </summary>
    void ExtendWeapon(MachineEvents machineEvents, int machineId)
    {
        var machine = _cachedMachines[machineId];
        PlayWeaponAnimation(machineEvents, machineId, machineEvents.GetAnimation(), true);

        Fabric.EventManager.Instance.PostEvent(machine.targeting.GetRetractedLoopEvent(), Fabric.EventAction.StopSound, null, machine.identity.GetGameObject());
        Fabric.EventManager.Instance.PostEvent(machine.damage.GetExtendedLoopEvent(), Fabric.EventAction.PlaySound, null, machine.identity.GetGameObject());
        Fabric.EventManager.Instance.PostEvent(machineEvents.GetClipName(), Fabric.EventAction.PlaySound, null, machine.identity.GetGameObject());

        machineEvents.SetIsActive(true);
    }

    void RetractWeapon(MachineEvents machineEvents, int machineId)
    {
        // Retracting acts only from the active state, so a reset on a weapon that is already
        // retracted posts no sounds.
        if (machineEvents.GetIsActive())
        {
            var machine = _cachedMachines[machineId];
            PlayWeaponAnimation(machineEvents, machineId, machineEvents.GetAnimation(), false);

            Fabric.EventManager.Instance.PostEvent(machine.damage.GetExtendedLoopEvent(), Fabric.EventAction.StopSound, null, machine.identity.GetGameObject());
            Fabric.EventManager.Instance.PostEvent(machineEvents.GetClipName(), Fabric.EventAction.StopSound, null, machine.identity.GetGameObject());
            Fabric.EventManager.Instance.PostEvent(machine.targeting.GetRetractedLoopEvent(), Fabric.EventAction.PlaySound, null, machine.identity.GetGameObject());

            machineEvents.SetIsActive(false);
        }
    }

    /// <summary>
    /// Matches on the input component's machine ID, not on the dictionary key, and updates every
    /// cached node that matches. The blade parent is hidden while stunned and shown otherwise.
    /// </summary>
    void OnMachineStunned(IMachineStunComponent stunComponent, int machineId)
    {
        foreach (KeyValuePair<int, PlayerNode4> pair in _cachedMachines)
        {
            var machine = pair.Value;
            if (machine.input.GetMachineId() == machineId)
                machine.timer.teslaBladesParentGameObject.SetActive(!stunComponent.stunned);
        }
    }

    /// <summary>
    /// Speed 1 plays the clip forward and -1 plays it backward. If the animation is already
    /// playing, only the direction flips, so it reverses from its current time. Otherwise time
    /// starts at 0 to extend, or at the clip length to retract, so the reversed clip runs from its
    /// end.
    /// </summary>
    void PlayWeaponAnimation(MachineEvents machineEvents, int machineId, Animation animation, bool extend)
    {
        AnimationState animationState = animation[StringLookup.Lookup(1458819772)];

        if (animation.isPlaying)
        {
            animationState.speed = extend ? 1 : -1;
        }
        else
        {
            animationState.speed = extend ? 1 : -1;
            animationState.time = extend ? 0f : animation[StringLookup.Lookup(1458819772)].length;
            animation.Play();
        }
    }

    /// <summary>
    /// The entry is removed before the object is deactivated, so the next environment hit for this
    /// ID takes a new object from the pool.
    /// </summary>
    void HideEnvironmentHit(MachineEvents machineEvents, int machineId)
    {
        if (_locationReseter.ContainsKey(machineId))
        {
            var locationReseter = _locationReseter[machineId];
            _locationReseter.Remove(machineId);
            locationReseter.SetActive(false);
        }
    }

    /// <summary>
    /// Objects the pool returns as null are skipped. Example: at position (1,2,3) with velocity
    /// (0,0,5), the effect looks at (1,2,8), pointing along the direction of travel.
    /// </summary>
    void SetParticlesAt(GameObject particlesGameObject, Vector3 position, Vector3 forward)
    {
        if (particlesGameObject != null)
        {
            particlesGameObject.transform.position = position;
            particlesGameObject.transform.LookAt(particlesGameObject.transform.position + forward);
            particlesGameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Each Use method stores the chosen prefab in its shared field before calling the pool,
    /// because the pool may call the factory, which builds from that field. The prefab's name is
    /// the pool key.
    /// </summary>
    GameObject UseBulletParticles(GameObject prefab)
    {
        _bulletParticles = prefab;
        return EffectPool.Use(_bulletParticles.name, _bulletFactory);
    }

    GameObject CreateBulletParticles()
    {
        return EffectPool.AddRecycleOnDisableForParticlesGO(_bulletParticles, true, true);
    }

    GameObject UseEqualizerHitParticles(GameObject prefab)
    {
        _equalizerHitParticles = prefab;
        return EffectPool.Use(_equalizerHitParticles.name, _equalizerHitFactory);
    }

    GameObject UseEnvironmentHitParticles(GameObject prefab)
    {
        _environmentHitParticles = prefab;
        return EffectPool.Use(_environmentHitParticles.name, _environmentHitFactory);
    }

    GameObject CreateEnvironmentHitParticles()
    {
        return EffectPool.AddRecycleOnDisableForParticlesGO(_environmentHitParticles, true, true);
    }

    GameObject UseTeamBaseHitParticles(GameObject prefab)
    {
        _teamBaseHitParticles = prefab;
        return EffectPool.Use(_teamBaseHitParticles.name, _teamBaseHitFactory);
    }

    GameObject CreateTeamBaseHitParticles()
    {
        return EffectPool.AddRecycleOnDisableForParticlesGO(_teamBaseHitParticles, true, true);
    }

    /// <summary>
    /// PlayAudio uses this factory under pool key 1, which is separate from the name-keyed particle
    /// pools.
    /// </summary>
    GameObject GameObjectAudioPool()
    {
        return EffectPool.AddRecycleOnDisableForAudio();
    }

    /// <summary>
    /// Takes a pooled audio object, activates it, moves it to the hit position and posts the event
    /// on it, so the sound comes from that point.
    /// </summary>
    void PlayAudio(string audio, Vector3 position)
    {
        var go = EffectPool.Use(1, _gameObjectAudioFactory);
        go.SetActive(true);

        go.transform.position = position;

        Fabric.EventManager.Instance.PostEvent(audio, Fabric.EventAction.PlaySound, null, go);
    }

    private readonly Func<GameObject> _gameObjectAudioFactory;
    private readonly Func<GameObject> _bulletFactory;
    private readonly Func<GameObject> _environmentHitFactory;
    private readonly Func<GameObject> _teamBaseHitFactory;
    private readonly Func<GameObject> _equalizerHitFactory;

    private GameObject _bulletParticles;
    private GameObject _environmentHitParticles;
    private GameObject _teamBaseHitParticles;
    private GameObject _equalizerHitParticles;

    private EventObserver _hitObserver;

    /// <summary>
    /// Holds the environment-hit object for each machine ID, present from the first environment hit
    /// until the next weapon start or stop.
    /// </summary>
    private Dictionary<int, GameObject> _locationReseter = new Dictionary<int, GameObject>();
    private Dictionary<int, PlayerNode4> _cachedMachines = new Dictionary<int, PlayerNode4>();
    private Dictionary<ItemDescriptor, PlayerNode4> _cachedMachinesByItemId = new Dictionary<ItemDescriptor, PlayerNode4>();
}
