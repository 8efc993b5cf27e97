/*
 * Handles weapon hits for ships. For each ShipNode2 added it subscribes to the ship's slot-change
 * dispatcher, and when a change arrives for a local player's ship it treats the first tracking
 * entry as the hit. Unless that hit is on a fusion shield or already marked as hit, it searches an
 * area around the hit point, spreads damage over the cubes found and sends it through
 * DamageCubeCommand, then raises hit events on the node. If nothing takes damage, it raises the
 * event for the original target and sends FireMissCommand instead. OnDependenciesInjected must run
 * before any hit so that both commands and the search context exist.
 */
using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using Svelto.Command;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.IoC;
using UnityEngine;

sealed class WeaponHitEngine : SingleNodeEngine<ShipNode2>, IQueryableNodeEngine, IInitialize
{
    IEngineNodeDB _nodesDB;
    DamageCubeCommand _damageCommand;
    FireMissCommand _missCommand;
    /// <summary>
    /// Scratch objects shared by every hit; _hitSegments and _damagedCubes are cleared and refilled
    /// at each step instead of being reallocated.
    /// </summary>
    ShotData _shotData = new ShotData();
    WeaponCubeData _hitData = new WeaponCubeData();
    TargetFinder.SearchContext _searchContext;
    List<CubeSegment> _hitSegments = new List<CubeSegment>(100);
    Dictionary<CubeEntity, int> _damagedCubes = new Dictionary<CubeEntity, int>(30);

    [Inject] internal RigidbodyRegistry HitScanner { get; private set; }
    [Inject] internal PowerFlowSolver HitCollector { get; private set; }
    [Inject] internal ElapsedTimer TeamProvider { get; private set; }
    [Inject] internal WeaponTargetMap ShieldPolicy { get; private set; }
    [Inject] internal AiTeamService ProtoniumPolicy { get; private set; }
    [Inject] internal TargetRegistryService EnvironmentPolicy { get; private set; }
    [Inject] internal TargetLockTracker TargetPolicy { get; private set; }
    [Inject] internal ICommandFactory CommandFactory { get; private set; }

    public IEngineNodeDB GetNodesDB()
    {
        return _nodesDB;
    }

    public IEngineNodeDB nodesDB
    {
        set { _nodesDB = value; }
    }

    protected override void Add(ShipNode2 node)
    {
        // Remove must undo this subscription, or the dispatcher keeps calling this engine for a
        // ship it no longer tracks.
        node.itemSlots.GetSlotChangedDispatcher().subscribers += OnSlotChanged;
    }

    protected override void Remove(ShipNode2 node)
    {
        node.itemSlots.GetSlotChangedDispatcher().subscribers -= OnSlotChanged;
    }

    public void OnDependenciesInjected()
    {
        _damageCommand = CommandFactory.Build<DamageCubeCommand>();
        _missCommand = CommandFactory.Build<FireMissCommand>();
        // The search context is filled once here; only stateIndex changes per hit.
        _searchContext.shapes = ShieldPolicy;
        _searchContext.idLookup = ProtoniumPolicy;
        _searchContext.rigidbodies = HitScanner;
        _searchContext.indexA = EnvironmentPolicy;
        _searchContext.indexB = TargetPolicy;
    }

    void OnSlotChanged(IItemSlots slots, int nodeId)
    {
        ShipNode2 node = GetNodesDB().QueryNode<ShipNode2>(nodeId);
        // The node can be missing from the DB, and only ships of the local player go on; only
        // tracking entry 0 is used.
        if (node != null && node.cubeInfoSource.IsLocalPlayer())
            ProcessHit(node, slots.GetTrackingData()[0]);
    }

    void ProcessHit(ShipNode2 node, TargetTrackingData target)
    {
        Vector3 hitPoint = target.HitPoint;
        Vector3 hitNormal = target.HitNormal;

        TargetFinder.SearchParams searchParams = new TargetFinder.SearchParams();
        searchParams.origin = hitPoint;
        searchParams.range = node.explosionSettings.damageRadius;
        searchParams.direction = node.positionComponent.Transform.forward;
        searchParams.rayCount = node.explosionSettings.additionalHits;
        searchParams.spreadAngle = node.explosionSettings.coneAngle;
        _searchContext.stateIndex = node.cubeInfoSource.GetMachineId();

        TargetType targetType = target.TargetKind;
        bool hitPlayers = false;
        bool hitTeamBases = false;
        bool hitCrystals = false;

        // Fusion shield hits and targets already marked as hit skip the area search and take the
        // miss path below.
        if (targetType != TargetType.FusionShield && !target.HasHit)
        {
            TargetFinder.TargetBuckets buckets = TargetFinder.FindTargets(ref searchParams, ref _searchContext, ref target);
            // Each call clears _hitSegments and may execute the damage command on its own, so a
            // single hit can send up to three damage commands.
            hitTeamBases = DamageTargets(node, target, buckets.teamBaseBuckets, TargetType.TeamBase);
            hitPlayers = DamageTargets(node, target, buckets.playerBuckets, TargetType.Player);
            hitCrystals = DamageTargets(node, target, buckets.crystalBuckets, TargetType.EqualizerCrystal);
        }

        if (hitPlayers || hitTeamBases || hitCrystals)
        {
            bool ownedByMe = node.cubeInfoSource.IsLocalPlayer();
            bool ownedByAi = node.cubeInfoSource.IsAI();
            // Resulting type by priority: Player over EqualizerCrystal over TeamBase, e.g. hitting
            // both a crystal and a player gives Player.
            targetType = TargetType.TeamBase;
            if (hitCrystals)
                targetType = TargetType.EqualizerCrystal;
            if (hitPlayers)
                targetType = TargetType.Player;

            SpawnDescriptor spawn = new SpawnDescriptor(targetType, node.itemHolder.itemDescriptor, ownedByAi, true, false,
                target.HitPoint, Quaternion.identity, target.HitNormal, false, ownedByMe, false, null, 0, true, false);
            DispatchHitEvent(node, ref spawn, target.IsLocked);
        }
        else
        {
            bool ownedByMe = node.cubeInfoSource.IsLocalPlayer();
            // No target took damage, so the event uses the tracked target's own kind and HasHit,
            // and IsTracked becomes the friendly-hit flag.
            bool friendlyHit = target.IsTracked;

            SpawnDescriptor spawn = new SpawnDescriptor(target.TargetKind, node.itemHolder.itemDescriptor, false, true, target.HasHit,
                hitPoint, Quaternion.identity, hitNormal, false, ownedByMe, friendlyHit, null, 0, true, false);
            DispatchHitEvent(node, ref spawn, target.IsLocked);
            SendMiss(node, hitPoint, hitNormal, true, target.HasHit, target.TargetKind);
        }
    }

