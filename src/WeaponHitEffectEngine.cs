/*
 * Plays particle and audio effects where weapons hit. Add records each node under its item
 * descriptor and, for local-player or AI-driven nodes, also subscribes handlers to that node's hit
 * events. Hits arrive either through those events or through the observer action registered in the
 * constructor. Each hit looks up the node by descriptor to choose a prefab and a sound event.
 * Effect and audio objects come from the injected pool, and cached factory delegates create new
 * ones when needed.
 */
using System;
using System.Collections.Generic;
using Fabric;
using Simulation.Hardware.Weapons;
using Svelto.ECS;
using Svelto.IoC;
using UnityEngine;

internal sealed class WeaponHitEffectEngine : SingleNodeEngine<EntityNode9>
{
    public WeaponHitEffectEngine(EventObserver observer)
    {
        observer.AddAction(OnHitEffect);
        // Converting each method group to a delegate once here avoids making a new delegate on
        // every Pool.Use call.
        _createParticleObject = CreateParticleObject;
        _createAudioObject = CreateAudioObject;
    }

    protected override void Add(EntityNode9 node)
    {
        // Only local-player or AI-driven nodes subscribe to hit events, but every node is still
        // stored below for observer-driven hits.
        if (node.engineAccess.IsLocalPlayer() || node.engineAccess.IsAiDriven())
        {
            var enginesRoot = node.cameraReference;
            enginesRoot.hitAlly.subscribers += OnHitAlly;
            enginesRoot.hitEnemy.subscribers += OnHitOther;
            enginesRoot.hitSelf.subscribers += OnHitSelf;
            // Environment, protonium, fusion-shield and equalizer hits share OnHitOther with enemy
            // hits, so they all play the normal effect.
            enginesRoot.hitEnvironment.subscribers += OnHitOther;
            enginesRoot.hitProtonium.subscribers += OnHitOther;
            enginesRoot.hitFusionShield.subscribers += OnHitOther;
            enginesRoot.hitEqualizer.subscribers += OnHitOther;
        }

        // The indexer overwrites, so a later node with the same descriptor replaces the earlier
        // one.
        _nodes[node.enginesRoot.itemDescriptor] = node;
    }

    protected override void Remove(EntityNode9 node)
    {
        // Remove uses the same test as Add, so it detaches exactly the handlers that Add attached.
        if (node.engineAccess.IsLocalPlayer() || node.engineAccess.IsAiDriven())
        {
            var enginesRoot = node.cameraReference;
            enginesRoot.hitAlly.subscribers -= OnHitAlly;
            enginesRoot.hitEnemy.subscribers -= OnHitOther;
            enginesRoot.hitSelf.subscribers -= OnHitSelf;
            enginesRoot.hitEnvironment.subscribers -= OnHitOther;
            enginesRoot.hitProtonium.subscribers -= OnHitOther;
            enginesRoot.hitFusionShield.subscribers -= OnHitOther;
            enginesRoot.hitEqualizer.subscribers -= OnHitOther;
        }
    }

    private void OnHitEffect(ref SpawnDescriptor a)
    {
        var itemDescriptor = a.descriptor;

        // Observer hits for unknown descriptors are dropped here, while the event handlers index
        // _nodes without such a check.
        if (!_nodes.ContainsKey(itemDescriptor))
        {
            return;
        }

        var weaponRenderInfo = _nodes[a.descriptor];

        switch (a.TeamType)
        {
            case TargetType.Player:
                // For player targets, differing IsLaser and IsLocal select the ally variant; otherwise the
                // normal effect plays.
                if (a.IsLaser != a.IsLocal)
                {
                    PlayAllyHitEffect(weaponRenderInfo, ref a);
                }
                else
                {
                    PlayHitEffect(weaponRenderInfo, ref a);
                }
                break;
            default:
                // Any target type other than Player always plays the normal effect.
                PlayHitEffect(weaponRenderInfo, ref a);
                break;
        }
    }

    private void OnHitAlly(HitEvents engines, SpawnDescriptor handle)
    {
        PlayAllyHitEffect(_nodes[handle.descriptor], ref handle);
    }

    private void OnHitOther(HitEvents engines, SpawnDescriptor handle)
    {
        PlayHitEffect(_nodes[handle.descriptor], ref handle);
    }

