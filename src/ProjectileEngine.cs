/// <summary>
/// Moves registered projectile nodes along a ballistic arc on each physics tick, checks one fixed
/// step ahead for hits, and turns a hit into area damage or a miss report plus visual events. Add
/// and Remove keep the nodes and hitStates dictionaries under the same node ID, and PhysicsTick
/// walks nodes and looks up the matching state. UpdateProjectile checks range and lifetime, and
/// CheckCollision and SweepForHit test the next segment. ApplyHit, run only for local shots,
/// searches for targets, spreads damage through the shared damageByCube and damagedSegments
/// buffers, and sends it through the two commands built after injection. Deactivate ends a
/// projectile by dispatching its ID and switching it off.
/// </summary>
internal sealed class ProjectileEngine : Svelto.IoC.IInitialize, Svelto.Ticker.Legacy.IPhysicallyTickable, Svelto.ECS.Internal.INodesEngine, Svelto.Ticker.Legacy.ITickableBase, Svelto.ECS.Internal.INodeEngine, Svelto.ECS.IEngine
{
    internal struct HitRecord
    {
        public CubeEntity cube;
        public int targetId;
        public int damage;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private WeaponTargetMap physicsProvider;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private AiTeamService hitDispatchers;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private TargetRegistryService ballistics;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private TargetLockTracker surfaceResolver;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private PowerFlowSolver hitBuffers;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Svelto.Command.ICommandFactory commandFactory;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private GameObjectPool viewPool;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private RigidbodyRegistry targetQuery;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ElapsedTimer shotCalculator;
    /// <summary>
    /// Built once in OnDependenciesInjected and null until then, so ApplyHit and SendDamage depend
    /// on injection having finished.
    /// </summary>
    private FireMissCommand fireMissCommand;
    private DamageCubeCommand damageCubeCommand;
    /// <summary>
    /// One instance of each payload object is reused for every miss report and damage command,
    /// rather than one per shot.
    /// </summary>
    private ShotData shotData = new ShotData();
    private WeaponCubeData weaponCubeData = new WeaponCubeData();
    /// <summary>
    /// Active projectile nodes keyed by node ID. hitStates uses the same keys and PhysicsTick reads
    /// both with one key, so entries must be added and removed from both together.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, MatchNode> nodes = new System.Collections.Generic.Dictionary<int, MatchNode>();
    private System.Collections.Generic.Dictionary<int, HitSweep.HitState> hitStates = new System.Collections.Generic.Dictionary<int, HitSweep.HitState>();
    /// <summary>
    /// Shared segment buffer. DamageTargets clears it, DistributeDamage fills it through
    /// BuildResultList and SendDamage reads it, so it holds the result for only one target kind at
    /// a time.
    /// </summary>
    private System.Collections.Generic.List<CubeSegment> damagedSegments = new System.Collections.Generic.List<CubeSegment>(30);
    /// <summary>
    /// Damage per cube gathered by Propagate for one bucket; cleared at the start of each
    /// DistributeDamage call.
    /// </summary>
    private System.Collections.Generic.Dictionary<CubeEntity, int> damageByCube = new System.Collections.Generic.Dictionary<CubeEntity, int>(30);

    [Svelto.IoC.Inject]
    internal WeaponTargetMap PhysicsProvider
    {
        get { return physicsProvider; }
        private set { physicsProvider = value; }
    }

    [Svelto.IoC.Inject]
    internal AiTeamService HitDispatchers
    {
        get { return hitDispatchers; }
        private set { hitDispatchers = value; }
    }

    [Svelto.IoC.Inject]
    internal TargetRegistryService Ballistics
    {
        get { return ballistics; }
        private set { ballistics = value; }
    }

    [Svelto.IoC.Inject]
    internal TargetLockTracker SurfaceResolver
    {
        get { return surfaceResolver; }
        private set { surfaceResolver = value; }
    }

