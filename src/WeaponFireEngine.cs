/// <summary>
/// Svelto engine that turns slot-change events on WeaponNode5 nodes into ally heals and hit
/// effects. Adding a node subscribes OnSlotChanged, and removing it unsubscribes. For a local,
/// tracked, not-yet-hit shot on an allowed target, each event asks the damage tracker for per-cube
/// heal amounts and runs the prebuilt HealAllyCommand on the resulting segments. A hit event
/// follows whenever the node is found.
/// </summary>
internal sealed class WeaponFireEngine : Svelto.ECS.SingleNodeEngine<WeaponNode5>, Svelto.IoC.IInitialize, Svelto.ECS.IQueryableNodeEngine, Svelto.ECS.IEngine {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private WeaponTargetMap nodeDatabase;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private RigidbodyRegistry spatialService;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private TargetDamageTracker targetingService;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Svelto.Command.ICommandFactory commandFactory;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ElapsedTimer shotDataService;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Svelto.ECS.IEngineNodeDB engineNodesDB;

    /// <summary>
    /// hitCubes, segments and shotData are scratch buffers that are cleared or reinitialized on
    /// every hit.
    /// </summary>
    private System.Collections.Generic.Dictionary<CubeEntity, int> hitCubes = new System.Collections.Generic.Dictionary<CubeEntity, int>();

    private System.Collections.Generic.List<CubeSegment> segments = new System.Collections.Generic.List<CubeSegment>(32);

    private HealAllyCommand healAllyCommand;

    private WeaponShotData shotData = new WeaponShotData();

    [Svelto.IoC.InjectAttribute]
    public WeaponTargetMap NodeDatabase {
        get {
            return nodeDatabase;
        }
        private set {
            nodeDatabase = value;
        }
    }

    [Svelto.IoC.InjectAttribute]
    public RigidbodyRegistry SpatialService {
        get {
            return spatialService;
        }
        private set {
            spatialService = value;
        }
    }

    [Svelto.IoC.InjectAttribute]
    public TargetDamageTracker TargetingService {
        get {
            return targetingService;
        }
        private set {
            targetingService = value;
        }
    }

    [Svelto.IoC.InjectAttribute]
    public Svelto.Command.ICommandFactory CommandFactory {
        get {
            return commandFactory;
        }
        private set {
            commandFactory = value;
        }
    }

    [Svelto.IoC.InjectAttribute]
    public ElapsedTimer ShotDataService {
        get {
            return shotDataService;
        }
        private set {
            shotDataService = value;
        }
    }

    private Svelto.ECS.IEngineNodeDB GetNodesDB() {
        return engineNodesDB;
    }

    public Svelto.ECS.IEngineNodeDB nodesDB {
        set {
            engineNodesDB = value;
        }
    }

    void Svelto.IoC.IInitialize.OnDependenciesInjected() {
        // The heal command is built once here and then reused for every hit through Inject and
        // Execute.
        healAllyCommand = CommandFactory.Build<HealAllyCommand>();
    }

    protected override void Add(WeaponNode5 node) {
        node.akvt.GetSlotChangedDispatcher().subscribers += OnSlotChanged;
    }

    protected override void Remove(WeaponNode5 node) {
        node.akvt.GetSlotChangedDispatcher().subscribers -= OnSlotChanged;
    }

    private void OnSlotChanged(IItemSlots slots, int nodeId) {
        // If the nodes DB no longer has this id, the handler ends without dispatching any hit
        // event.
        if (GetNodesDB().TryQueryNode(nodeId, out WeaponNode5 node) == false) {
            return;
        }
        // Only the first tracking entry is processed.
        TargetTrackingData tracking = slots.GetTrackingData()[0];
        ProcessHit(node, tracking);
    }

