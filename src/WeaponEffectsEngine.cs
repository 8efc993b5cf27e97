/*
 * Spawns pooled particle and audio effects where weapon shots land. Each BuildNode added is
 * indexed by its item descriptor and has its hit prefabs preallocated in the GameObjectPool, and
 * player or AI weapons have their HitEvents wired to the OnHit handlers; hits from an
 * EventObserver are routed by target type to the same handlers. Each handler finds the node by
 * descriptor, picks local or remote prefab variants, takes instances from the pool, places them at
 * the hit pose and, for blank hits, posts a Fabric sound. The template fields are shared state
 * that must be set before the pool may call the matching factory.
 */
using System;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using Simulation.Hardware.Weapons;
using UnityEngine;

sealed class WeaponEffectsEngine : INodesEngine, IWaitForFrameworkDestruction
{
    /// <summary>
    /// Built once in the constructor so every pool call reuses the same delegate instance; each
    /// factory clones whichever template field is current when the pool invokes it.
    /// </summary>
    readonly Func<GameObject> _audioSourceFactory;
    readonly Func<GameObject> _environmentHitFactory;
    readonly Func<GameObject> _fusionShieldHitFactory;
    readonly Func<GameObject> _protoniumHitFactory;
    readonly Func<GameObject> _selfHitFactory;
    readonly Func<GameObject> _enemyHitFactory;
    readonly Func<GameObject> _secondaryHitFactory;
    readonly Func<GameObject> _equalizerHitFactory;

    /// <summary>
    /// Current template per effect kind; Preallocate and the Use methods overwrite these just
    /// before handing the matching factory to the pool.
    /// </summary>
    GameObject _environmentHitTemplate;
    GameObject _fusionShieldHitTemplate;
    GameObject _protoniumHitTemplate;
    GameObject _selfHitTemplate;
    GameObject _enemyHitTemplate;
    GameObject _secondaryHitTemplate;
    GameObject _equalizerHitTemplate;

    EventObserver _hitObserver;

    /// <summary>
    /// One node per item descriptor; a later node with the same descriptor replaces the earlier
    /// entry.
    /// </summary>
    Dictionary<ItemDescriptor, BuildNode> _nodes = new Dictionary<ItemDescriptor, BuildNode>();

    public WeaponEffectsEngine()
    {
        _audioSourceFactory    = CreateAudioSource;
        _environmentHitFactory = CreateEnvironmentHitEffect;
        _enemyHitFactory       = CreateEnemyHitEffect;
        // These lambdas read the template field when called, not when created, just like the
        // method-group factories.
        _selfHitFactory        = () => Pool.AddRecycleOnDisableForParticlesGO(_selfHitTemplate, true, true);
        _protoniumHitFactory   = CreateProtoniumHitEffect;
        _equalizerHitFactory   = () => Pool.AddRecycleOnDisableForParticlesGO(_equalizerHitTemplate, true, true);
        _fusionShieldHitFactory = CreateFusionShieldHitEffect;
        _secondaryHitFactory   = CreateSecondaryHitEffect;
    }

    /// <summary>
    /// Used when hits also arrive through an observer; OnFrameworkDestroyed undoes the
    /// registration.
    /// </summary>
    public WeaponEffectsEngine(EventObserver hitObserver) : this()
    {
        _hitObserver = hitObserver;
        _hitObserver.AddAction(OnHitObserved);
    }