    bool DamageTargets(ShipNode2 node, TargetTrackingData target, Dictionary<int, FasterList<CubeEntity>> buckets, TargetType targetType)
    {
        _hitSegments.Clear();
        // Empty buckets leave _hitSegments empty, so the call returns false without sending
        // damage.
        if (buckets.Count > 0)
            CollectHits(buckets, node);

        if (_hitSegments.Count > 0)
        {
            ApplyDamage(targetType, ref target, node);
            return true;
        }
        return false;
    }

    void CollectHits(Dictionary<int, FasterList<CubeEntity>> buckets, ShipNode2 node)
    {
        foreach (KeyValuePair<int, FasterList<CubeEntity>> bucket in buckets)
            ComputeDamage(bucket.Value, bucket.Key, node.shotStats);
    }

    void ComputeDamage(FasterList<CubeEntity> cubes, int targetId, ShotStats stats)
    {
        _damagedCubes.Clear();
        // Damage per cube is the full product split evenly over the bucket and rounded up: base
        // 100 times 1.5, over 4 cubes, is 37.5, so each cube gets 38. Inside the loop cubes.Count
        // is at least 1, so the division is safe.
        for (int i = cubes.Count - 1; i >= 0; i--)
        {
            CubeEntity cube = cubes[i];
            int damage = Mathf.CeilToInt(stats.BaseDamage() * stats.DamageMultiplier() * stats.DamageBoost() * stats.DamageModifier() / cubes.Count);
            HitCollector.Propagate(cube, damage, stats.DamageSpread(), ref _damagedCubes);
        }

        // _damagedCubes is cleared for each bucket, so segments are built from that bucket's cubes
        // only.
        if (_damagedCubes.Count > 0)
            HitCollector.BuildResultList(targetId, _damagedCubes, ref _hitSegments);
    }

    void ApplyDamage(TargetType targetType, ref TargetTrackingData target, ShipNode2 node)
    {
        if (_hitSegments.Count > 0)
        {
            // The first segment gives the reference cube; the offset is the hit point relative to
            // that cube's world position.
            Rigidbody rigidbody = HitScanner.Get(targetType, _hitSegments[0].machineId);
            Vector3 cubePosition = TargetGridMath.GetWorldPosition(_hitSegments[0].gridPosition, rigidbody, targetType);
            Vector3 offset = target.HitPoint - cubePosition;
            _hitData.Configure(node.cubeInfoSource.GetOwnerId(), offset, target.HitNormal, node.itemHolder.itemDescriptor,
                _hitSegments, TeamProvider.GetElapsedSeconds(), targetType, 0);
            _damageCommand.Inject(_hitData).Execute();
        }
    }

    void DispatchHitEvent(ShipNode2 node, ref SpawnDescriptor spawn, bool isLocked)
    {
        HitEvents events = node.hitEvents;
        // TeamBase and EqualizerCrystal raise their own event only when the target is not locked
        // and always raise hitEnvironment; FusionShield raises only its own event; Player raises
        // hitSelf for melee, hitEnemy for anything other than a laser, and hitEnvironment for
        // lasers; any other type raises hitEnvironment.
        switch (spawn.TeamType)
        {
            case TargetType.TeamBase:
                if (!isLocked)
                    events.hitProtonium.Dispatch(ref spawn);
                events.hitEnvironment.Dispatch(ref spawn);
                break;
            case TargetType.EqualizerCrystal:
                if (!isLocked)
                    events.hitEqualizer.Dispatch(ref spawn);
                events.hitEnvironment.Dispatch(ref spawn);
                break;
            case TargetType.FusionShield:
                events.hitFusionShield.Dispatch(ref spawn);
                break;
            case TargetType.Player:
                if (spawn.IsMelee)
                    events.hitSelf.Dispatch(ref spawn);
                else if (!spawn.IsLaser)
                    events.hitEnemy.Dispatch(ref spawn);
                else
                    events.hitEnvironment.Dispatch(ref spawn);
                break;
            default:
                events.hitEnvironment.Dispatch(ref spawn);
                break;
        }
    }

    void SendMiss(ShipNode2 node, Vector3 hitPoint, Vector3 hitNormal, bool wasFired, bool hasHit, TargetType targetType)
    {
        _shotData.Set(node.cubeInfoSource.GetOwnerId(), node.itemHolder.itemDescriptor, hitPoint, hitNormal, wasFired, hasHit,
            TeamProvider.GetElapsedSeconds(), targetType);
        // _shotData is reused, so the command executes right after it is injected, before the next
        // hit can overwrite it.
        _missCommand.Inject(_shotData);
        _missCommand.Execute();
    }
}