    [Svelto.IoC.Inject]
    internal PowerFlowSolver HitBuffers
    {
        get { return hitBuffers; }
        private set { hitBuffers = value; }
    }

    [Svelto.IoC.Inject]
    internal Svelto.Command.ICommandFactory CommandFactory
    {
        get { return commandFactory; }
        private set { commandFactory = value; }
    }

    [Svelto.IoC.Inject]
    internal GameObjectPool ViewPool
    {
        get { return viewPool; }
        private set { viewPool = value; }
    }

    [Svelto.IoC.Inject]
    internal RigidbodyRegistry TargetQuery
    {
        get { return targetQuery; }
        private set { targetQuery = value; }
    }

    [Svelto.IoC.Inject]
    internal ElapsedTimer ShotCalculator
    {
        get { return shotCalculator; }
        private set { shotCalculator = value; }
    }

    void Svelto.IoC.IInitialize.OnDependenciesInjected()
    {
        // Commands are built here because CommandFactory is only set once injection has run.
        damageCubeCommand = CommandFactory.Build<DamageCubeCommand>();
        fireMissCommand = CommandFactory.Build<FireMissCommand>();
    }

    public System.Type[] AcceptedNodes()
    { return new System.Type[] { typeof(MatchNode) }; }

    public void Add(Svelto.ECS.INode node)
    {
        // Node types other than MatchNode are ignored.
        if (node as MatchNode != null)
        {
            MatchNode matchNode = node as MatchNode;
            // Dictionary.Add throws if the ID is already registered, before hitStates is touched.
            nodes.Add(matchNode.ID, matchNode);
            // The view starts inactive; UpdateProjectile only moves a projectile whose object is
            // active in the hierarchy.
            matchNode.session.Transform.gameObject.SetActive(false);
            CubeInfoSource info = matchNode.ruleset;
            // Captures the injected services and the shooter's team tag, player id and fusion
            // shield layer at registration; PhysicsTick passes the current values to goh again on
            // every tick.
            hitStates.Add(matchNode.ID, new HitSweep.HitState
            {
                goa = HitDispatchers,
                gob = SurfaceResolver,
                goc = Ballistics,
                god = PhysicsProvider,
                goe = info.IsEnemy() ? HitSweep.gnk : HitSweep.gnj,
                gof = info.GetPlayerId(),
                gog = info.GetFusionShieldLayer()
            });
        }
    }

    public void Remove(Svelto.ECS.INode node)
    {
        if (node as MatchNode != null)
        {
            // Removing an unknown ID leaves both dictionaries unchanged.
            int iD = (node as MatchNode).ID;
            this.nodes.Remove(iD);
            this.hitStates.Remove(iD);
        }
    }

    public void PhysicsTick(float deltaSec)
    {
        // The dictionaries must not change while this loop runs, or the next MoveNext throws
        // InvalidOperationException.
        System.Collections.Generic.Dictionary<int, MatchNode>.Enumerator enumerator = this.nodes.GetEnumerator();
        while (enumerator.MoveNext())
        {
            MatchNode value = enumerator.Current.Value;
            // Relies on Add having stored a state for every node under the same key.
            HitSweep.HitState state = this.hitStates[enumerator.Current.Key];
            int layerMask = value.ruleset.GetPlayerId();
            bool flag = value.ruleset.GetFusionShieldLayer();
            string tag = value.ruleset.IsEnemy() ? HitSweep.gnk : HitSweep.gnj;
            // Passes the ruleset's current player id, shield layer and team tag to goh before this
            // tick's movement.
            state.goh(layerMask, flag, tag);
            this.UpdateProjectile(enumerator.Current.Value, ref state);
        }
    }

