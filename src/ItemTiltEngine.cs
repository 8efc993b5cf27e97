/// <summary>
/// Keeps per-machine and per-local-player presentation state in step with node add, remove and
/// value-set events. One engine groups nodes by machine id and re-evaluates the machine when
/// membership or a part's disabled flag changes. If exactly one node has an active weapon
/// transform, that node gets its support parent; otherwise nodes go back to their regular parent. A
/// second engine listens for stackable hits on local owners and writes a stack index that grows
/// while hits keep arriving within an expiry window. The tilt engine tracks local nodes by item key
/// and runs a per-frame task only while the most recently added item has nodes, turning their
/// averaged mount direction into the crosshair pitch.
/// </summary>
internal sealed class ParentSwitchEngine : Svelto.ECS.SingleNodeEngine<EntityNode2>, Svelto.ECS.IQueryableNodeEngine, Svelto.ECS.IEngine {
    private Svelto.ECS.IEngineNodeDB nodesDb;
    /// <summary>
    /// Buckets are created on first add and deleted when their last node is removed, so any id
    /// present here maps to a non-empty list.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, Svelto.DataStructures.FasterList<EntityNode2>> nodesByMachine = new System.Collections.Generic.Dictionary<int, Svelto.DataStructures.FasterList<EntityNode2>>();
    public ParentSwitchEngine() {
    }
    private Svelto.ECS.IEngineNodeDB GetNodesDB() {
        return this.nodesDb;
    }
    public Svelto.ECS.IEngineNodeDB nodesDB {
        set {
            this.nodesDb = value;
        }
    }
    /// <summary>
    /// Registers the node under its machine and recomputes that machine's parents so the new node
    /// counts at once. It then subscribes to the node's disabled flag so later changes reach
    /// OnPartDisabledChanged.
    /// </summary>
    protected override void Add(EntityNode2 node) {
        Svelto.DataStructures.FasterList<EntityNode2> nodes;
        int machineId;
        machineId = node.Body.GetMachineId();
        if (!this.nodesByMachine.TryGetValue(machineId, out nodes)) {
            this.nodesByMachine[machineId] = nodes = new Svelto.DataStructures.FasterList<EntityNode2>();
        }
        nodes.Add(node);
        this.UpdateParents(machineId);
        ((Svelto.ECS.DispatchOnSet<bool>)node.Health.isPartDisabled).NotifyOnValueSet(new System.Action<int, bool>(this.OnPartDisabledChanged));
    }
    /// <summary>
    /// The machine id is read first so an emptied bucket can be deleted. Unsubscribing means no
    /// further disabled-flag callbacks arrive for this node.
    /// </summary>
    protected override void Remove(EntityNode2 node) {
        int machineId;
        machineId = node.Body.GetMachineId();
        Svelto.DataStructures.FasterList<EntityNode2> nodes;
        if (this.nodesByMachine.TryGetValue(node.Body.GetMachineId(), out nodes)) {
            nodes.Remove(node);
            if (nodes.Count == 0) {
                this.nodesByMachine.Remove(machineId);
            }
        }
        ((Svelto.ECS.DispatchOnSet<bool>)node.Health.isPartDisabled).StopNotify(new System.Action<int, bool>(this.OnPartDisabledChanged));
    }
    /// <summary>
    /// Unknown node ids are ignored. A disabled node still on its support parent is forced back to
    /// its regular parent before the whole machine is re-evaluated.
    /// </summary>
    private void OnPartDisabledChanged(int nodeId, bool disabled) {
        EntityNode2 node;
        if (this.GetNodesDB().TryQueryNode<EntityNode2>(nodeId, out node)) {
            int machineId;
            machineId = node.Body.GetMachineId();
            if (node.Health.disabled && node.Audio.supportParent.activeSelf) {
                node.Audio.supportParent.SetActive(false);
                node.Targeting.regularParent.SetActive(true);
            }
            this.UpdateParents(machineId);
        }
    }
    /// <summary>
    /// Counts nodes whose weapon transform is active in hierarchy and remembers the first. With
    /// exactly one active node, only that node switches to its support parent and the method
    /// returns, leaving the others untouched. With zero, or two or more, every node whose support
    /// parent is active is switched back to its regular parent. Example: three nodes with two
    /// active gives singleActive false, so each node with an active support parent is flipped.
    /// </summary>
    private void UpdateParents(int machineId) {
        int activeCount;
        activeCount = 0;
        EntityNode2 firstActive;
        firstActive = null;
        int i;
        Svelto.DataStructures.FasterList<EntityNode2> nodes;
        if (this.nodesByMachine.TryGetValue(machineId, out nodes)) {
            for (i = 0; i < nodes.Count; i++) {
                EntityNode2 node;
                node = nodes[i];
                if (((UnityEngine.Component)node.Weapon.Transform).gameObject.activeInHierarchy) {
                    if (activeCount == 0) {
                        firstActive = node;
                    }
                    activeCount++;
                }
            }
            bool singleActive;
            singleActive = activeCount == 1;
            if (singleActive && (object)firstActive != null) {
                firstActive.Audio.supportParent.SetActive(true);
                firstActive.Targeting.regularParent.SetActive(false);
                return;
            }
            int j;
            for (j = 0; j < nodes.Count; j++) {
                EntityNode2 other;
                other = nodes[j];
                UnityEngine.GameObject supportParent;
                supportParent = other.Audio.supportParent;
                UnityEngine.GameObject regularParent;
                regularParent = other.Targeting.regularParent;
                // Only nodes out of step are touched, so nodes already on their regular parent get
                // no SetActive calls.
                if (supportParent.activeSelf != singleActive) {
                    supportParent.SetActive(singleActive);
                    regularParent.SetActive(!singleActive);
                }
            }
            return;
        }
    }
}
/// <summary>
/// Holds a map from int keys to healer data that is reachable only through the interface property.
/// </summary>
internal sealed class HealingAssistBonusComponent : Simulation.SinglePlayer.IHealingAssistBonusComponent {
    private System.Collections.Generic.Dictionary<int, Simulation.IHealerData> healedHealthMap = new System.Collections.Generic.Dictionary<int, Simulation.IHealerData>();
    public HealingAssistBonusComponent() {
    }
    System.Collections.Generic.Dictionary<int, Simulation.IHealerData> Simulation.SinglePlayer.IHealingAssistBonusComponent.healedHealthMap {
        get {
            return this.healedHealthMap;
        }
    }
}
/// <summary>
/// stackCount and lastHitTime are engine fields, not per-node fields, so every local BuffStackNode
/// shares one stack and one timer.
/// </summary>
internal sealed class BuffStackEngine : Svelto.ECS.Internal.INodesEngine, Svelto.ECS.IQueryableNodeEngine, Svelto.ECS.Internal.INodeEngine, Svelto.ECS.IEngine {
    private Svelto.ECS.IEngineNodeDB nodesDb;
    private int stackCount;
    private float lastHitTime;
    public BuffStackEngine() {
    }
    private Svelto.ECS.IEngineNodeDB GetNodesDB() {
        return this.nodesDb;
    }
    public Svelto.ECS.IEngineNodeDB nodesDB {
        set {
            this.nodesDb = value;
        }
    }
    public System.Type[] AcceptedNodes() {
        return new System.Type[] { typeof(BuffStackNode) };
    }
    public void Add(Svelto.ECS.INode node) {
        BuffStackNode stackNode;
        stackNode = node as BuffStackNode;
        // Each value set on the node's hit flag arrives in OnStackableHit together with the node
        // id.
        stackNode.buffStack.stackableHit.NotifyOnValueSet(new System.Action<int, bool>(this.OnStackableHit));
    }
    public void Remove(Svelto.ECS.INode node) {
        BuffStackNode stackNode;
        stackNode = node as BuffStackNode;
        stackNode.buffStack.stackableHit.StopNotify(new System.Action<int, bool>(this.OnStackableHit));
    }
    /// <summary>
    /// Ignores ids missing from the database and owners that are not local. A hit within
    /// buffStackExpireTime of the previous hit raises the stack by one, capped at buffMaxStacks; a
    /// later hit resets it to 0. Example: with expire 2, a last hit at 10 and a new hit at 11.5,
    /// the gap is 1.5 ≤ 2, so a count of 3 becomes 4 unless the max is 3. A false value resets both
    /// count and time.
    /// </summary>
    private void OnStackableHit(int nodeId, bool hit) {
        BuffStackNode node;
        if (this.GetNodesDB().TryQueryNode<BuffStackNode>(nodeId, out node) && node.owner.IsLocal()) {
            if (hit) {
                float now;
                now = UnityEngine.Time.timeSinceLevelLoad;
                if (now - this.lastHitTime <= node.buffStack.buffStackExpireTime) {
                    this.stackCount = UnityEngine.Mathf.Min(node.buffStack.buffMaxStacks, this.stackCount + 1);
                } else {
                    this.stackCount = 0;
                }
                // The timestamp moves on every hit, so a steady stream of hits keeps extending the
                // window.
                this.lastHitTime = now;
            } else {
                this.stackCount = 0;
                this.lastHitTime = 0f;
            }
            node.buffStack.currentStackIndex = this.stackCount;
        }
    }
}
internal sealed class EntityNode4 : Svelto.ECS.NodeWithID {
    public WeaponConfig weaponConfig;
    public PositionComponent Movement;
    public MovementData2 movementData;
    public IMachineSideHolder Equipment;
    public GroundedState Stats;
    public IPendingForces Skills;
    public BuffsComponent Buffs;
    public ICentreOfMassDistance centreOfMassDistance;
    public IMaxSpeedSettings maxSpeedSettings;
    public MovementSettings movementSettings;
    public AudioComponent movementState;
    public ITurnRateSettings turnRateSettings;
    public DamageData Animation;
    public AmmoData ammoData;
    public SlopeSettings slopeSettings;
    public MovementLimits movementLimits;
    public AiComponent Ai;
    public AerofoilComponent Spawn;
    public PhysicsComponent Physics;
    public VisionComponent Vision;
    public LifetimeComponent Lifetime;
    public EntityNode4() {
    }
}
/// <summary>
/// Only locally owned nodes are tracked. The tilt task should run exactly while the current item
/// key's bucket is non-empty, and currentItemKey stays 0 until an item is added.
/// </summary>
internal sealed class ItemTiltEngine : Svelto.ECS.SingleNodeEngine<EntityNode8>, Svelto.IoC.IInitialize {
    private CrosshairContext crosshair;
    private InventoryEvents inventory;
    private System.Collections.Generic.Dictionary<int, Svelto.DataStructures.FasterList<EntityNode8>> itemsByKey = new System.Collections.Generic.Dictionary<int, Svelto.DataStructures.FasterList<EntityNode8>>();
    private int currentItemKey;
    private Svelto.Tasks.ITaskRoutine tiltTask;
    public ItemTiltEngine() {
        // The routine is allocated once and reused; Start and Stop in the handlers below drive it.
        this.tiltTask = TaskRunner.Instance.AllocateNewTaskRoutine().SetEnumeratorProvider(new System.Func<System.Collections.IEnumerator>(this.UpdateTilt));
    }
    [Svelto.IoC.InjectAttribute]
    private CrosshairContext Crosshair {
        get {
            return this.crosshair;
        }
        set {
            this.crosshair = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    private InventoryEvents Inventory {
        get {
            return this.inventory;
        }
        set {
            this.inventory = value;
        }
    }
    /// <summary>
    /// Runs after injection, so Inventory is already set when the item-added subscription is made.
    /// </summary>
    public void OnDependenciesInjected() {
        this.Inventory.SubscribeItemAdded(new System.Action<int, ItemDescriptor>(this.OnItemAdded));
    }
    /// <summary>
    /// The latest added item becomes current whatever its slot. The task starts if local nodes
    /// already exist for that key and stops otherwise.
    /// </summary>
    private void OnItemAdded(int slot, ItemDescriptor descriptor) {
        this.currentItemKey = ItemKeys.ToItemKey(descriptor);
        Svelto.DataStructures.FasterList<EntityNode8> items;
        items = null;
        if (this.itemsByKey.TryGetValue(this.currentItemKey, out items) && items.Count != 0) {
            this.tiltTask.Start((System.Action<Svelto.Tasks.PausableTaskException>)null, (System.Action)null);
            return;
        }
        this.tiltTask.Stop();
    }
    protected override void Add(EntityNode8 node) {
        if (!node.health.IsLocal()) {
            return;
        }
        int itemKey;
        itemKey = ItemKeys.ToItemKey(node.playerState.itemDescriptor);
        Svelto.DataStructures.FasterList<EntityNode8> items;
        items = null;
        if (!this.itemsByKey.TryGetValue(itemKey, out items)) {
            items = new Svelto.DataStructures.FasterList<EntityNode8>();
            this.itemsByKey[itemKey] = items;
        }
        items.Add(node);
        // Starts only on the first node for the current key; later adds find the task already
        // running.
        if (items.Count == 1 && this.currentItemKey == itemKey) {
            this.tiltTask.Start((System.Action<Svelto.Tasks.PausableTaskException>)null, (System.Action)null);
        }
    }
    protected override void Remove(EntityNode8 node) {
        if (!node.health.IsLocal()) {
            return;
        }
        int itemKey;
        itemKey = ItemKeys.ToItemKey(node.playerState.itemDescriptor);
        Svelto.DataStructures.FasterList<EntityNode8> items;
        if (this.itemsByKey.TryGetValue(itemKey, out items)) {
            // An emptied bucket stays in the dictionary, which is why OnItemAdded checks Count as
            // well as presence.
            items.UnorderedRemove(node);
            if (items.Count == 0 && this.currentItemKey == itemKey) {
                this.tiltTask.Stop();
            }
        }
    }
    /// <summary>
    /// Each frame averages the current key's mount forward vectors and normalizes the result. It
    /// takes the asin of the y component to get pitch in radians, then converts to degrees with
    /// 57.29578. Example: a normalized forward of (0, 0.5, 0.866) gives asin(0.5) ≈ 0.5236, so
    /// pitchAngle ≈ 30.
    /// </summary>
    private System.Collections.IEnumerator UpdateTilt() {
        while (true) {
            Svelto.DataStructures.FasterList<EntityNode8> items;
            items = null;
            if (this.itemsByKey.TryGetValue(this.currentItemKey, out items)) {
                UnityEngine.Vector3 forward;
                forward = default(UnityEngine.Vector3);
                for (int i = 0; i < items.Count; i++) {
                    EntityNode8 node;
                    node = items[i];
                    forward = forward + node.position.GetMountTransform().forward;
                }
                forward = forward / (float)items.Count;
                forward.Normalize();
                float pitch;
                pitch = UnityEngine.Mathf.Asin(forward.y);
                this.Crosshair.pitchAngle = 57.29578f * pitch;
            }
            // Yielding null hands control back so the loop resumes on the runner's next tick.
            yield return null;
        }
    }
}
