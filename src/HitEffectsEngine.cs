/*
 * Turns weapon hit reports into pooled particle effects and positional sounds. Add stores each
 * ModuleNode by its item descriptor and preallocates its effect objects in EffectPool. For the
 * local or spectated player it also wires the node's Movement hit events to the OnHit handlers.
 * Hits that arrive through the EventObserver go to OnRemoteHit, which picks the same handlers by
 * target type. Each handler looks its node up again, chooses a prefab variant and places a pooled
 * copy at the hit point, facing along the hit velocity. The pool factories read the shared prefab
 * fields when they run, so each field is set just before the pool is asked for an object.
 */
using System;
using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.Observer;
using UnityEngine;

internal sealed class HitEffectsEngine : Svelto.ECS.Internal.INodesEngine, Svelto.Context.IWaitForFrameworkDestruction, Svelto.ECS.Internal.INodeEngine, IEngine
{
    /// <summary>
    /// These are built once in the constructor, so the same delegate instance goes to both
    /// Preallocate and Use. Each one builds an object from whatever its prefab field holds at the
    /// moment the pool calls it.
    /// </summary>
    private readonly Func<GameObject> _audioFactory;
    private readonly Func<GameObject> _enemyHitFactory;
    private readonly Func<GameObject> _selfHitFactory;
    private readonly Func<GameObject> _environmentHitFactory;
    private readonly Func<GameObject> _protoniumHitFactory;
    private readonly Func<GameObject> _fusionShieldHitFactory;
    private readonly Func<GameObject> _equalizerHitFactory;

    /// <summary>
    /// These hold the current prefab for each effect kind and are overwritten by PreallocateEffects
    /// and by the Use methods. The factories rely on them holding the prefab of the request being
    /// served.
    /// </summary>
    private GameObject _enemyHitPrefab;
    private GameObject _selfHitPrefab;
    private GameObject _environmentHitPrefab;
    private GameObject _protoniumHitPrefab;
    private GameObject _fusionShieldHitPrefab;
    private GameObject _equalizerHitPrefab;

    private EventObserver _observer;
    /// <summary>
    /// Keyed by the weapon renderer's item descriptor; a later node with the same descriptor
    /// replaces the earlier one. Every OnHit handler indexes this map directly.
    /// </summary>
    private Dictionary<ItemDescriptor, ModuleNode> _weaponsByItem = new Dictionary<ItemDescriptor, ModuleNode>();

    public HitEffectsEngine()
    {
        _audioFactory = CreateAudioObject;
        _environmentHitFactory = CreateEnvironmentHitEffect;
        _enemyHitFactory = CreateEnemyHitEffect;
        _selfHitFactory = () => GameObjectPoolExtensions.AddRecycleOnDisableForParticlesGO(EffectPool, _selfHitPrefab, true, true);
        _protoniumHitFactory = CreateProtoniumHitEffect;
        _fusionShieldHitFactory = CreateFusionShieldHitEffect;
        _equalizerHitFactory = () => GameObjectPoolExtensions.AddRecycleOnDisableForParticlesGO(EffectPool, _equalizerHitPrefab, true, true);
    }

    public HitEffectsEngine(EventObserver observer) : this()
    {
        _observer = observer;
        // The same action is removed in OnFrameworkDestroyed.
        _observer.AddAction(new ObserverAction<SpawnDescriptor>(OnRemoteHit));
    }