    /// <summary>
    /// Picks which HitEvents to raise from the hit data and whether damage was dealt. With HasHit
    /// set and no damage, only hitSelf fires. With damage, hitEnemy fires, plus hitSecondaryImpact
    /// when HasHit is false, and the kind checks still run. An unlocked TeamBase, a FusionShield or
    /// an unlocked EqualizerCrystal each end with their own event. Otherwise hitEnvironment fires
    /// only when no damage was dealt. Example: damage on a Player with HasHit false raises hitEnemy
    /// and hitSecondaryImpact only.
    /// </summary>
    private void DispatchHitEffects(MatchNode node, TargetTrackingData target, bool teamFlag, bool hitTarget, bool spawnFlag)
    {
        HitEvents events = node.eventLog;
        bool flag = node.ruleset.IsLocalPlayer();
        UnityEngine.Vector3 hitPoint = target.HitPoint;
        UnityEngine.Vector3 hitNormal = target.HitNormal;
        bool hasHit = target.HasHit;
        Simulation.Hardware.Weapons.TargetType kind = target.TargetKind;
        // Every event raised below receives this same descriptor.
        SpawnDescriptor descriptor = new SpawnDescriptor(kind, node.timer.itemDescriptor, node.ruleset.IsEnemy(), true, target.HasHit, hitPoint, UnityEngine.Quaternion.identity, hitNormal, spawnFlag, flag, false, null, 0, true, false);
        if (hasHit && !hitTarget)
        {
            events.hitSelf.Dispatch(ref descriptor);
            return;
        }
        if (hitTarget)
        {
            events.hitEnemy.Dispatch(ref descriptor);
            if (!hasHit)
            {
                events.hitSecondaryImpact.Dispatch(ref descriptor);
            }
        }
        if (kind == Simulation.Hardware.Weapons.TargetType.TeamBase && !target.IsLocked)
        {
            events.hitProtonium.Dispatch(ref descriptor);
            return;
        }
        if (kind == Simulation.Hardware.Weapons.TargetType.FusionShield)
        {
            events.hitFusionShield.Dispatch(ref descriptor);
            return;
        }
        if (kind == Simulation.Hardware.Weapons.TargetType.EqualizerCrystal && !target.IsLocked)
        {
            events.hitEqualizer.Dispatch(ref descriptor);
            return;
        }
        if (!hitTarget)
        {
            events.hitEnvironment.Dispatch(ref descriptor);
        }
    }

    /// <summary>
    /// Advances one projectile for this tick, but only while its object is active and it is
    /// switched on.
    /// </summary>
    private void UpdateProjectile(MatchNode node, ref HitSweep.HitState state)
    {
        UnityEngine.Transform t = node.session.Transform;
        if (t.gameObject.activeInHierarchy && node.playerLink.GetIsOn())
        {
            ProjectileMotion motion;
            motion = node.scoreboard;
            IDualRange range = node.chatChannel;
            UnityEngine.Vector3 targetPosition;
            CubeInfoSource info = node.ruleset;
            ActivationStateComponent activation = node.playerLink;
            IRangeSetting rangeSetting = node.lobby;
            IDualRange lifetime = node.chatChannel;
            // Distance is measured from the start position before the lock branch below shifts it.
            float distance = UnityEngine.Vector3.Distance(motion.GetStartPosition(), t.position);
            if (activation.GetIsLocked())
            {
                // Measures the time since the stored start, restarts that clock at now and clears
                // the lock flag, so this branch runs once per lock.
                float sinceLast = UnityEngine.Time.timeSinceLevelLoad - range.GetRangeMax();
                range.SetRangeMax(UnityEngine.Time.timeSinceLevelLoad);
                activation.SetIsLocked(false);
                // The target is the player rigidbody for this machine, pushed forward by its
                // velocity over that time. Example: position (0,0,0), velocity (2,0,0) and 0.5 s
                // give (1,0,0).
                targetPosition = this.TargetQuery.Get(Simulation.Hardware.Weapons.TargetType.Player, info.GetMachineId()).position;
                targetPosition += this.TargetQuery.Get(Simulation.Hardware.Weapons.TargetType.Player, info.GetMachineId()).velocity * sinceLast;
                UnityEngine.Vector3 id = motion.GetLeftPosition();
                UnityEngine.Vector3 result = targetPosition - id;
                // Shifts the start position, and with it the whole arc, by the gap between the
                // extrapolated target and the left position.
                motion.SetStartPosition(motion.GetStartPosition() + result);
            }
            float elapsed;
            // Counts from the time stored as the range max, which the lock branch has just reset
            // to now.
            elapsed = UnityEngine.Time.timeSinceLevelLoad - range.GetRangeMax();
            // Passing maxRange from the start, or living longer than the lifetime's range min,
            // ends the projectile before any collision test.
            if (distance > rangeSetting.maxRange || elapsed > lifetime.GetRangeMin())
            {
                Deactivate(node);
                return;
            }
            // On a hit the view has already been placed at the hit point and deactivated, so its
            // position must not be overwritten.
            if (this.CheckCollision(elapsed, node, ref state))
            {
                return;
            }
            // Position is recomputed from the start of the arc on each tick rather than stepped
            // forward, so no step error builds up.
            t.position = this.ComputePosition(elapsed, motion.GetStartPosition(), motion.GetControlPosition(), node.matchmaker.gravity);
        }
    }