    private void PlayAllyHitEffect(EntityNode9 weaponRenderInfo_component, ref SpawnDescriptor a)
    {
        // IsLocal chooses between the two ally prefabs.
        GameObject original = !a.IsLocal
            ? weaponRenderInfo_component.mechRingNavigationEventEmitter.GetPrefab()
            : weaponRenderInfo_component.mechRingNavigationEventEmitter.prefab_E;
        GameObject gameObject = UseAllyEffectObject(original);
        PlaceEffect(gameObject, a.Position, a.Velocity);
        // IsHomingMissile takes priority over SelfCollision when choosing the sound; the enemy-hit-other sound is the
        // fallback.
        if (a.IsHomingMissile)
        {
            PlayAudio(weaponRenderInfo_component.mechRingNavigationEventEmitter.GetEventName(), a.Position);
        }
        else if (a.SelfCollision)
        {
            PlayAudio(weaponRenderInfo_component.mechRingNavigationEventEmitter.audioEventHitMe, a.Position);
        }
        else
        {
            PlayAudio(weaponRenderInfo_component.mechRingNavigationEventEmitter.audioEventEnemyHitOther, a.Position);
        }
    }

    private void PlayHitEffect(EntityNode9 weaponRenderInfo_component, ref SpawnDescriptor a)
    {
        // The normal effect takes both its prefab and its sound event from the node's view.
        var original = weaponRenderInfo_component.view.GetPrefab();
        var gameObject = UseEffectObject(original);
        PlaceEffect(gameObject, a.Position, a.Velocity);
        PlayAudio(weaponRenderInfo_component.view.GetEventName(), a.Position);
    }

    private void OnHitSelf(HitEvents engines, SpawnDescriptor handle)
    {
        PlaySelfHitEffect(_nodes[handle.descriptor], ref handle);
    }

    private void PlaySelfHitEffect(EntityNode9 weaponRenderInfo_component, ref SpawnDescriptor a)
    {
        // Self hits take both their prefab and their event name from the fadeTween component.
        var original = weaponRenderInfo_component.fadeTween.GetPrefabObject();
        var gameObject = UseEffectObject(original);
        PlaceEffect(gameObject, a.Position, a.Velocity);
        PlayAudio(weaponRenderInfo_component.fadeTween.GetPrefabName(), a.Position);
    }

    private void PlaceEffect(GameObject prefab, Vector3 position, Vector3 vector)
    {
        // A null object skips placing and activation, but the caller still plays the sound.
        if (prefab != null)
        {
            prefab.transform.position = position;
            // Looking at the position plus the velocity turns the effect's forward axis along the
            // velocity.
            prefab.transform.LookAt(prefab.transform.position + vector);
            // The object is activated last, so the effect starts only after it has been placed and
            // aimed.
            prefab.SetActive(true);
        }
    }

    private void PlayAudio(string a, Vector3 b)
    {
        // Every audio object shares pool key 1, apart from the particle pools keyed by prefab
        // name.
        var gameObject = Pool.Use(1, _createAudioObject);
        gameObject.SetActive(true);
        gameObject.transform.position = b;
        EventManager.Instance.PostEvent(a, EventAction.PlaySound, null, gameObject);
    }

    private GameObject UseAllyEffectObject(GameObject a)
    {
        // _currentPrefab must be set before Pool.Use, because CreateParticleObject reads it when
        // the pool has to create a new object.
        _currentPrefab = a;
        return Pool.Use(_currentPrefab.name, _createParticleObject);
    }

    private GameObject UseEffectObject(GameObject a)
    {
        _currentPrefab = a;
        return Pool.Use(_currentPrefab.name, _createParticleObject);
    }

    private GameObject CreateParticleObject()
    {
        // Runs as Pool.Use's factory and builds from _currentPrefab, so it relies on the Use
        // method that set the prefab just before.
        return GameObjectPoolExtensions.AddRecycleOnDisableForParticlesGO(Pool, _currentPrefab, true, true);
    }

    private GameObject CreateAudioObject()
    {
        return GameObjectPoolExtensions.AddRecycleOnDisableForAudio(Pool);
    }

    [Inject]
    internal GameObjectPool Pool
    {
        get
        {
            return _pool;
        }
        private set
        {
            _pool = value;
        }
    }

    private GameObjectPool _pool;

    /// <summary>
    /// Handoff from UseAllyEffectObject or UseEffectObject to CreateParticleObject, meaningful only
    /// during that one Pool.Use call.
    /// </summary>
    private GameObject _currentPrefab;

    private readonly Func<GameObject> _createAudioObject;

    private readonly Func<GameObject> _createParticleObject;

    /// <summary>
    /// Keyed by the weapon's item descriptor, filled in Add and read by every hit handler.
    /// </summary>
    private Dictionary<ItemDescriptor, EntityNode9> _nodes = new Dictionary<ItemDescriptor, EntityNode9>();
}
