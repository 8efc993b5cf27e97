/*
 * Moves projectile nodes along straight lines each physics tick and resolves their hits.
 * PhysicsTick first hides game objects queued in pendingDisable. It then runs UpdateProjectile on
 * every queried PlayerEntityNode that has a stored HitSweep.HitState: locked projectiles are
 * re-aimed, the segment to the next fixed step is tested by overlap and then by ray, and if
 * nothing is hit the transform is placed. Hits lead to direct damage, splash damage or miss
 * handling, which build segments through Zones, run DamageCubeCommand or FireMissCommand and
 * dispatch effect events. Those steps return early unless the node's CubeInfo is local.
 */
using System;
using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using Svelto.Command;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class ProjectileEngine2 : IInitialize, IPhysicallyTickable, INodesEngine, IQueryableNodeEngine
{
    /// <summary>
    /// Rigidbodies already tested during the current OverlapHit call. A target with several
    /// colliders is checked only once, and the set is cleared at the start of each call.
    /// </summary>
    private readonly HashSet<Rigidbody> visitedRigidbodies = new HashSet<Rigidbody>();
    /// <summary>
    /// Refilled by DispatchMiss before every FireMissCommand run, so one instance serves all
    /// misses.
    /// </summary>
    private readonly ShotData shotData = new ShotData();
    /// <summary>
    /// Refilled by DispatchSplashDamage and DispatchDamage before every DamageCubeCommand run.
    /// </summary>
    private readonly WeaponCubeData weaponCubeData = new WeaponCubeData();
    /// <summary>
    /// Node IDs whose game objects DisablePending deactivates at the start of the next PhysicsTick.
    /// Add and DisableProjectile fill it, and it is emptied after each pass.
    /// </summary>
    private readonly FasterList<int> pendingDisable = new FasterList<int>();
    /// <summary>
    /// Per-node hit-test state, keyed by node ID. It is built in Add and dropped in Remove, and
    /// PhysicsTick skips nodes that have no entry.
    /// </summary>
    private readonly Dictionary<int, HitSweep.HitState> hitStates = new Dictionary<int, HitSweep.HitState>();
    /// <summary>
    /// Scratch map from cube to damage for one group in CollectGroupDamage; it is cleared before
    /// each group.
    /// </summary>
    private Dictionary<CubeEntity, int> cubeDamage = new Dictionary<CubeEntity, int>(30);
    /// <summary>
    /// Shared result list. ComputeDamageSegments returns this same instance and ApplySplashDamage
    /// clears it, so a list that has been handed out stays valid only until the next damage
    /// calculation.
    /// </summary>
    private List<CubeSegment> hitSegments = new List<CubeSegment>(20);
    private FireMissCommand fireMissCommand;
    private DamageCubeCommand damageCubeCommand;
    private IEngineNodeDB engineNodesDb;

    [Inject]
    public WeaponTargetMap Lookup { get; private set; }

    [Inject]
    public RigidbodyRegistry Rigidbodies { get; private set; }

    [Inject]
    public AiTeamService TargetIds { get; private set; }

    [Inject]
    public TargetRegistryService TeamIndices { get; private set; }

    [Inject]
    public TargetLockTracker Teams { get; private set; }

    [Inject]
    public PowerFlowSolver Zones { get; private set; }

    [Inject]
    public ICommandFactory CommandFactory { get; private set; }

    [Inject]
    public GameObjectPool Pool { get; private set; }

    [Inject]
    public MachineLoader ShieldRules { get; private set; }

    [Inject]
    public ElapsedTimer Randomizer
    {
        private get;
        set;
    }

    /// <summary>
    /// Both commands are built once after injection and reused for every hit, so CommandFactory
    /// must already be injected when this runs.
    /// </summary>
    void IInitialize.OnDependenciesInjected()
    {
        this.damageCubeCommand = this.CommandFactory.Build<DamageCubeCommand>();
        this.fireMissCommand = this.CommandFactory.Build<FireMissCommand>();
    }

    #region INodesEngine

    public Type[] AcceptedNodes()
    {
        return new[] { typeof(PlayerEntityNode) };
    }

    /// <summary>
    /// Queues the new node's ID in pendingDisable, so its game object is deactivated on the next
    /// PhysicsTick. It also stores a HitState built from the injected services and the node's
    /// CubeInfo. Dictionary.Add throws if the same ID is added twice without a Remove in between.
    /// </summary>
    public void Add(INode obj)
    {
        var node = obj as PlayerEntityNode;
        this.pendingDisable.Add(node.ID);


        CubeInfoSource param = node.CubeInfo;
        HitSweep.HitState state;

        HitSweep.HitState value = new HitSweep.HitState
        {
            goa = this.TargetIds,
            gob = this.Teams,
            goc = this.TeamIndices,
            god = this.Lookup,
            goe = param.IsEnemy() ? HitSweep.gnk : HitSweep.gnj,
            gof = param.GetPlayerId(),
            gog = param.GetFusionShieldLayer()
        };

        state = value;

        this.hitStates.Add(node.ID, state);
    }

    /// <summary>
    /// Only the hit state is dropped. An ID still queued in pendingDisable stays there, and
    /// DisablePending skips it if the node can no longer be queried.
    /// </summary>
    public void Remove(INode obj)
    {
        var node = obj as PlayerEntityNode;
        this.hitStates.Remove(node.ID);
    }

    IEngineNodeDB GetNodesDb()
    {
        return this.engineNodesDb;
    }

    public IEngineNodeDB nodesDB
    {
        set { this.engineNodesDb = value; }
    }

    #endregion

    #region PhysicallyTickableComponent

    public void PhysicsTick(float seconds)
    {
        // Queued objects are hidden before any node moves. A projectile disabled during the
        // previous tick therefore stays active until this call.
        this.DisablePending();

        var targetNodes = this.GetNodesDb().QueryNodes<PlayerEntityNode>();

        for (var i = 0; i < targetNodes.Count; i++)
        {
            var node = targetNodes[i];
            // Nodes with no stored state are skipped, for example one that Remove has already
            // dropped.
            if (!this.hitStates.ContainsKey(node.ID))
                continue;
            var newContext = this.hitStates[node.ID];

            this.UpdateProjectile(node, ref newContext);
        }
    }

    #endregion

    /// <summary>
    /// Treats GetControlPosition as the travel velocity. A point is behind when its offset from the
    /// start position has a negative dot product with it. Example: start (0,0,0), control (0,0,50)
    /// and point (0,0,-3) give -150, so the point is behind. A point level with the start gives 0
    /// and counts as ahead.
    /// </summary>
    static bool IsBehind(Vector3 position, ProjectileMotion motion)
    {
        var vecBtwn = position - motion.GetStartPosition();

        if (Vector3.Dot(vecBtwn, motion.GetControlPosition()) >= 0)
            return false;

        return true;
    }

    void UpdateProjectile(PlayerEntityNode node, ref HitSweep.HitState state)
    {
        // Inactive objects and nodes whose IsOn is false are neither moved nor hit-tested. This is
        // how DisableProjectile stops a projectile before its object is hidden.
        if (!node.Position.Transform.gameObject.activeInHierarchy || !node.ActivationState.GetIsOn())
            return;

        var motionContext = node.Health;
        var lifeContext = node.DualRange;
        var typeContext = node.CubeInfo;

        var projectileView = node.ActivationState;
        if (projectileView.GetIsLocked())
        {
            // Here GetRangeMax holds the cast time, so elapsedTime is how long the projectile has
            // been in flight. Example: cast at 10.0 and now 10.4 gives 0.4.
            var elapsedTime = Time.timeSinceLevelLoad - lifeContext.GetRangeMax();

            lifeContext.SetRangeMax(Time.timeSinceLevelLoad); //restart lifetime
            projectileView.SetIsLocked(false);

            // These steps are to keep the missile on target and should only be done once per cast.
            var targetObject = this.Rigidbodies.Get(TargetType.Player, typeContext.GetMachineId());
            var targetPosition = targetObject.position;
            // Leads the target by its velocity over the elapsed flight time. Example: a target at
            // (0,0,20) moving at (5,0,0), after 0.4 seconds, is aimed at (2,0,20).
            targetPosition += targetObject.velocity * elapsedTime;

            var position = motionContext.GetLeftPosition();
            var targetDirection = targetPosition - position;

            // The start is shifted by the full offset from the left position to the predicted
            // point. Because the timestamp was just reset, ComputePosition then works from this
            // shifted origin at a time near zero.
            motionContext.SetStartPosition(motionContext.GetStartPosition() + targetDirection);
        }

        // Calculate position of object in motion
        var timeSinceCast = Time.timeSinceLevelLoad - lifeContext.GetRangeMax();
        // A hit in CheckCollisions has already moved or disabled the node, so the position update
        // below is skipped.
        if (this.CheckCollisions(timeSinceCast, node, motionContext, ref state))
            return;

        node.Position.Transform.position = this.ComputePosition(timeSinceCast, motionContext.GetStartPosition(), motionContext.GetControlPosition());
    }

    /// <summary>
    /// Straight-line motion with no gravity or drag. Example: origin (0,0,0), velocity (0,0,50) and
    /// time 0.2 give (0,0,10).
    /// </summary>
    Vector3 ComputePosition(float time, Vector3 origin, Vector3 velocity)
    {
        // Using velocity * time calculate next position
        var vecBtwn = velocity * time;
        var position = origin + vecBtwn;
        return position;
    }

    bool CheckCollisions(float time, PlayerEntityNode node, ProjectileMotion motion, ref HitSweep.HitState state)
    {
        var motionContext = node.Health;

        var timeSinceCast = time;
        // The tested segment runs from the current position to where the projectile will be one
        // fixed physics step later. Example: at velocity 50 and a fixedDeltaTime of 0.02 the
        // segment is 1 unit long.
        var currentPosition = this.ComputePosition(timeSinceCast, motionContext.GetStartPosition(), motionContext.GetControlPosition());
        var nextPosition =
            this.ComputePosition(
                timeSinceCast + Time.fixedDeltaTime,
                motionContext.GetStartPosition(),
                motionContext.GetControlPosition());

        // currentPosition fills both of the first two arguments: SweepStep uses the first for the
        // range check and the second as the start of the segment.
        return this.SweepStep(currentPosition, currentPosition, nextPosition, node, ref state);
    }

    bool SweepStep(Vector3 position, Vector3 positionCurrent, Vector3 positionNext, PlayerEntityNode node, ref HitSweep.HitState state)
    {
        var motionContext = node.Health;

        // Squared values avoid a square root. Example: with maxRange 100, any point more than
        // 10000 squared units from the start position (which re-aiming may have shifted) is
        // disabled.
        var targetDist = (position - motionContext.GetStartPosition()).sqrMagnitude;
        if (targetDist > node.RangeSetting.maxRange * node.RangeSetting.maxRange)
        {
            this.DisableProjectile(node.ID); //beyond max range. hide it
            // Leaving the range is not reported as a hit, so UpdateProjectile still sets the
            // position this tick. IsOn is already false, so later ticks skip the node.
            return false;
        }

        // The overlap scan runs before the ray test. An overlap hit returns at once and no ray is
        // cast.
        var result = this.OverlapHit(positionCurrent, positionNext, node);

        if (result)
            return true;

        var isHit = this.RaycastHit(position, positionCurrent, positionNext, node);

        if (isHit)
        {
            return true;
        }

        return false;
    }

    bool RaycastHit(Vector3 position, Vector3 positionCurrent, Vector3 positionNext, PlayerEntityNode node)
    {
        var skip = false;
        var hitOwnTeam = false;

        var cacheKey = node.ID;

        // Builds a ray from the current position to the next one. Only the normalized direction is
        // kept, and its negation is the default hit normal.
        var rayData = this.BuildRay(position, positionNext, out var direction, out _);

        var hit = new TargetTrackingData { HitPoint = position, HitNormal = -direction };

        // Reads the stored state again by node ID. Before the ray test it passes goh the shooter's
        // player ID, the shield layer and the same enemy choice that Add makes.
        var cachedContext = this.hitStates[cacheKey];
        var typeContext = node.CubeInfo;
        var useType = typeContext.IsEnemy() ? HitSweep.gnk : HitSweep.gnj;
        cachedContext.goh(typeContext.GetPlayerId(), typeContext.GetFusionShieldLayer(), useType);
        var hitTest = HitSweep.gns(ref rayData, ref rayData, ref cachedContext, ref hit);

        if (hitTest) // hit something
        {
            // The projectile is snapped to the reported hit point before any damage or effect is
            // applied.
            node.Position.Transform.position = hit.HitPoint;
            var hitTargetType = hit.TargetKind;

            // Damage is considered only when all of these hold: TargetTypeResolver.IsDirectTarget
            // accepts the target kind, its rigidbody is found, and it is not the shooter's own
            // group. Every other hit, including an own-team hit, falls through to ApplyMiss, and
            // hitOwnTeam tells those cases apart.
            if (TargetTypeResolver.IsDirectTarget(hitTargetType))
            {
                var targetPlayer = this.Rigidbodies.Get(hitTargetType, hit.TargetId);
                if (targetPlayer != null)
                {
                    var targetIndex = this.GetTargetIndex(targetPlayer, hitTargetType);
                    hitOwnTeam = this.IsOwnTeam(targetIndex, hitTargetType, node.CubeInfo);
                    if (!hitOwnTeam)
                    {
                        skip = true;
                        // When IsWithinGroundClearance reports true, the hit becomes
                        // ApplyDirectHit on the struck cube. Otherwise it becomes ApplySplash
                        // centred on the hit point.
                        var isDirect = TransformUtility.IsWithinGroundClearance(targetPlayer, hitTargetType, node.Stats.GetEndurance(), this.TargetIds,
                            this.ShieldRules);
                        if (isDirect)
                        {
                            this.ApplyDirectHit(hit, node);
                        }
                        else
                        {
                            this.ApplySplash(ref hit, hit.HitPoint, targetIndex, hitTargetType, node);
                        }
                    }
                }
            }

            if (!skip)
            {
                this.ApplyMiss(hit.HitPoint, hit.HitNormal, hitOwnTeam, hitTargetType, node);
            }

            // Any ray hit ends the projectile, whether or not it dealt damage.
            this.DisableProjectile(cacheKey);

            return true;
        }

        return false;
    }


    bool OverlapHit(Vector3 position, Vector3 positionNext, PlayerEntityNode node)
    {
        // This function scans overlapping colliders and finds potential collisions.
        var motionContext = node.Health;
        var damageContext = node.Stats;

        var projectileSpeed = motionContext.GetSpeed() * Time.deltaTime;

        this.visitedRigidbodies.Clear();
        // Candidates are all colliders on PhysicsLayers.SecondaryMask inside a sphere whose radius
        // comes from Stats.GetAgility. Each collider is mapped to its root object, then to a
        // Player target ID and its rigidbody.
        var collidersInRange = Physics.OverlapSphere(position, damageContext.GetAgility(),
            PhysicsLayers.SecondaryMask);
        var type = TargetType.Player;
        for (var i = 0; i < collidersInRange.Length; i++)
        {
            var go = TransformUtility.GetRoot(collidersInRange[i].transform);
            var targetId = this.TargetIds.GetTargetId(type, go);

            var rigidbody = this.Rigidbodies.Get(type, targetId);

            if (!this.IsValidTarget(rigidbody, type, targetId, node))
                continue;

            var hit = this.TryHitRigidbody(rigidbody, position, positionNext, projectileSpeed, type, node);
            // The first accepted target ends the scan, and the remaining colliders are not tested.
            if (hit)
            {
                this.DisableProjectile(node.ID);
                return true;
            }
        }

        return false;
    }

    bool IsValidTarget(Rigidbody rigidbody, TargetType targetType, int targetId, PlayerEntityNode node)
    {
        // The rigidbody is marked as visited before the other checks run. A rejected target is
        // therefore not retested through its other colliders either.
        if (this.visitedRigidbodies.Contains(rigidbody))
            return false;
        this.visitedRigidbodies.Add(rigidbody);

        if (!this.IsTargetActive(targetId))
            return false;

        // Skip targets behind the projectile
        if (IsBehind(rigidbody.worldCenterOfMass, node.Health))
            return false;

        var targetEntity = this.TeamIndices.GetTargetId(targetType, targetId);
        if (this.IsOwnTeam(targetEntity, targetType, node.CubeInfo))
            return false;

        return true;
    }

    bool IsTargetActive(int targetId)
    {
        // A target ID with no PlayerNode10 counts as active. The target is rejected only when its
        // node is found and its Position reports disabled.
        if (!this.GetNodesDb().TryQueryNode<PlayerNode10>(targetId, out var target))
            return true;

        if (!target.Position.IsEnabled())
            return false;

        return true;
    }

    bool TryHitRigidbody(Rigidbody rigidbody, Vector3 positionCurrent, Vector3 positionNext, float speed, TargetType targetType, PlayerEntityNode node)
    {
        // Targets for which IsWithinGroundClearance reports true are not splashed here. RaycastHit
        // treats the same check as a direct hit.
        if (TransformUtility.IsWithinGroundClearance(rigidbody, targetType, node.Stats.GetEndurance(), this.TargetIds, this.ShieldRules))
        {
            return false;
        }

        // Compares the target's squared distance to the segment start now with its distance to the
        // segment end one frame of its own velocity later. If the distance grows, a splash lands
        // at the point on the segment closest to the centre of mass. Example: a still target at
        // (0,0,5) and a segment from (0,0,0) to (0,0,10) give 25 and 25, so no hit. With an end of
        // (0,0,11), 36 is greater than 25 and the splash lands at (0,0,5).
        var distance = (rigidbody.worldCenterOfMass - positionCurrent).sqrMagnitude;
        var dist = (rigidbody.worldCenterOfMass + rigidbody.velocity * Time.deltaTime - positionNext).sqrMagnitude;
        if (dist > distance)
        {
            var playerID = this.GetTargetIndex(rigidbody, targetType);

            var hitPos = SpreadMath.ClosestPointOnSegment(positionCurrent, positionNext, rigidbody.worldCenterOfMass);

            var result = new TargetTrackingData();
            // The splash record is marked as Environment, with a normal opposite to the
            // projectile's facing, because no surface was struck.
            result.TargetKind = TargetType.Environment;
            result.HitNormal = -node.Position.Transform.forward;

            this.ApplySplash(ref result, hitPos, playerID, targetType, node);

            return true;
        }

        return false;
    }

    void DisableProjectile(int nodeId)
    {
        // Queues the ID so that DisablePending deactivates the object on the next tick. The lookup
        // reads back the entry just appended, which is nodeId. Disabling the same node twice
        // queues its ID twice, and DisablePending handles both entries without error.
        this.pendingDisable.Add(nodeId);
        if (this.GetNodesDb().TryQueryNode<PlayerEntityNode>(this.pendingDisable[this.pendingDisable.Count - 1], out var node))
        {
            var id = node.ID;
            // Subscribers of the state-changed dispatcher receive the node ID while IsOn is still
            // true; IsOn is cleared right after.
            node.ActivationState.GetStateChanged().Dispatch(ref id);
            node.ActivationState.SetIsOn(false);
        }
    }

    bool IsOwnTeam(int targetIndex, TargetType targetType, CubeInfoSource source)
    {
        // A negative index, such as the -1 that GetTargetIndex returns for a missing rigidbody,
        // never counts as own team.
        if (targetIndex < 0)
            return false;

        var playerEntity = this.Teams.GetTargetGroup(targetType, targetIndex);
        // A target is own team when the group that Teams reports for it equals the shooter's
        // machine ID.
        return (source.GetMachineId() == playerEntity);
    }

    int GetTargetIndex(Rigidbody rigidbody, TargetType targetType)
    {
        if (rigidbody == null)
            return -1;

        // Resolves the root object, then the target ID through TargetIds, then the index through
        // TeamIndices.
        var playerGO = TransformUtility.GetRoot(rigidbody.transform);
        var playerID = this.TargetIds.GetTargetId(targetType, playerGO);
        var playerEntity = this.TeamIndices.GetTargetId(targetType, playerID);
        return playerEntity;
    }

    List<CubeSegment> ComputeDamageSegments(CubeEntity cube, TargetTrackingData hit, ShotStats stats)
    {
        this.hitSegments.Clear();
        // CalculateCosts takes the cube and all five damage values from the shot stats.
        // BuildResultList writes into hitSegments, which is then returned, so the caller gets the
        // shared list and not a copy.
        var playersInRangeDirty = this.Zones.CalculateCosts(cube, stats.BaseDamage(), stats.DamageModifier(),
            stats.DamageMultiplier(), stats.DamageBoost(), stats.DamageSpread());
        this.Zones.BuildResultList(hit.TargetId, playersInRangeDirty, ref this.hitSegments);
        return this.hitSegments;
    }

    void ApplySplash(ref TargetTrackingData hit, Vector3 hitPosition, int targetIndex, TargetType targetType, PlayerEntityNode node)
    {
        // Projectiles from non-local shooters still stop on contact, but only the local shooter
        // computes splash damage and effects.
        if (!node.CubeInfo.IsLocal())
            return;

        node.WeaponData.stackableHit.value = true;

        // The splash search uses Stats.GetStrength as its range, plus the projectile's facing and
        // the additionalHits and coneAngle values from ExplosionSettings.
        var conn = this.FindSplashTargets(ref hit, hitPosition, node.Stats.GetStrength(), node);

        var isLocalShot = targetIndex == node.CubeInfo.GetPlayerId();
        // The hit point is overwritten with the splash centre. When called from TryHitRigidbody,
        // this is the closest point on the segment.
        hit.HitPoint = hitPosition;

        var thisHitType = TargetType.Player;

        //let's get the aoe hit
        var hitPlayers = this.ApplySplashDamage(node, ref hit, conn.playerBuckets, TargetType.Player);

        // When no damage segment results, the splash is reported as an environment miss. The
        // effect event below is dispatched in both cases.
        if (!hitPlayers)
            //if we are hitting something else than a player say so, for now just say environment 
        {
            thisHitType = TargetType.Environment;
            this.DispatchMiss(hitPosition, -node.Position.Transform.forward, true, isLocalShot, TargetType.Environment,
                node);
        }
        else //otherwise it's a player
        {
            thisHitType = TargetType.Player;
        }

        // Determine hit particles stacks
        var stacks = node.WeaponData.currentStackIndex;
        // Converts the current stacks to a percentage of the maximum. Example: 3 stacks out of 5
        // give 60, and DispatchSplashDamage computes the same value.
        var multiplier = stacks * 100 / node.WeaponData.buffMaxStacks;

        var hitEnemy = this.Teams.IsLocalTarget(thisHitType, targetIndex);
        var instance = new SpawnDescriptor(thisHitType, node.Inventory.itemDescriptor,
            node.CubeInfo.IsEnemy(), true, isLocalShot, hitPosition, Quaternion.identity, Vector3.up,
            hitEnemy, true, false, null, multiplier, true, false);

        node.HitEvents.hitEnemySplash.Dispatch(ref instance);
    }

    void ApplyDirectHit(TargetTrackingData hit, PlayerEntityNode node)
    {
        if (!node.CubeInfo.IsLocal())
            return;


        var hitPosition = hit.HitPoint;
        var target = hit.TargetKind;
        var grid = this.Lookup.Get(target, hit.TargetId);
        var hitEntity = this.TeamIndices.GetTargetId(target, hit.TargetId);
        var targetPlayer = this.Rigidbodies.Get(target, hit.TargetId);


        // The struck cube comes from the hit result and the target's grid in Lookup. Its damage
        // segments go to DispatchDamage, which does nothing when the list is empty.
        var cube = CubeFaceUtility.ResolveCellData(hit.Result.rzo, grid);
        var dScore = this.ComputeDamageSegments(cube, hit, node.Movement);


        //damages the target
        this.DispatchDamage(dScore, hit.HitPoint, target, node.Position.Transform.position, hit.HitNormal,
            node.CubeInfo.GetMachineId(), node.Inventory.itemDescriptor);


        //information for the rendering
        var hitEnemy = this.Teams.IsLocalTarget(target, hitEntity);
        // hitSelf records whether the shooter's own player ID is the local target.
        var hitSelf = this.Teams.IsLocalTarget(target, node.CubeInfo.GetPlayerId());
        var instance = new SpawnDescriptor(target, node.Inventory.itemDescriptor,
            node.CubeInfo.IsEnemy(), true, false, hitPosition, Quaternion.identity,
            hit.HitNormal, hitEnemy, hitSelf, false, targetPlayer, 0, true, false);

        // Team bases and equalizer crystals each have their own hit event; every other direct
        // target uses hitEnemy.
        switch (target)
        {
            case TargetType.TeamBase:
                node.HitEvents.hitProtonium.Dispatch(ref instance);
                break;
            case TargetType.EqualizerCrystal:
                node.HitEvents.hitEqualizer.Dispatch(ref instance);
                break;
            default:
                node.HitEvents.hitEnemy.Dispatch(ref instance);
                break;
        }
    }

    void ApplyMiss(Vector3 hitPosition, Vector3 normal, bool hitOwnTeam, TargetType targetType, PlayerEntityNode node)
    {
        if (!node.CubeInfo.IsLocal())
            return;

        // hitOwnTeam is passed in DispatchMiss's isLocal position, and the miss is never marked as
        // a splash.
        this.DispatchMiss(hitPosition, normal, false, hitOwnTeam, targetType, node);

        // The effect's up axis is turned to face along the surface normal.
        var rotation = Quaternion.FromToRotation(Vector3.up, normal);
        var instance = new SpawnDescriptor(targetType, node.Inventory.itemDescriptor,
            node.CubeInfo.IsEnemy(), false, hitOwnTeam, hitPosition, rotation, Vector3.up,
            false, false, false, null, 0, true, false);

        // Own-team hits are checked before FusionShield, so an own-team shield hit raises hitSelf.
        if (hitOwnTeam)
        {
            node.HitEvents.hitSelf.Dispatch(ref instance);
        }
        else if (targetType == TargetType.FusionShield)
        {
            node.HitEvents.hitFusionShield.Dispatch(ref instance);
        }
        else
        {
            node.HitEvents.hitEnvironment.Dispatch(ref instance);
        }
    }

    TargetFinder.TargetBuckets FindSplashTargets(ref TargetTrackingData hit, Vector3 origin, float range, PlayerEntityNode node)
    {
        var conn = new TargetFinder.SearchParams();
        conn.origin = origin;
        conn.range = range;
        conn.direction = node.Position.Transform.forward;
        conn.rayCount = node.ExplosionSettings.additionalHits;
        conn.spreadAngle = node.ExplosionSettings.coneAngle;

        var sett = new TargetFinder.SearchContext();
        sett.idLookup = this.TargetIds;
        sett.rigidbodies = this.Rigidbodies;
        sett.shapes = this.Lookup;
        sett.indexA = this.TeamIndices;
        sett.indexB = this.Teams;
        sett.stateIndex = node.CubeInfo.GetMachineId();


        // FindTargets groups the cubes it finds in playerBuckets under int keys. CollectTeamDamage
        // later passes each key on as the team ID.
        var detection = TargetFinder.FindTargets(ref conn, ref sett, ref hit);
        return detection;
    }

    bool ApplySplashDamage(PlayerEntityNode node, ref TargetTrackingData hit, Dictionary<int, FasterList<CubeEntity>> buckets, TargetType targetType)
    {
        this.hitSegments.Clear();
        // Groups are processed only when the search found any. A true result means at least one
        // damage segment was produced and dispatched.
        if (buckets.Count > 0)
        {
            this.CollectTeamDamage(buckets, node);
        }

        if (this.hitSegments.Count > 0)
        {
            this.DispatchSplashDamage(targetType, ref hit, node);
            return true;
        }

        return false;
    }

    void CollectTeamDamage(Dictionary<int, FasterList<CubeEntity>> buckets, PlayerEntityNode node)
    {
        foreach (var pair in buckets)
        {
            var teamId = pair.Key;
            var players = pair.Value;
            this.CollectGroupDamage(players, teamId, node);
        }
    }

    void CollectGroupDamage(FasterList<CubeEntity> cubes, int teamId, PlayerEntityNode node)
    {
        var col = node.Stats;
        var hitScan = node.Movement;
        var colType = node.WeaponData;

        this.cubeDamage.Clear();
        // Total splash damage before splitting is boost × base × multiplier × (level + stacks ×
        // damagePerStack). Example: boost 1, base 100, multiplier 1, level 1, 2 stacks and 1
        // damage per stack give 300.
        var damage = (hitScan.DamageBoost() *
                      hitScan.BaseDamage() *
                      hitScan.DamageMultiplier() *
                      (col.GetLevel() + colType.currentStackIndex * colType.buffDamagePerStack));

        for (var i = 0; i < cubes.Count; i++)
        {
            var player = cubes[i];
            // Each cube gets the total divided by the cube count, rounded up by Mathf.CeilToInt.
            // Example: 300 over 4 cubes gives 75 each. Zones.Propagate then spreads each share
            // into cubeDamage using DamageSpread.
            var individualDamage = Mathf.CeilToInt(damage / cubes.Count);
            this.Zones.Propagate(player, individualDamage, hitScan.DamageSpread(),
                ref this.cubeDamage);
        }

        if (this.cubeDamage.Count > 0)
            this.Zones.BuildResultList(teamId, this.cubeDamage, ref this.hitSegments);
    }

    void DispatchSplashDamage(TargetType targetType, ref TargetTrackingData hit, PlayerEntityNode node)
    {
        if (this.hitSegments.Count > 0)
        {
            // Only the first segment's machine and grid position set the impact offset; all
            // segments are sent in one DamageCubeCommand.
            var targetPlayer = this.Rigidbodies.Get(targetType, this.hitSegments[0].machineId);
            var aimedPos = TargetGridMath.GetWorldPosition(this.hitSegments[0].gridPosition, targetPlayer, targetType);
            var hitImpact = hit.HitPoint - aimedPos;
            var stacks = node.WeaponData.currentStackIndex;
            var multiplier = stacks * 100 / node.WeaponData.buffMaxStacks;
            this.weaponCubeData.Configure(node.CubeInfo.GetMachineId(), hitImpact, hit.HitNormal, node.Inventory.itemDescriptor, this.hitSegments,
                this.Randomizer.GetElapsedSeconds(), targetType, multiplier);
            this.damageCubeCommand.Inject(this.weaponCubeData).Execute();
        }
    }

    void DispatchDamage(List<CubeSegment> segments, Vector3 hitPoint, TargetType targetType, Vector3 origin, Vector3 normal, int shooterId, ItemDescriptor item)
    {
        if (segments.Count > 0)
        {
            var conn = segments[0];
            var targetPlayer = this.Rigidbodies.Get(targetType, conn.machineId);
            var aimedPos = TargetGridMath.GetWorldPosition(conn.gridPosition, targetPlayer, targetType);
            var hitImpact = hitPoint - aimedPos;
            // Direct hits always send a stack multiplier of 0.
            this.weaponCubeData.Configure(shooterId, hitImpact, normal, item, segments, this.Randomizer.GetElapsedSeconds(), targetType, 0);
            this.damageCubeCommand.Inject(this.weaponCubeData).Execute();
        }
    }

    void DispatchMiss(Vector3 hitPosition, Vector3 normal, bool isSplash, bool isLocal, TargetType targetType, PlayerEntityNode node)
    {
        this.shotData.Set(node.CubeInfo.GetMachineId(), node.Inventory.itemDescriptor, hitPosition, normal, isSplash, isLocal, this.Randomizer.GetElapsedSeconds(),
            targetType);
        this.fireMissCommand.Inject(this.shotData);
        this.fireMissCommand.Execute();
    }

    HitSweep.RayData BuildRay(Vector3 start, Vector3 end, out Vector3 direction, out float length)
    {
        // The direction is normalized by the segment length, and the length is kept as the ray
        // distance; RaycastHit discards the length.
        direction = end - start;
        length = direction.magnitude;
        direction = direction / length;

        var rayData = new HitSweep.RayData();
        rayData.gnx = start;
        rayData.gny = direction;
        rayData.gnz = length;
        return rayData;
    }

    void DisablePending()
    {
        if (this.pendingDisable.Count > 0)
        {
            // Nodes that can no longer be queried are skipped. The list is cleared afterwards,
            // even when it was already empty.
            for (var i = 0; i < this.pendingDisable.Count; i++)
            {
                if (this.GetNodesDb().TryQueryNode<PlayerEntityNode>(this.pendingDisable[i],
                        out var node))
                    node.Position.Transform.gameObject.SetActive(false);
            }
        }

        this.pendingDisable.FastClear();
    }

    internal struct ZoneEntry
    {
        public CubeEntity Cube;
        public int Slot;
        public int Hits;
    }
}