    /// <summary>
    /// Constant-acceleration position: origin + velocity·t + ½·gravity·t². Example: velocity
    /// (0,10,0), gravity (0,-9.81,0) and t = 2 give a height change of 20 - 19.62 = 0.38.
    /// </summary>
    private UnityEngine.Vector3 ComputePosition(float time, UnityEngine.Vector3 origin, UnityEngine.Vector3 velocity, UnityEngine.Vector3 gravity)
    {
        UnityEngine.Vector3 result = velocity * time;
        UnityEngine.Vector3 result2 = 0.5f * gravity * time * time;
        return origin + result + result2;
    }

    /// <summary>
    /// Tests the segment from this tick's position to where the arc will be one fixed physics step
    /// later, so a hit is found before the projectile passes it.
    /// </summary>
    private bool CheckCollision(float elapsed, MatchNode node, ref HitSweep.HitState state)
    {
        ProjectileMotion motion = node.scoreboard;
        float time = elapsed;
        UnityEngine.Vector3 vector = this.ComputePosition(time, motion.GetStartPosition(), motion.GetControlPosition(), node.matchmaker.gravity);
        UnityEngine.Vector3 vector2 = this.ComputePosition(time + UnityEngine.Time.fixedDeltaTime, motion.GetStartPosition(), motion.GetControlPosition(), node.matchmaker.gravity);
        return this.SweepForHit(vector, vector, vector2, node, ref state, elapsed);
    }