    /// <summary>
    /// Injected after construction, so the pool calls in Add and the hit handlers need injection to
    /// have run first.
    /// </summary>
    [Inject]
    internal GameObjectPool Pool { get; private set; }

    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(BuildNode) };
    }

    /// <summary>
    /// The cast expects a BuildNode, the only type AcceptedNodes declares; any other node gives
    /// null and fails on the next line.
    /// </summary>
    public void Add(INode obj)
    {
        var node = obj as BuildNode;

        _nodes[node.itemHolder.itemDescriptor] = node;

        // IsLocal selects the local prefab variants for this weapon's pools.
        Preallocate(node, node.weaponConfig.IsLocal());

        // Only player and AI weapons get handlers; Remove tests the same condition so each += has
        // a matching -=.
        if (node.weaponConfig.IsPlayer() || node.weaponConfig.IsAI())
        {
            HitEvents events = node.health;
            events.hitEnemy.subscribers        += OnHitEnemy;
            events.hitSelf.subscribers         += OnHitSelf;
            events.hitEnvironment.subscribers  += OnHitEnvironment;
            events.hitProtonium.subscribers    += OnHitProtonium;
            events.hitFusionShield.subscribers += OnHitFusionShield;
            events.hitEqualizer.subscribers    += OnHitEqualizer;
        }
    }

    /// <summary>
    /// Mirrors the subscriptions made in Add, so this node's HitEvents stop reaching the handlers.
    /// </summary>
    public void Remove(INode obj)
    {
        var node = obj as BuildNode;

        if (node.weaponConfig.IsPlayer() || node.weaponConfig.IsAI())
        {
            HitEvents events = node.health;
            events.hitEnemy.subscribers        -= OnHitEnemy;
            events.hitSelf.subscribers         -= OnHitSelf;
            events.hitEnvironment.subscribers  -= OnHitEnvironment;
            events.hitProtonium.subscribers    -= OnHitProtonium;
            events.hitFusionShield.subscribers -= OnHitFusionShield;
            events.hitEqualizer.subscribers    -= OnHitEqualizer;
        }
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        // Null when the parameterless constructor was used, in which case nothing was registered.
        if (_hitObserver != null)
            _hitObserver.RemoveAction(OnHitObserved);
    }

    /// <summary>
    /// Observer path: hits whose descriptor has no node are dropped, and target types missing from
    /// the switch produce no effect. The events argument is null because the handlers ignore it.
    /// </summary>
    void OnHitObserved(ref SpawnDescriptor hitData)
    {
        ItemDescriptor itemDescriptor = hitData.descriptor;

        if (_nodes.ContainsKey(itemDescriptor))
        {
            switch (hitData.TeamType)
            {
                case TargetType.Player:
                    // Melee hits on a player or an equalizer crystal use the self-hit effect
                    // instead of the target's own effect.
                    if (hitData.IsMelee)
                        OnHitSelf(null, hitData);
                    else
                        OnHitEnemy(null, hitData);
                    break;
                case TargetType.Environment:
                    OnHitEnvironment(null, hitData);
                    break;
                case TargetType.FusionShield:
                    OnHitFusionShield(null, hitData);
                    break;
                case TargetType.TeamBase:
                    OnHitProtonium(null, hitData);
                    break;
                case TargetType.EqualizerCrystal:
                    if (hitData.IsMelee)
                        OnHitSelf(null, hitData);
                    else
                        OnHitEqualizer(null, hitData);
                    break;
            }
        }
    }

    /// <summary>
    /// Sets each template and asks the pool for 20 instances under that template's name, plus 20
    /// audio objects under the integer key 1. For a local weapon the enemy pool is keyed by
    /// ownership.prefab_E's name and the secondary pool by input.GetSecondObject()'s name; a remote
    /// weapon uses GetPrefab() and GetFirstObject().
    /// </summary>
    void Preallocate(BuildNode node, bool isLocal)
    {
        GameModeType gameMode = WorldSwitchController.GetGameMode();

        // Protonium and equalizer effects are pooled only in the Normal mode. In other modes
        // their pools fill on first use.
        if (gameMode == GameModeType.Normal)
        {
            _protoniumHitTemplate = isLocal ? node.inventory.GetLocalPrefab() : node.inventory.GetPrefab();
            Pool.Preallocate(_protoniumHitTemplate.name, 20, _protoniumHitFactory);

            _equalizerHitTemplate = isLocal ? node.movement.GetSecondaryObject() : node.movement.GetPrimaryObject();
            Pool.Preallocate(_equalizerHitTemplate.name, 20, _equalizerHitFactory);
        }

        if (isLocal)
        {
            _enemyHitTemplate        = node.ownership.prefab_E;
            _fusionShieldHitTemplate = node.rendering.GetLocalPrefab();
            _secondaryHitTemplate    = node.input.GetSecondObject();
        }
        else
        {
            _enemyHitTemplate        = node.ownership.GetPrefab();
            _fusionShieldHitTemplate = node.rendering.GetPrefab();
            _secondaryHitTemplate    = node.input.GetFirstObject();
        }

        // Environment and self-hit templates have no local variant.
        _environmentHitTemplate = node.visibility.GetPrefab();
        _selfHitTemplate        = node.visual.GetTargetObject();

        Pool.Preallocate(_enemyHitTemplate.name,        20, _enemyHitFactory);
        Pool.Preallocate(_fusionShieldHitTemplate.name, 20, _fusionShieldHitFactory);
        Pool.Preallocate(_environmentHitTemplate.name,  20, _environmentHitFactory);
        Pool.Preallocate(_selfHitTemplate.name,         20, _selfHitFactory);
        Pool.Preallocate(_secondaryHitTemplate.name,    20, _secondaryHitFactory);
        // All audio objects share one pool keyed by 1, which PlayAudio also draws from.
        Pool.Preallocate(1, 20, _audioSourceFactory);
    }

    /// <summary>
    /// Indexes _nodes directly, so a hit for a descriptor that was never added throws
    /// KeyNotFoundException; the other handlers follow the same rule.
    /// </summary>
    void OnHitEnemy(HitEvents events, SpawnDescriptor hitData)
    {
        var node = _nodes[hitData.descriptor];
        bool isLocal = hitData.IsLocal;

        // Local hits use prefab_E and the second secondary object, remote hits GetPrefab and the
        // first, matching the pools built in Preallocate.
        GameObject hitTemplate       = isLocal ? node.ownership.prefab_E : node.ownership.GetPrefab();
        GameObject secondaryTemplate = isLocal ? node.input.GetSecondObject() : node.input.GetFirstObject();

        ActivateEffects(UseEnemyHitEffect(hitTemplate), UseSecondaryHitEffect(secondaryTemplate), hitData.Position, hitData.Rotation);

        // Sound plays only for blank hits. A homing missile uses its own event even when local and
        // self-colliding; otherwise a local self-collision uses the hit-me event, and every other
        // case uses the enemy-hit-other event.
        if (hitData.IsBlank)
        {
            if (hitData.IsHomingMissile)
            {
                PlayAudio(node.ownership.GetEventName(), hitData.Position);
            }
            else if (isLocal && hitData.SelfCollision)
            {
                PlayAudio(node.ownership.audioEventHitMe, hitData.Position);
            }
            else
            {
                PlayAudio(node.ownership.audioEventEnemyHitOther, hitData.Position);
            }
        }
    }

    void OnHitSelf(HitEvents events, SpawnDescriptor hitData)
    {
        var node = _nodes[hitData.descriptor];

        // Self hits ignore IsLocal: both templates are the same for local and remote shots.
        GameObject hitTemplate       = node.visual.GetTargetObject();
        GameObject secondaryTemplate = node.input.GetFirstObject();

        ActivateEffects(UseSelfHitEffect(hitTemplate), UseSecondaryHitEffect(secondaryTemplate), hitData.Position, hitData.Rotation);

        if (hitData.IsBlank)
        {
            string audioEvent = node.visual.GetTargetLabel();
            PlayAudio(audioEvent, hitData.Position);
        }
    }

    void OnHitEnvironment(HitEvents events, SpawnDescriptor hitData)
    {
        var node = _nodes[hitData.descriptor];
        bool isLocal = hitData.IsLocal;

        GameObject hitTemplate       = node.visibility.GetPrefab();
        GameObject secondaryTemplate = isLocal ? node.input.GetSecondObject() : node.input.GetFirstObject();

        ActivateEffects(UseEnvironmentHitEffect(hitTemplate), UseSecondaryHitEffect(secondaryTemplate), hitData.Position, hitData.Rotation);

        if (hitData.IsBlank)
        {
            string audioEvent = node.visibility.GetEventName();
            PlayAudio(audioEvent, hitData.Position);
        }
    }

    /// <summary>
    /// Protonium and equalizer hits show effects but post no sound.
    /// </summary>
    void OnHitProtonium(HitEvents events, SpawnDescriptor hitData)
    {
        var node = _nodes[hitData.descriptor];
        bool isLocal = hitData.IsLocal;

        GameObject hitTemplate       = isLocal ? node.inventory.GetLocalPrefab() : node.inventory.GetPrefab();
        GameObject secondaryTemplate = isLocal ? node.input.GetSecondObject() : node.input.GetFirstObject();

        ActivateEffects(UseProtoniumHitEffect(hitTemplate), UseSecondaryHitEffect(secondaryTemplate), hitData.Position, hitData.Rotation);
    }

    void OnHitEqualizer(HitEvents events, SpawnDescriptor hitData)
    {
        var node = _nodes[hitData.descriptor];
        bool isLocal = hitData.IsLocal;

        GameObject hitTemplate       = isLocal ? node.movement.GetSecondaryObject() : node.movement.GetPrimaryObject();
        GameObject secondaryTemplate = isLocal ? node.input.GetSecondObject() : node.input.GetFirstObject();

        ActivateEffects(UseEqualizerHitEffect(hitTemplate), UseSecondaryHitEffect(secondaryTemplate), hitData.Position, hitData.Rotation);
    }

    void OnHitFusionShield(HitEvents events, SpawnDescriptor hitData)
    {
        var node = _nodes[hitData.descriptor];
        bool isLocal = hitData.IsLocal;

        GameObject hitTemplate       = isLocal ? node.rendering.GetLocalPrefab() : node.rendering.GetPrefab();
        GameObject secondaryTemplate = isLocal ? node.input.GetSecondObject() : node.input.GetFirstObject();

        ActivateEffects(UseFusionShieldHitEffect(hitTemplate), UseSecondaryHitEffect(secondaryTemplate), hitData.Position, hitData.Rotation);

        if (hitData.IsBlank)
        {
            string audioEvent = node.rendering.GetAudioEvent();
            PlayAudio(audioEvent, hitData.Position);
        }
    }

    /// <summary>
    /// Either effect may be null and is then skipped; each instance is activated, then moved to the
    /// hit position and rotation.
    /// </summary>
    void ActivateEffects(GameObject hitEffect, GameObject secondaryEffect, Vector3 position, Quaternion rotation)
    {
        if (hitEffect != null)
        {
            hitEffect.SetActive(true);
            hitEffect.transform.position = position;
            hitEffect.transform.rotation = rotation;
        }

        if (secondaryEffect != null)
        {
            secondaryEffect.SetActive(true);
            secondaryEffect.transform.position = position;
            secondaryEffect.transform.rotation = rotation;
        }
    }

    /// <summary>
    /// Null or empty event names are skipped, so no pooled audio object is taken for them.
    /// </summary>
    void PlayAudio(string audioEvent, Vector3 position)
    {
        if (!string.IsNullOrEmpty(audioEvent))
        {
            // The audio object is moved before the Fabric event is posted, so the sound plays at
            // the hit point.
            GameObject soundView = Pool.Use(1, _audioSourceFactory);
            soundView.SetActive(true);
            soundView.transform.position = position;
            Fabric.EventManager.Instance.PostEvent(audioEvent, Fabric.EventAction.PlaySound, null, soundView);
        }
    }

    /// <summary>
    /// Each Use method stores the template first because, when no instance under that name is free,
    /// the pool may call the factory, which clones the current template field.
    /// </summary>
    GameObject UseEnemyHitEffect(GameObject template)
    {
        _enemyHitTemplate = template;
        return Pool.Use(_enemyHitTemplate.name, _enemyHitFactory);
    }

    GameObject UseEnvironmentHitEffect(GameObject template)
    {
        _environmentHitTemplate = template;
        return Pool.Use(_environmentHitTemplate.name, _environmentHitFactory);
    }

    GameObject UseSelfHitEffect(GameObject template)
    {
        _selfHitTemplate = template;
        return Pool.Use(_selfHitTemplate.name, _selfHitFactory);
    }

    GameObject UseProtoniumHitEffect(GameObject template)
    {
        _protoniumHitTemplate = template;
        return Pool.Use(_protoniumHitTemplate.name, _protoniumHitFactory);
    }

    GameObject UseFusionShieldHitEffect(GameObject template)
    {
        _fusionShieldHitTemplate = template;
        return Pool.Use(_fusionShieldHitTemplate.name, _fusionShieldHitFactory);
    }

    GameObject UseSecondaryHitEffect(GameObject template)
    {
        _secondaryHitTemplate = template;
        return Pool.Use(_secondaryHitTemplate.name, _secondaryHitFactory);
    }

    GameObject UseEqualizerHitEffect(GameObject template)
    {
        _equalizerHitTemplate = template;
        return Pool.Use(_equalizerHitTemplate.name, _equalizerHitFactory);
    }

    /// <summary>
    /// Factory for the audio pool; unlike the effect factories it needs no template.
    /// </summary>
    GameObject CreateAudioSource()
    {
        return Pool.AddRecycleOnDisableForAudio();
    }

    GameObject CreateEnvironmentHitEffect()
    {
        return Pool.AddRecycleOnDisableForParticlesGO(_environmentHitTemplate, true, true);
    }

    GameObject CreateEnemyHitEffect()
    {
        return Pool.AddRecycleOnDisableForParticlesGO(_enemyHitTemplate, true, true);
    }

    GameObject CreateProtoniumHitEffect()
    {
        return Pool.AddRecycleOnDisableForParticlesGO(_protoniumHitTemplate, true, true);
    }

    GameObject CreateFusionShieldHitEffect()
    {
        return Pool.AddRecycleOnDisableForParticlesGO(_fusionShieldHitTemplate, true, true);
    }

    GameObject CreateSecondaryHitEffect()
    {
        return Pool.AddRecycleOnDisableForParticlesGO(_secondaryHitTemplate, true, true);
    }
}
