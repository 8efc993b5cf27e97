/*
 * Spawns pooled hit particles and positional hit sounds for projectile weapons. Add records each
 * VehicleNode4 by item descriptor and preallocates two instances per hit effect, using prefabs
 * chosen by whether the owner is an enemy. For local or spectated owners it also subscribes the
 * six hit handlers to the node's HitEvents. Remote hits arrive through OnRemoteHit, which maps the
 * target type onto the same handlers. Each handler stores its chosen prefab in a shared field
 * before asking the pool, so the factory delegate that reads that field builds from the right
 * prefab. It then positions the effect and, for some hit kinds, plays audio on a pooled object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Fabric;
using Simulation.Hardware.Weapons;
using Svelto.Context;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using Svelto.Observer;
using UnityEngine;
using Utility;

internal sealed class ProjectileEffectsEngine : INodesEngine, IWaitForFrameworkDestruction, INodeEngine, IEngine
{
    [Inject]
    internal GameObjectPool EffectPool
    {
        get
        {
            return _effectPool;
        }
        private set
        {
            _effectPool = value;
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private GameObjectPool _effectPool;
    /// <summary>
    /// These factories are bound once and passed to every Preallocate and Use call. They read the
    /// prefab fields when invoked, not when bound, so the next instance built follows whatever the
    /// field holds at that moment.
    /// </summary>
    private readonly Func<GameObject> _createAudioSource;
    private readonly Func<GameObject> _createEnemyHitEffect;
    private readonly Func<GameObject> _createSelfHitEffect;
    private readonly Func<GameObject> _createEnvironmentHitEffect;
    private readonly Func<GameObject> _createProtoniumHitEffect;
    private readonly Func<GameObject> _createShieldHitEffect;
    private readonly Func<GameObject> _createEqualizerHitEffect;
    /// <summary>
    /// Maps each item descriptor to its weapon node. Every hit handler indexes this map directly,
    /// so OnRemoteHit checks ContainsKey before routing a hit.
    /// </summary>
    private Dictionary<ItemDescriptor, VehicleNode4> _weaponsByItem = new Dictionary<ItemDescriptor, VehicleNode4>();
    /// <summary>
    /// Each field holds the last prefab used or preallocated for one hit kind. All weapon nodes
    /// share these fields, and every Preallocate and Use overwrites them, because they are the
    /// input the factory delegates read.
    /// </summary>
    private GameObject _enemyHitPrefab;
    private GameObject _selfHitPrefab;
    private GameObject _environmentHitPrefab;
    private GameObject _protoniumHitPrefab;
    private GameObject _equalizerHitPrefab;
    private GameObject _shieldHitPrefab;
    private EventObserver _spawnObserver;

    public ProjectileEffectsEngine()
    {
        _createAudioSource = CreateAudioSource;
        _createEnvironmentHitEffect = CreateEnvironmentHitEffect;
        _createEnemyHitEffect = CreateEnemyHitEffect;
        _createSelfHitEffect = () => EffectPool.AddRecycleOnDisableForParticlesGO(_selfHitPrefab, true, true);
        _createProtoniumHitEffect = CreateProtoniumHitEffect;
        _createShieldHitEffect = CreateShieldHitEffect;
        _createEqualizerHitEffect = () => EffectPool.AddRecycleOnDisableForParticlesGO(_equalizerHitPrefab, true, true);
    }

    /// <summary>
    /// Does the same work as the parameterless constructor and also registers OnRemoteHit on the
    /// spawn observer. OnFrameworkDestroyed removes that registration, and an engine built without
    /// an observer skips the removal.
    /// </summary>
    public ProjectileEffectsEngine(EventObserver observer)
        : this()
    {
        _spawnObserver = observer;
        _spawnObserver.AddAction(OnRemoteHit);
    }

    public Type[] AcceptedNodes()
    {
        return new Type[1] { typeof(VehicleNode4) };
    }

    /// <summary>
    /// The weapon is recorded and its effects preallocated even when its owner is remote, so
    /// OnRemoteHit can still show hits for it. Only local or spectated owners get direct HitEvents
    /// subscriptions, and a later node with the same descriptor replaces the earlier one in the
    /// map.
    /// </summary>
    public void Add(INode node)
    {
        VehicleNode4 vehicleNode = node as VehicleNode4;
        _weaponsByItem[vehicleNode.weapon.itemDescriptor] = vehicleNode;
        PreallocateEffects(vehicleNode, vehicleNode.ownerNode.IsEnemy());
        if (vehicleNode.ownerNode.IsLocal() || vehicleNode.ownerNode.IsSpectated())
        {
            HitEvents hitEvents = vehicleNode.movement;
            hitEvents.hitEnemy.subscribers += OnHitEnemy;
            hitEvents.hitSelf.subscribers += OnHitSelf;
            hitEvents.hitEnvironment.subscribers += OnHitEnvironment;
            hitEvents.hitProtonium.subscribers += OnHitProtonium;
            hitEvents.hitFusionShield.subscribers += OnHitFusionShield;
            hitEvents.hitEqualizer.subscribers += OnHitEqualizer;
        }
    }

    /// <summary>
    /// Uses the same local-or-spectated test as Add, so it undoes Add's subscriptions as long as
    /// the owner's status has not changed in between.
    /// </summary>
    public void Remove(INode node)
    {
        VehicleNode4 vehicleNode = node as VehicleNode4;
        if (vehicleNode.ownerNode.IsLocal() || vehicleNode.ownerNode.IsSpectated())
        {
            HitEvents hitEvents = vehicleNode.movement;
            hitEvents.hitEnemy.subscribers -= OnHitEnemy;
            hitEvents.hitSelf.subscribers -= OnHitSelf;
            hitEvents.hitEnvironment.subscribers -= OnHitEnvironment;
            hitEvents.hitProtonium.subscribers -= OnHitProtonium;
            hitEvents.hitFusionShield.subscribers -= OnHitFusionShield;
            hitEvents.hitEqualizer.subscribers -= OnHitEqualizer;
        }
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        if (_spawnObserver != null)
            _spawnObserver.RemoveAction(OnRemoteHit);
    }

    /// <summary>
    /// Routes by target type. Melee hits on players or equalizer crystals use the self-hit effect,
    /// and other player hits use the enemy effect. Environment, fusion shield and team base hits go
    /// to their own handlers, and other types do nothing. The sender is null because no HitEvents
    /// instance raised the hit.
    /// </summary>
    private void OnRemoteHit(ref SpawnDescriptor hit)
    {
        ItemDescriptor itemDescriptor = hit.descriptor;
        if (_weaponsByItem.ContainsKey(itemDescriptor))
        {
            switch (hit.TeamType)
            {
                case TargetType.Player:
                    if (hit.IsMelee)
                    {
                        OnHitSelf(null, hit);
                    }
                    else
                    {
                        OnHitEnemy(null, hit);
                    }
                    break;
                case TargetType.Environment:
                    OnHitEnvironment(null, hit);
                    break;
                case TargetType.FusionShield:
                    OnHitFusionShield(null, hit);
                    break;
                case TargetType.TeamBase:
                    OnHitProtonium(null, hit);
                    break;
                case TargetType.EqualizerCrystal:
                    if (hit.IsMelee)
                    {
                        OnHitSelf(null, hit);
                    }
                    else
                    {
                        OnHitEqualizer(null, hit);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Chooses own or enemy prefabs by isEnemy and preallocates two of each under the prefab name,
    /// plus one audio object under key 1. Each field is set before its Preallocate call because the
    /// factory reads it; reversing the order would build from the previous weapon's prefab.
    /// </summary>
    private void PreallocateEffects(VehicleNode4 vehicleNode, bool isEnemy)
    {
        // Protonium and equalizer effects exist only in the Normal mode, so other modes skip
        // that pool.
        if (WorldSwitchController.GetGameMode() == GameModeType.Normal)
        {
            _protoniumHitPrefab = ((!isEnemy) ? vehicleNode.inventoryData.GetPrefab() : vehicleNode.inventoryData.GetEnemyPrefab());
            EffectPool.Preallocate(_protoniumHitPrefab.name, 2, _createProtoniumHitEffect);
            _equalizerHitPrefab = ((!isEnemy) ? vehicleNode.movementData.GetPrimaryObject() : vehicleNode.movementData.GetSecondaryObject());
            EffectPool.Preallocate(_equalizerHitPrefab.name, 2, _createEqualizerHitEffect);
        }
        if (isEnemy)
        {
            _enemyHitPrefab = vehicleNode.ownershipData.prefab_E;
            _shieldHitPrefab = vehicleNode.inventoryComponent.GetEnemyPrefab();
        }
        else
        {
            _enemyHitPrefab = vehicleNode.ownershipData.GetPrefab();
            _shieldHitPrefab = vehicleNode.inventoryComponent.GetPrefab();
        }
        _environmentHitPrefab = vehicleNode.visibilityData.GetPrefab();
        _selfHitPrefab = vehicleNode.visualComponent.GetTargetObject();
        EffectPool.Preallocate(_enemyHitPrefab.name, 2, _createEnemyHitEffect);
        EffectPool.Preallocate(_shieldHitPrefab.name, 2, _createShieldHitEffect);
        EffectPool.Preallocate(_environmentHitPrefab.name, 2, _createEnvironmentHitEffect);
        EffectPool.Preallocate(_selfHitPrefab.name, 2, _createSelfHitEffect);
        EffectPool.Preallocate(1, 1, _createAudioSource);
    }

    /// <summary>
    /// Here hit.IsLocal, not the node's owner, selects prefab_E over the own prefab. Audio plays
    /// only for IsBlank hits: the homing-missile event comes first, then the hit-me event when
    /// isEnemy and SelfCollision are both set, and otherwise the enemy-hit-other event.
    /// </summary>
    private void OnHitEnemy(HitEvents sender, SpawnDescriptor hit)
    {
        VehicleNode4 vehicleNode = _weaponsByItem[hit.descriptor];
        bool isEnemy = hit.IsLocal;
        GameObject prefab = ((!isEnemy) ? vehicleNode.ownershipData.GetPrefab() : vehicleNode.ownershipData.prefab_E);
        GameObject effect = UseEnemyHitEffect(prefab);
        PlaceEffect(effect, hit.Position, hit.Rotation);
        if (hit.IsBlank)
        {
            if (hit.IsHomingMissile)
            {
                PlayHitAudio(vehicleNode.ownershipData.GetEventName(), hit.Position);
            }
            else if (isEnemy && hit.SelfCollision)
            {
                PlayHitAudio(vehicleNode.ownershipData.audioEventHitMe, hit.Position);
            }
            else
            {
                PlayHitAudio(vehicleNode.ownershipData.audioEventEnemyHitOther, hit.Position);
            }
        }
    }

    /// <summary>
    /// The self hit has a single prefab and audio label per weapon, with no variant by side.
    /// </summary>
    private void OnHitSelf(HitEvents sender, SpawnDescriptor hit)
    {
        VehicleNode4 vehicleNode = _weaponsByItem[hit.descriptor];
        GameObject prefab = vehicleNode.visualComponent.GetTargetObject();
        GameObject effect = UseSelfHitEffect(prefab);
        PlaceEffect(effect, hit.Position, hit.Rotation);
        if (hit.IsBlank)
        {
            string text = vehicleNode.visualComponent.GetTargetLabel();
            PlayHitAudio(text, hit.Position);
        }
    }

    private void OnHitEnvironment(HitEvents sender, SpawnDescriptor hit)
    {
        VehicleNode4 vehicleNode = _weaponsByItem[hit.descriptor];
        GameObject prefab = vehicleNode.visibilityData.GetPrefab();
        GameObject effect = UseEnvironmentHitEffect(prefab);
        PlaceEffect(effect, hit.Position, hit.Rotation);
        if (hit.IsBlank)
        {
            string text = vehicleNode.visibilityData.GetEventName();
            PlayHitAudio(text, hit.Position);
        }
    }

    /// <summary>
    /// Protonium and equalizer hits pick their variant by hit.IsLocal and play particles only,
    /// never audio.
    /// </summary>
    private void OnHitProtonium(HitEvents sender, SpawnDescriptor hit)
    {
        VehicleNode4 vehicleNode = _weaponsByItem[hit.descriptor];
        bool isEnemy = hit.IsLocal;
        GameObject prefab = ((!isEnemy) ? vehicleNode.inventoryData.GetPrefab() : vehicleNode.inventoryData.GetEnemyPrefab());
        GameObject effect = UseProtoniumHitEffect(prefab);
        PlaceEffect(effect, hit.Position, hit.Rotation);
    }

    private void OnHitEqualizer(HitEvents sender, SpawnDescriptor hit)
    {
        VehicleNode4 vehicleNode = _weaponsByItem[hit.descriptor];
        bool isEnemy = hit.IsLocal;
        GameObject prefab = ((!isEnemy) ? vehicleNode.movementData.GetPrimaryObject() : vehicleNode.movementData.GetSecondaryObject());
        GameObject effect = UseEqualizerHitEffect(prefab);
        PlaceEffect(effect, hit.Position, hit.Rotation);
    }

    /// <summary>
    /// Shield hits pick their variant by hit.IsLocal and play the inventory component's audio event
    /// for IsBlank hits.
    /// </summary>
    private void OnHitFusionShield(HitEvents sender, SpawnDescriptor hit)
    {
        VehicleNode4 vehicleNode = _weaponsByItem[hit.descriptor];
        bool isEnemy = hit.IsLocal;
        GameObject prefab = ((!isEnemy) ? vehicleNode.inventoryComponent.GetPrefab() : vehicleNode.inventoryComponent.GetEnemyPrefab());
        GameObject effect = UseShieldHitEffect(prefab);
        PlaceEffect(effect, hit.Position, hit.Rotation);
        if (hit.IsBlank)
        {
            string text = vehicleNode.inventoryComponent.GetAudioEvent();
            PlayHitAudio(text, hit.Position);
        }
    }

    /// <summary>
    /// A null from the pool is skipped, so that hit shows no particles.
    /// </summary>
    private void PlaceEffect(GameObject effect, Vector3 position, Quaternion rotation)
    {
        if (effect != null)
        {
            effect.SetActive(true);
            effect.transform.position = position;
            effect.transform.rotation = rotation;
        }
    }

    /// <summary>
    /// A null or empty event name plays nothing and takes no pooled object. Otherwise the key-1
    /// audio object is activated at the hit position and passed to PostEvent as the event's game
    /// object.
    /// </summary>
    private void PlayHitAudio(string audioEvent, Vector3 position)
    {
        if (!string.IsNullOrEmpty(audioEvent))
        {
            GameObject gameObject = EffectPool.Use(1, _createAudioSource);
            gameObject.SetActive(true);
            gameObject.transform.position = position;
            EventManager.Instance.PostEvent(audioEvent, EventAction.PlaySound, null, gameObject);
        }
    }

    /// <summary>
    /// Each Use helper stores the prefab first, so any instance the pool builds for this name comes
    /// from the same prefab whose name is the key.
    /// </summary>
    private GameObject UseEnemyHitEffect(GameObject prefab)
    {
        _enemyHitPrefab = prefab;
        return EffectPool.Use(_enemyHitPrefab.name, _createEnemyHitEffect);
    }

    private GameObject UseEnvironmentHitEffect(GameObject prefab)
    {
        _environmentHitPrefab = prefab;
        return EffectPool.Use(_environmentHitPrefab.name, _createEnvironmentHitEffect);
    }

    private GameObject UseSelfHitEffect(GameObject prefab)
    {
        _selfHitPrefab = prefab;
        return EffectPool.Use(_selfHitPrefab.name, _createSelfHitEffect);
    }

    private GameObject UseProtoniumHitEffect(GameObject prefab)
    {
        _protoniumHitPrefab = prefab;
        return EffectPool.Use(_protoniumHitPrefab.name, _createProtoniumHitEffect);
    }

    private GameObject UseShieldHitEffect(GameObject prefab)
    {
        _shieldHitPrefab = prefab;
        return EffectPool.Use(_shieldHitPrefab.name, _createShieldHitEffect);
    }

    private GameObject UseEqualizerHitEffect(GameObject prefab)
    {
        _equalizerHitPrefab = prefab;
        return EffectPool.Use(_equalizerHitPrefab.name, _createEqualizerHitEffect);
    }

    /// <summary>
    /// Factory for the key-1 audio pool; unlike the particle factories, it reads no prefab field.
    /// </summary>
    private GameObject CreateAudioSource()
    {
        return EffectPool.AddRecycleOnDisableForAudio();
    }

    private GameObject CreateEnvironmentHitEffect()
    {
        return EffectPool.AddRecycleOnDisableForParticlesGO(_environmentHitPrefab, true, true);
    }

    private GameObject CreateEnemyHitEffect()
    {
        return EffectPool.AddRecycleOnDisableForParticlesGO(_enemyHitPrefab, true, true);
    }

    private GameObject CreateProtoniumHitEffect()
    {
        return EffectPool.AddRecycleOnDisableForParticlesGO(_protoniumHitPrefab, true, true);
    }

    private GameObject CreateShieldHitEffect()
    {
        return EffectPool.AddRecycleOnDisableForParticlesGO(_shieldHitPrefab, true, true);
    }
}