    /// <summary>
    /// Builds rays for the segment and seeds the tracking data with the start point and a normal
    /// facing back along the ray; gns then decides the hit. On a hit, only a local shot applies
    /// damage, but every shot moves its view to the hit point and is deactivated. Returns whether a
    /// hit occurred.
    /// </summary>
    private bool SweepForHit(UnityEngine.Vector3 start, UnityEngine.Vector3 sweepStart, UnityEngine.Vector3 end, MatchNode node, ref HitSweep.HitState state, float elapsed)
    {
        HitSweep.HitState sweepState = state;
        UnityEngine.Vector3 direction;
        float length;
        HitSweep.RayData ray = this.MakeRay(start, end, out direction, out length);
        TargetTrackingData target = new TargetTrackingData
        {
            HitPoint = start,
            HitNormal = -direction
        };
        // Overwrites direction and length from the first ray; only the normal set above uses the
        // first ray's direction.
        HitSweep.RayData sweepRay = this.MakeRay(sweepStart, end, out direction, out length);
        bool flag = HitSweep.gns(ref ray, ref sweepRay, ref sweepState, ref target);
        if (flag)
        {
            if (node.ruleset.IsLocal())
            {
                this.ApplyHit(node, target, elapsed);
            }
            node.session.Transform.position = target.HitPoint;
            this.Deactivate(node);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Turns a local hit into damage or a miss. The area search and damage run only when the kind
    /// is not FusionShield and HasHit is false. Players, team bases and crystals are handled in
    /// that order, and each pass reuses damagedSegments. If none of them produced damage, a miss is
    /// reported through fireMissCommand with the hit data and timer. Effects are dispatched last,
    /// using the combined damage result.
    /// </summary>
    private void ApplyHit(MatchNode node, TargetTrackingData target, float elapsed)
    {
        DamageProfile damage = node.rewards;
        CubeInfoSource info = node.ruleset;
        float radius = damage.GetDamageRadius();
        Simulation.Hardware.Weapons.TargetType kind = target.TargetKind;
        bool flag = false;
        bool flag2 = false;
        bool flag3 = false;
        if (kind != Simulation.Hardware.Weapons.TargetType.FusionShield && !target.HasHit)
        {
            TargetFinder.TargetBuckets buckets = this.SearchTargets(node, radius, ref target);
            flag = this.DamageTargets(node, ref target, buckets.playerBuckets, Simulation.Hardware.Weapons.TargetType.Player);
            flag2 = this.DamageTargets(node, ref target, buckets.teamBaseBuckets, Simulation.Hardware.Weapons.TargetType.TeamBase);
            flag3 = this.DamageTargets(node, ref target, buckets.crystalBuckets, Simulation.Hardware.Weapons.TargetType.EqualizerCrystal);
        }
        if (!flag && !flag2 && !flag3)
        {
            this.shotData.Set(info.GetMachineId(), node.timer.itemDescriptor, target.HitPoint, target.HitNormal, true, target.HasHit, this.ShotCalculator.GetElapsedSeconds(), kind);
            this.fireMissCommand.Inject(this.shotData).Execute();
        }
        this.DispatchHitEffects(node, target, info.IsEnemy(), flag || flag2 || flag3, false);
    }

    /// <summary>
    /// Clears the shared segment list, fills it from the buckets and sends one damage command if
    /// any segments came out. Returns whether a command was sent. An empty bucket dictionary
    /// returns false without calling CollectDamage.
    /// </summary>
    private bool DamageTargets(MatchNode node, ref TargetTrackingData target, System.Collections.Generic.Dictionary<int, Svelto.DataStructures.FasterList<CubeEntity>> buckets, Simulation.Hardware.Weapons.TargetType kind)
    {
        this.damagedSegments.Clear();
        if (buckets.Count > 0)
        {
            this.CollectDamage(buckets, node);
        }
        if (this.damagedSegments.Count > 0)
        {
            this.SendDamage(kind, ref target, node);
            return true;
        }
        return false;
    }

    /// <summary>
    /// The offset is the hit point relative to the world position of the first segment's grid cell
    /// on that target's rigidbody. Example: a hit at (5,1,0) and a cell at (4,1,0) give (1,0,0).
    /// </summary>
    private void SendDamage(Simulation.Hardware.Weapons.TargetType kind, ref TargetTrackingData target, MatchNode node)
    {
        if (this.damagedSegments.Count > 0)
        {
            UnityEngine.Rigidbody body = this.TargetQuery.Get(kind, this.damagedSegments[0].machineId);
            UnityEngine.Vector3 worldPosition = TargetGridMath.GetWorldPosition(this.damagedSegments[0].gridPosition, body, kind);
            UnityEngine.Vector3 offset = target.HitPoint - worldPosition;
            this.weaponCubeData.Configure(node.ruleset.GetMachineId(), offset, target.HitNormal, node.timer.itemDescriptor, this.damagedSegments, this.ShotCalculator.GetElapsedSeconds(), kind, 0);
            this.damageCubeCommand.Inject(this.weaponCubeData).Execute();
        }
    }

    /// <summary>
    /// Packs the hit point, damage radius, projectile facing and cone settings into search
    /// parameters, and the injected services plus the shooter's machine id into a context.
    /// FindTargets then returns the player, team base and crystal buckets.
    /// </summary>
    private TargetFinder.TargetBuckets SearchTargets(MatchNode node, float radius, ref TargetTrackingData target)
    {
        TargetFinder.SearchParams search = new TargetFinder.SearchParams
        {
            origin = target.HitPoint,
            range = radius,
            direction = node.session.Transform.forward,
            rayCount = node.spawnPoints.additionalHits,
            spreadAngle = node.spawnPoints.coneAngle
        };
        TargetFinder.SearchContext context = new TargetFinder.SearchContext
        {
            idLookup = HitDispatchers,
            rigidbodies = TargetQuery,
            shapes = PhysicsProvider,
            indexA = Ballistics,
            indexB = SurfaceResolver,
            stateIndex = node.ruleset.GetMachineId()
        };
        TargetFinder.TargetBuckets result = TargetFinder.FindTargets(ref search, ref context, ref target);
        return result;
    }

    /// <summary>
    /// Each bucket key is passed on as the target id, together with its cube list and the node's
    /// roster stats.
    /// </summary>
    private void CollectDamage(System.Collections.Generic.Dictionary<int, Svelto.DataStructures.FasterList<CubeEntity>> buckets, MatchNode node)
    {
        System.Collections.Generic.Dictionary<int, Svelto.DataStructures.FasterList<CubeEntity>>.Enumerator enumerator = buckets.GetEnumerator();
        while (enumerator.MoveNext())
        {
            System.Collections.Generic.KeyValuePair<int, Svelto.DataStructures.FasterList<CubeEntity>> current = enumerator.Current;
            int key = current.Key;
            Svelto.DataStructures.FasterList<CubeEntity> value = current.Value;
            this.DistributeDamage(value, key, node.roster);
        }
    }

    /// <summary>
    /// Splits one shot's damage evenly across the cubes hit on one target and lets Propagate spread
    /// each share into damageByCube. The result list is built only when some damage was recorded.
    /// </summary>
    private void DistributeDamage(Svelto.DataStructures.FasterList<CubeEntity> cubes, int targetId, ShotStats stats)
    {
        this.damageByCube.Clear();
        for (int i = cubes.Count - 1; i >= 0; i--)
        {
            CubeEntity cube = cubes[i];
            // Constant across the loop. Rounding up means the shares can add up to more than the
            // total. Example: BaseDamage 100 with every factor 1 over 3 cubes gives ceil(33.3) =
            // 34 per cube, 102 in all.
            int num = UnityEngine.Mathf.CeilToInt((float)stats.BaseDamage() * stats.DamageMultiplier() * stats.DamageBoost() * stats.DamageModifier() / (float)cubes.Count);
            this.HitBuffers.Propagate(cube, num, stats.DamageSpread(), ref this.damageByCube);
        }
        if (this.damageByCube.Count > 0)
        {
            this.HitBuffers.BuildResultList(targetId, this.damageByCube, ref this.damagedSegments);
        }
    }

    /// <summary>
    /// Returns the start point, the unit direction and the distance between the two points;
    /// direction and length are also handed back through the out parameters.
    /// </summary>
    private HitSweep.RayData MakeRay(UnityEngine.Vector3 from, UnityEngine.Vector3 to, out UnityEngine.Vector3 direction, out float length)
    {
        direction = to - from;
        length = direction.magnitude;
        direction /= length;
        return new HitSweep.RayData
        {
            gnx = from,
            gny = direction,
            gnz = length
        };
    }

    /// <summary>
    /// Dispatches the node ID on the state-changed event before switching the node off; once off,
    /// UpdateProjectile skips it until it is switched on again.
    /// </summary>
    private void Deactivate(MatchNode node)
    {
        int item = node.ID;
        node.playerLink.GetStateChanged().Dispatch(ref item);
        node.playerLink.SetIsOn(false);
    }
}