    private void ProcessHit(WeaponNode5 node, TargetTrackingData tracking) {
        CubeInfoSource infoSource = node.akvv;
        bool didApplyPayload = false;
        Simulation.Hardware.Weapons.TargetType targetKind = tracking.TargetKind;
        // All five conditions must hold. Short-circuiting means the healer rule is checked only
        // after the tracker reports targets.
        if (tracking.IsTracked && infoSource.IsLocal() && tracking.HasHit == false && TargetingService.HasTargets(targetKind, tracking.TargetId) && IsTargetAllowed(infoSource.GetMachineId(), tracking.TargetId)) {
            IVoxelGrid grid = NodeDatabase.Get(targetKind, tracking.TargetId);
            CubeEntity hitCube = CubeFaceUtility.ResolveCellData(tracking.Result.rzo, grid);
            segments.Clear();
            CollectSegments(tracking, node.akvu, hitCube, segments, node);
            if (segments != null && segments.Count > 0) {
                UnityEngine.Rigidbody body = SpatialService.Get(targetKind, tracking.TargetId);
                // The offset stores the hit point relative to the world position of the first
                // segment's cell, computed from the target's rigidbody.
                UnityEngine.Vector3 segmentPosition = TargetGridMath.GetWorldPosition(segments[0].gridPosition, body, targetKind);
                UnityEngine.Vector3 offset = tracking.HitPoint - segmentPosition;
                shotData.Initialize(tracking.TargetId, infoSource.GetMachineId(), infoSource.GetPlayerId(), segments, offset, tracking.HitNormal, node.akvs.itemDescriptor.itemSize, Simulation.Hardware.Weapons.TargetType.Player, ShotDataService.GetElapsedSeconds());
                healAllyCommand.Inject(shotData);
                healAllyCommand.Execute();
                // didApplyPayload becomes true only when at least one segment was produced, and
                // later it selects the ally event.
                didApplyPayload = true;
            }
        }
        DispatchHitEvents(node, tracking, didApplyPayload);
    }

    private bool IsTargetAllowed(int ownerId, int targetId) {
        PlayerNode9 playerNode = null;
        if (GetNodesDB().TryQueryNode(targetId, out playerNode)) {
            int playerValue = playerNode.PlayerState.GetHealerId();
            // A target with no PlayerNode9 is allowed. For a player, -1 means no healer and allows
            // any owner; otherwise only the matching owner is allowed. Example: healer 7 allows
            // owner 7 and blocks owner 3.
            return playerValue == -1 || playerValue == ownerId;
        }
        return true;
    }

    private void CollectSegments(TargetTrackingData tracking, ShotStats stats, CubeEntity hitCube, System.Collections.Generic.List<CubeSegment> result, WeaponNode5 node) {
        hitCubes.Clear();
        // The heal amount is the product of the four stat factors rounded up, so 12.5 becomes 13.
        // A report is appended only when the tracker added cubes.
        TargetingService.FillHealAmounts(tracking.TargetId, hitCube, UnityEngine.Mathf.CeilToInt(stats.BaseDamage() * stats.DamageModifier() * stats.DamageBoost() * stats.DamageMultiplier()), ref hitCubes);
        if (hitCubes.Count > 0) {
            TargetingService.AppendTargetReport(tracking.TargetId, hitCubes, result);
        }
    }

    private void DispatchHitEvents(WeaponNode5 node, TargetTrackingData tracking, bool didApplyPayload) {
        HitEvents hitEvents = node.akvw;
        SpawnDescriptor hitInfo = new SpawnDescriptor(tracking.TargetKind, node.akvs.itemDescriptor, !tracking.IsTracked, true, tracking.HasHit, tracking.HitPoint, UnityEngine.Quaternion.identity, tracking.HitNormal, tracking.HasHit, node.akvv.IsLocalPlayer(), tracking.IsTracked, null, 0, true, false);
        // Any TeamType other than Player always goes to hitEnvironment.
        if (hitInfo.TeamType != Simulation.Hardware.Weapons.TargetType.Player) {
            hitEvents.hitEnvironment.Dispatch(ref hitInfo);
            return;
        }
        // For Player, a laser that applied a payload goes to hitAlly, and a laser that applied
        // none and has no hit goes to hitSelf. Everything else goes to hitEnvironment.
        if (hitInfo.IsLaser && didApplyPayload) {
            hitEvents.hitAlly.Dispatch(ref hitInfo);
        } else {
            if (hitInfo.IsLaser && didApplyPayload == false && !tracking.HasHit) {
                hitEvents.hitSelf.Dispatch(ref hitInfo);
                return;
            }
            hitEvents.hitEnvironment.Dispatch(ref hitInfo);
        }
    }
}