    /// <summary>
    /// Set by injection, and PreallocateEffects uses it, so it must be set before the first Add.
    /// </summary>
    [Inject]
    internal GameObjectPool EffectPool { get; private set; }

    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(ModuleNode) };
    }

    public void Add(INode obj)
    {
        ModuleNode node = obj as ModuleNode;
        _weaponsByItem[node.Renderer.itemDescriptor] = node;
        // Only these nodes drive the handlers through their own hit events. Remove applies the
        // same test, so it unsubscribes exactly the nodes subscribed here.
        if (node.Shooting.IsLocalPlayer() || node.Shooting.IsSpectated())
        {
            Subscribe(node.Movement);
        }
        // Runs for every node; enemy shooters get the enemy prefab variants.
        PreallocateEffects(node, node.Shooting.IsEnemy());
    }

    public void Remove(INode obj)
    {
        ModuleNode node = obj as ModuleNode;
        if (node.Shooting.IsLocalPlayer() || node.Shooting.IsSpectated())
        {
            Unsubscribe(node.Movement);
        }
    }

    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        if (_observer != null)
            _observer.RemoveAction(new ObserverAction<SpawnDescriptor>(OnRemoteHit));
    }

    private void OnRemoteHit(ref SpawnDescriptor hit)
    {
        ItemDescriptor itemDescriptor = hit.descriptor;
        // Hits for weapons that were never added stop here, so the handlers' dictionary lookups
        // don't throw for them. Handlers called from here get a null sender.
        if (!_weaponsByItem.ContainsKey(itemDescriptor))
        {
            return;
        }

        switch (hit.TeamType)
        {
            // A non-melee base hit shows the protonium effect and then the environment effect. A
            // melee base hit shows only the environment effect.
            case TargetType.TeamBase:
                if (!hit.IsMelee)
                {
                    OnHitProtonium(null, hit);
                }
                OnHitEnvironment(null, hit);
                return;
            // Same pattern as TeamBase, with the equalizer effect in place of protonium.
            case TargetType.EqualizerCrystal:
                if (!hit.IsMelee)
                {
                    OnHitEqualizer(null, hit);
                }
                OnHitEnvironment(null, hit);
                return;
            // Shield hits show only the shield effect, melee or not.
            case TargetType.FusionShield:
                OnHitFusionShield(null, hit);
                return;
            // A melee hit on a player uses the self-hit effect; any other hit on a player uses the
            // enemy-hit effect.
            case TargetType.Player:
                if (hit.IsMelee)
                {
                    OnHitSelf(null, hit);
                }
                else
                {
                    OnHitEnemy(null, hit);
                }
                return;
        }

        // Any other target type falls through to the environment effect.
        OnHitEnvironment(null, hit);
    }

    private void Subscribe(HitEvents hitEvents)
    {
        hitEvents.hitEnemy.subscribers += OnHitEnemy;
        hitEvents.hitSelf.subscribers += OnHitSelf;
        hitEvents.hitEnvironment.subscribers += OnHitEnvironment;
        hitEvents.hitProtonium.subscribers += OnHitProtonium;
        hitEvents.hitFusionShield.subscribers += OnHitFusionShield;
        hitEvents.hitEqualizer.subscribers += OnHitEqualizer;
    }

    private void Unsubscribe(HitEvents hitEvents)
    {
        hitEvents.hitEnemy.subscribers -= OnHitEnemy;
        hitEvents.hitSelf.subscribers -= OnHitSelf;
        hitEvents.hitEnvironment.subscribers -= OnHitEnvironment;
        hitEvents.hitProtonium.subscribers -= OnHitProtonium;
        hitEvents.hitFusionShield.subscribers -= OnHitFusionShield;
        hitEvents.hitEqualizer.subscribers -= OnHitEqualizer;
    }

    private void PreallocateEffects(ModuleNode node, bool isEnemy)
    {
        // Protonium and equalizer objects are preallocated only in Normal game mode.
        GameModeType gameMode = WorldSwitchController.GetGameMode();
        if (gameMode == GameModeType.Normal)
        {
            // Each prefab field is assigned before its Preallocate call, because the matching
            // factory reads that field when the pool builds objects. The prefab's name is the pool
            // key.
            _protoniumHitPrefab = isEnemy ? node.Inventory.GetEnemyPrefab() : node.Inventory.GetPrefab();
            EffectPool.Preallocate(_protoniumHitPrefab.name, 1, _protoniumHitFactory);

            _equalizerHitPrefab = isEnemy ? node.Stats.GetSecondaryObject() : node.Stats.GetPrimaryObject();
            // Two equalizer objects are requested; every other kind gets one.
            EffectPool.Preallocate(_equalizerHitPrefab.name, 2, _equalizerHitFactory);
        }

        if (isEnemy)
        {
            _enemyHitPrefab = node.Collider.prefab_E;
            _fusionShieldHitPrefab = node.Timer.GetEnemyPrefab();
        }
        else
        {
            _enemyHitPrefab = node.Collider.GetPrefab();
            _fusionShieldHitPrefab = node.Timer.GetPrefab();
        }

        _environmentHitPrefab = node.Owner.GetPrefab();
        _selfHitPrefab = node.Health.GetTargetObject();

        EffectPool.Preallocate(_enemyHitPrefab.name, 1, _enemyHitFactory);
        EffectPool.Preallocate(_fusionShieldHitPrefab.name, 1, _fusionShieldHitFactory);
        EffectPool.Preallocate(_environmentHitPrefab.name, 1, _environmentHitFactory);
        EffectPool.Preallocate(_selfHitPrefab.name, 1, _selfHitFactory);
    }

    private void OnHitEnemy(HitEvents sender, SpawnDescriptor hit)
    {
        ModuleNode node = _weaponsByItem[hit.descriptor];
        // A local hit picks the enemy variant prefab_E and a non-local hit picks GetPrefab. The
        // protonium, shield and equalizer handlers make the same choice on IsLocal.
        bool isEnemy = hit.IsLocal;
        GameObject prefab = isEnemy ? node.Collider.prefab_E : node.Collider.GetPrefab();
        PlaceEffect(UseEnemyHitEffect(prefab), hit.Position, hit.Velocity);

        // A homing missile plays the collider's event name. Failing that, a local self-collision
        // plays audioEventHitMe, and every other hit plays audioEventEnemyHitOther. For example, a
        // non-local hit with SelfCollision set still plays audioEventEnemyHitOther.
        if (hit.IsHomingMissile)
        {
            PlayAudio(node.Collider.GetEventName(), hit.Position);
        }
        else if (isEnemy && hit.SelfCollision)
        {
            PlayAudio(node.Collider.audioEventHitMe, hit.Position);
        }
        else
        {
            PlayAudio(node.Collider.audioEventEnemyHitOther, hit.Position);
        }
    }

    private void OnHitSelf(HitEvents sender, SpawnDescriptor hit)
    {
        ModuleNode node = _weaponsByItem[hit.descriptor];
        GameObject prefab = node.Health.GetTargetObject();
        PlaceEffect(UseSelfHitEffect(prefab), hit.Position, hit.Velocity);
        PlayAudio(node.Health.GetTargetLabel(), hit.Position);
    }

    private void OnHitEnvironment(HitEvents sender, SpawnDescriptor hit)
    {
        ModuleNode node = _weaponsByItem[hit.descriptor];
        GameObject prefab = node.Owner.GetPrefab();
        PlaceEffect(UseEnvironmentHitEffect(prefab), hit.Position, hit.Velocity);
        PlayAudio(node.Owner.GetEventName(), hit.Position);
    }

    private void OnHitProtonium(HitEvents sender, SpawnDescriptor hit)
    {
        ModuleNode node = _weaponsByItem[hit.descriptor];
        GameObject prefab = hit.IsLocal ? node.Inventory.GetEnemyPrefab() : node.Inventory.GetPrefab();
        PlaceEffect(UseProtoniumHitEffect(prefab), hit.Position, hit.Velocity);
        // Protonium hits post the owner's event, the same one the environment handler uses.
        PlayAudio(node.Owner.GetEventName(), hit.Position);
    }

    private void OnHitFusionShield(HitEvents sender, SpawnDescriptor hit)
    {
        ModuleNode node = _weaponsByItem[hit.descriptor];
        GameObject prefab = hit.IsLocal ? node.Timer.GetEnemyPrefab() : node.Timer.GetPrefab();
        PlaceEffect(UseFusionShieldHitEffect(prefab), hit.Position, hit.Velocity);
        PlayAudio(node.Timer.GetAudioEvent(), hit.Position);
    }

    private void OnHitEqualizer(HitEvents sender, SpawnDescriptor hit)
    {
        ModuleNode node = _weaponsByItem[hit.descriptor];
        GameObject prefab = hit.IsLocal ? node.Stats.GetSecondaryObject() : node.Stats.GetPrimaryObject();
        // Equalizer hits place an effect but post no sound.
        PlaceEffect(UseEqualizerHitEffect(prefab), hit.Position, hit.Velocity);
    }

    private void PlaceEffect(GameObject effect, Vector3 position, Vector3 direction)
    {
        // A null effect from the pool is skipped; the calling handler still plays its audio
        // afterwards.
        if (effect != null)
        {
            effect.transform.position = position;
            // Looking at position plus direction turns the effect's forward axis along the hit
            // velocity. The effect is enabled only after it has been placed.
            effect.transform.LookAt(effect.transform.position + direction);
            effect.SetActive(true);
        }
    }

    private GameObject UseEnemyHitEffect(GameObject prefab)
    {
        // The prefab is stored first so that, if the pool has to build an object under this name,
        // _enemyHitFactory builds the right variant. The other Use methods follow the same order.
        _enemyHitPrefab = prefab;
        return EffectPool.Use(_enemyHitPrefab.name, _enemyHitFactory);
    }

    private GameObject UseEnvironmentHitEffect(GameObject prefab)
    {
        _environmentHitPrefab = prefab;
        return EffectPool.Use(_environmentHitPrefab.name, _environmentHitFactory);
    }

    private GameObject UseSelfHitEffect(GameObject prefab)
    {
        _selfHitPrefab = prefab;
        return EffectPool.Use(_selfHitPrefab.name, _selfHitFactory);
    }

    private GameObject UseProtoniumHitEffect(GameObject prefab)
    {
        _protoniumHitPrefab = prefab;
        return EffectPool.Use(_protoniumHitPrefab.name, _protoniumHitFactory);
    }

    private GameObject UseFusionShieldHitEffect(GameObject prefab)
    {
        _fusionShieldHitPrefab = prefab;
        return EffectPool.Use(_fusionShieldHitPrefab.name, _fusionShieldHitFactory);
    }

    private GameObject UseEqualizerHitEffect(GameObject prefab)
    {
        _equalizerHitPrefab = prefab;
        return EffectPool.Use(_equalizerHitPrefab.name, _equalizerHitFactory);
    }

    private GameObject CreateAudioObject()
    {
        return GameObjectPoolExtensions.AddRecycleOnDisableForAudio(EffectPool);
    }

    private void PlayAudio(string audioEvent, Vector3 position)
    {
        // All audio objects share one pool entry keyed by the number 1, not by a prefab name. Each
        // one is activated and moved to the hit point before the sound event is posted on it.
        GameObject audioObject = EffectPool.Use(1, _audioFactory);
        audioObject.SetActive(true);
        audioObject.transform.position = position;
        Fabric.EventManager.Instance.PostEvent(audioEvent, Fabric.EventAction.PlaySound, null, audioObject);
    }

    private GameObject CreateEnvironmentHitEffect()
    {
        return GameObjectPoolExtensions.AddRecycleOnDisableForParticlesGO(EffectPool, _environmentHitPrefab, true, true);
    }

    private GameObject CreateEnemyHitEffect()
    {
        return GameObjectPoolExtensions.AddRecycleOnDisableForParticlesGO(EffectPool, _enemyHitPrefab, true, true);
    }

    private GameObject CreateProtoniumHitEffect()
    {
        return GameObjectPoolExtensions.AddRecycleOnDisableForParticlesGO(EffectPool, _protoniumHitPrefab, true, true);
    }

    private GameObject CreateFusionShieldHitEffect()
    {
        return GameObjectPoolExtensions.AddRecycleOnDisableForParticlesGO(EffectPool, _fusionShieldHitPrefab, true, true);
    }
}
