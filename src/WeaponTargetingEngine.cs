/// <summary>
/// Keeps, for each machine id, a firing rotation over the weapons that use the machine's current
/// item, and steps a cursor through it as weapons become ready or fire. Weapons are grouped by item
/// in a TargetGroup. Item events and part enable changes rebuild the rotation through
/// OnItemSelected, which orders weapons by side and then advances. Ready, about-to-fire and spawn
/// events move the cursor, while fire-ready requests signal the current weapon. Observers are
/// subscribed in the constructor and item events after injection, and framework destruction removes
/// all of these subscriptions.
/// </summary>
internal sealed class WeaponTargetingEngine : Svelto.IoC.IInitialize, Svelto.Context.IWaitForFrameworkDestruction, Svelto.ECS.Internal.INodesEngine, Svelto.ECS.IQueryableNodeEngine, Svelto.ECS.Internal.INodeEngine, Svelto.ECS.IEngine {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private AiTeamService targetRegistry;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private InventoryEvents itemEvents;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Svelto.ECS.IEngineNodeDB nodesDatabase;
    private IntObserver fireReadyObserver;
    private InnerChannelObserver spawnObserver;
    /// <summary>
    /// Holds one TargetGroup per machine id. A group is created either by the first weapon node
    /// added for that machine or by an item event for a machine not yet seen.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, WeaponTargetingEngine.TargetGroup> groupsByMachine = new System.Collections.Generic.Dictionary<int, WeaponTargetingEngine.TargetGroup>();
    public WeaponTargetingEngine(IntObserver fireReadyObserver, InnerChannelObserver spawnObserver) {
        this.fireReadyObserver = fireReadyObserver;
        this.spawnObserver = spawnObserver;
        this.fireReadyObserver.AddAction(new Svelto.Observer.ObserverAction<int>(OnFireReadyRequested));
        this.spawnObserver.AddAction(new Svelto.Observer.ObserverAction<SpawnPoint>(OnSpawned));
    }
    [Svelto.IoC.InjectAttribute]
    internal AiTeamService TargetRegistry {
        private get {
            return targetRegistry;
        }
        set {
            targetRegistry = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    internal InventoryEvents ItemEvents {
        get {
            return itemEvents;
        }
        set {
            itemEvents = value;
        }
    }
    public Svelto.ECS.IEngineNodeDB nodesDB {
        set {
            nodesDatabase = value;
        }
    }
    private Svelto.ECS.IEngineNodeDB GetNodesDB() {
        return nodesDatabase;
    }
    /// <summary>
    /// Both the added and the removed item events go to OnItemSelected, so either one makes that
    /// item current for the machine and rebuilds its rotation. ItemEvents must already be injected
    /// when this runs.
    /// </summary>
    void Svelto.IoC.IInitialize.OnDependenciesInjected() {
        ItemEvents.SubscribeItemAdded(new System.Action<int, ItemDescriptor>(OnItemSelected));
        ItemEvents.SubscribeItemRemoved(new System.Action<int, ItemDescriptor>(OnItemSelected));
    }
    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed() {
        ItemEvents.UnsubscribeItemAdded(new System.Action<int, ItemDescriptor>(OnItemSelected));
        ItemEvents.UnsubscribeItemRemoved(new System.Action<int, ItemDescriptor>(OnItemSelected));
        fireReadyObserver.RemoveAction(new Svelto.Observer.ObserverAction<int>(OnFireReadyRequested));
        spawnObserver.RemoveAction(new Svelto.Observer.ObserverAction<SpawnPoint>(OnSpawned));
    }
    public System.Type[] AcceptedNodes() {
        return new System.Type[]{typeof(ComponentNode7), typeof(PlayerNode7)};
    }
    /// <summary>
    /// A weapon node only gets an empty bucket for its item here. The weapon is placed into that
    /// bucket later, by OnPartEnabledChanged, when its part reports enabled.
    /// </summary>
    public void Add(Svelto.ECS.INode node) {
        if (node is ComponentNode7) {
            ComponentNode7 weapon = node as ComponentNode7;
            int machineId = weapon.weaponConfig.GetMachineId();
            WeaponTargetingEngine.TargetGroup group;
            if (!groupsByMachine.TryGetValue(machineId, out group)) {
                group = new WeaponTargetingEngine.TargetGroup();
                groupsByMachine[machineId] = group;
            }
            ItemDescriptor item = EnsureItemBucket(weapon, group);
            // If this item is already current, the rotation is rebuilt at once from the bucket as
            // it stands, which does not yet contain this weapon.
            if (group.GetCurrentItem() != null && group.GetCurrentItem().Equals((object)item)) {
                OnItemSelected(machineId, group.GetCurrentItem());
            }
            weapon.progressTracker.GetProgressDispatcher().subscribers += new System.Action<IProgressTracker, int>(OnWeaponReady);
            weapon.emitter.shotIsGoingToBeFired.subscribers += new System.Action<Emitter, int>(OnShotGoingToBeFired);
        } else if (node is PlayerNode7) {
            PlayerNode7 part = node as PlayerNode7;
            // OnPartEnabledChanged looks up a weapon node by the part's ID, so this has effect
            // only when a ComponentNode7 with the same ID exists. The immediate call applies the
            // current enabled state without waiting for a change.
            part.model.isPartEnabled.NotifyOnValueSet(new System.Action<int, bool>(OnPartEnabledChanged));
            OnPartEnabledChanged(part.ID, part.model.enabled);
        }
    }
    /// <summary>
    /// Creates an empty id-to-weapon map for the weapon's item when none exists, then returns the
    /// item. It never adds the weapon itself.
    /// </summary>
    private static ItemDescriptor EnsureItemBucket(ComponentNode7 weapon, WeaponTargetingEngine.TargetGroup group) {
        ItemDescriptor item = weapon.itemHolder.itemDescriptor;
        System.Collections.Generic.Dictionary<int, ComponentNode7> bucket;
        if (!group.TargetsByItem.TryGetValue(item, out bucket)) {
            group.TargetsByItem[item] = new System.Collections.Generic.Dictionary<int, ComponentNode7>();
        }
        return item;
    }
    /// <summary>
    /// Drops the weapon from its item bucket and deletes the bucket once it is empty. Targets,
    /// Ordered and the current node stay as they are until the next OnItemSelected.
    /// </summary>
    public void Remove(Svelto.ECS.INode node) {
        if (node is ComponentNode7) {
            ComponentNode7 weapon = node as ComponentNode7;
            int machineId = weapon.weaponConfig.GetMachineId();
            if (groupsByMachine.ContainsKey(machineId)) {
                WeaponTargetingEngine.TargetGroup group = groupsByMachine[machineId];
                ItemDescriptor item = weapon.itemHolder.itemDescriptor;
                if (group.TargetsByItem.ContainsKey(item)) {
                    group.TargetsByItem[item].Remove(weapon.ID);
                    if (group.TargetsByItem[item].Count == 0) {
                        group.TargetsByItem.Remove(item);
                    }
                }
            }
            weapon.progressTracker.GetProgressDispatcher().subscribers -= new System.Action<IProgressTracker, int>(OnWeaponReady);
            weapon.emitter.shotIsGoingToBeFired.subscribers -= new System.Action<Emitter, int>(OnShotGoingToBeFired);
        } else if (node is PlayerNode7) {
            PlayerNode7 part = node as PlayerNode7;
            part.model.isPartEnabled.StopNotify(new System.Action<int, bool>(OnPartEnabledChanged));
        }
    }
    /// <summary>
    /// Advances and then tells the newly current weapon that it is ready to fire. Ids that no
    /// longer resolve to a weapon node, or whose machine has no group, are ignored.
    /// </summary>
    private void OnWeaponReady(IProgressTracker tracker, int weaponId) {
        ComponentNode7 weapon;
        if (GetNodesDB().TryQueryNode<ComponentNode7>(weaponId, out weapon)) {
            int machineId = weapon.weaponConfig.GetMachineId();
            WeaponTargetingEngine.TargetGroup group;
            if (groupsByMachine.TryGetValue(machineId, out group)) {
                AdvanceToNextTarget(group);
                if (group.GetCurrentNode() != null) {
                    int currentId = group.GetCurrentNode().ID;
                    group.GetCurrentNode().emitter.shotIsReadyToFire.Dispatch(ref currentId);
                }
            }
        }
    }
    private void OnShotGoingToBeFired(Emitter emitter, int weaponId) {
        ComponentNode7 weapon;
        if (GetNodesDB().TryQueryNode<ComponentNode7>(weaponId, out weapon)) {
            int machineId = weapon.weaponConfig.GetMachineId();
            WeaponTargetingEngine.TargetGroup group;
            if (groupsByMachine.TryGetValue(machineId, out group)) {
                AdvanceToNextTarget(group);
            }
        }
    }
    /// <summary>
    /// Indexes groupsByMachine and TargetsByItem directly, so the weapon's ComponentNode7 must be
    /// added first and its bucket must still exist. Dictionary.Add throws ArgumentException if the
    /// same id is reported enabled twice without a disable in between. Only a change to the current
    /// item rebuilds the rotation.
    /// </summary>
    private void OnPartEnabledChanged(int weaponId, bool isEnabled) {
        ComponentNode7 weapon;
        if (GetNodesDB().TryQueryNode<ComponentNode7>(weaponId, out weapon)) {
            int machineId = weapon.weaponConfig.GetMachineId();
            ItemDescriptor item = weapon.itemHolder.itemDescriptor;
            WeaponTargetingEngine.TargetGroup group = groupsByMachine[machineId];
            if (isEnabled) {
                group.TargetsByItem[item].Add(weaponId, weapon);
                if (item.Equals((object)group.GetCurrentItem())) {
                    OnItemSelected(machineId, item);
                }
            } else {
                group.TargetsByItem[item].Remove(weaponId);
                if (item.Equals((object)group.GetCurrentItem())) {
                    OnItemSelected(machineId, item);
                }
            }
        }
    }
    /// <summary>
    /// Sets the current item, refills Targets from that item's bucket in dictionary order, reorders
    /// them by side and advances one step. For a machine with no group, it creates a group that
    /// holds only the current item, and nothing is ordered until weapons arrive.
    /// </summary>
    private void OnItemSelected(int machineId, ItemDescriptor item) {
        WeaponTargetingEngine.TargetGroup group;
        if (groupsByMachine.TryGetValue(machineId, out group)) {
            group.SetCurrentItem(item);
            group.Targets.FastClear();
            if (group.TargetsByItem.ContainsKey(item)) {
                System.Collections.Generic.Dictionary<int, ComponentNode7>.Enumerator enumerator = group.TargetsByItem[item].GetEnumerator();
                while (enumerator.MoveNext()) {
                    group.Targets.Add(enumerator.Current.Value);
                }
            }
            OrderTargetsBySide(group, machineId);
            AdvanceToNextTarget(group);
        } else {
            group = new WeaponTargetingEngine.TargetGroup();
            group.SetCurrentItem(item);
            groupsByMachine.Add(machineId, group);
        }
    }
    /// <summary>
    /// Signals the current weapon without moving the cursor, so repeated requests keep naming the
    /// same weapon.
    /// </summary>
    private void OnFireReadyRequested(ref int machineId) {
        WeaponTargetingEngine.TargetGroup group;
        if (groupsByMachine.TryGetValue(machineId, out group) && group.GetCurrentNode() != null) {
            int currentId = group.GetCurrentNode().ID;
            group.GetCurrentNode().emitter.shotIsReadyToFire.Dispatch(ref currentId);
        }
    }
    /// <summary>
    /// NextIndex survives rebuilds and wraps to 0 once it reaches the end. With three ordered
    /// weapons and NextIndex at 3, it resets to 0, picks Ordered[0] and leaves NextIndex at 1. On
    /// an empty rotation the current node is left unchanged; after a completed OrderTargetsBySide
    /// that node is null, so no wheel event is sent.
    /// </summary>
    private void AdvanceToNextTarget(WeaponTargetingEngine.TargetGroup group) {
        Svelto.DataStructures.FasterList<ComponentNode7> ordered = group.Ordered;
        if (group.NextIndex >= ordered.Count) {
            group.NextIndex = 0;
        }
        if (ordered.Count != 0) {
            group.SetCurrentNode(ordered[group.NextIndex++]);
        }
        if (group.GetCurrentNode() != null) {
            int currentId = group.GetCurrentNode().ID;
            group.GetCurrentNode().wheelData.GetEvent().Dispatch(ref currentId);
        }
    }
    /// <summary>
    /// Splits Targets into Left and Right around their mean position using the machine's right and
    /// forward axes, balances the two halves and interleaves them into Ordered. If the machine is
    /// not registered it returns before touching anything, so Ordered and the current node keep
    /// their earlier values even though Targets has just been refilled.
    /// </summary>
    private void OrderTargetsBySide(WeaponTargetingEngine.TargetGroup group, int machineId) {
        if (!TargetRegistry.IsRegistered(Simulation.Hardware.Weapons.TargetType.Player, machineId)) {
            return;
        }
        UnityEngine.GameObject machine = TargetRegistry.GetGameObject(Simulation.Hardware.Weapons.TargetType.Player, machineId);
        int count = group.Targets.Count;
        UnityEngine.Vector3 sum = UnityEngine.Vector3.zero;
        for (int i = 0; i < count; i++) {
            sum += group.Targets[i].weaponState.GetWorldPosition();
        }
        UnityEngine.Vector3 center = UnityEngine.Vector3.zero;
        // With no targets the centre stays at the origin, both loops do nothing and Ordered ends
        // up empty.
        if (count > 0) {
            center = sum / (float)count;
        }
        group.SetCurrentNode(null);
        group.Right.FastClear();
        group.Left.FastClear();
        group.Ordered.FastClear();
        UnityEngine.Vector3 right = machine.transform.right;
        UnityEngine.Vector3 forward = machine.transform.forward;
        for (int i = 0; i < count; i++) {
            UnityEngine.Vector3 offset = group.Targets[i].weaponState.GetWorldPosition() - center;
            float side = UnityEngine.Vector3.Dot(offset, right);
            float front = UnityEngine.Vector3.Dot(offset, forward);
            // A positive offset along the right axis goes to Right and a negative one goes to
            // Left. A weapon exactly on the centre line is placed by its forward offset: ahead
            // goes to Right, level or behind goes to Left.
            if (side > 0f) {
                group.Right.Add(group.Targets[i]);
            } else if (side < 0f) {
                group.Left.Add(group.Targets[i]);
            } else if (front > 0f) {
                group.Right.Add(group.Targets[i]);
            } else {
                group.Left.Add(group.Targets[i]);
            }
        }
        int leftCount = group.Left.Count;
        int rightCount = group.Right.Count;
        // Moves weapons from the end of the larger side until it holds at most one more than the
        // other. For example, Left 1 and Right 4 moves Right's last weapon across, giving Left 2
        // and Right 3.
        if (UnityEngine.Mathf.Abs(leftCount - rightCount) > 1) {
            Svelto.DataStructures.FasterList<ComponentNode7> smaller = leftCount < rightCount ? group.Left : group.Right;
            Svelto.DataStructures.FasterList<ComponentNode7> larger = leftCount > rightCount ? group.Left : group.Right;
            while (larger.Count > smaller.Count + 1) {
                int last = larger.Count - 1;
                smaller.Add(larger[last]);
                larger.UnorderedRemoveAt(last);
            }
        }
        leftCount = group.Left.Count;
        rightCount = group.Right.Count;
        int pairs = leftCount < rightCount ? leftCount : rightCount;
        // Alternates Left[i] and Right[i], then appends the rest of the longer side. For example,
        // Left [a,b] and Right [c,d,e] give a, c, b, d, e. With equal counts the tail loop adds
        // nothing.
        for (int i = 0; i < pairs; i++) {
            group.Ordered.Add(group.Left[i]);
            group.Ordered.Add(group.Right[i]);
        }
        Svelto.DataStructures.FasterList<ComponentNode7> rest = leftCount > rightCount ? group.Left : group.Right;
        for (int i = pairs; i < rest.Count; i++) {
            group.Ordered.Add(rest[i]);
        }
    }
    /// <summary>
    /// Uses the spawn point's SpawnId as a weapon node id. If it resolves, that weapon's machine
    /// advances its cursor one step.
    /// </summary>
    private void OnSpawned(ref SpawnPoint spawnPoint) {
        ComponentNode7 weapon;
        if (GetNodesDB().TryQueryNode<ComponentNode7>(spawnPoint.SpawnId, out weapon)) {
            int machineId = weapon.weaponConfig.GetMachineId();
            WeaponTargetingEngine.TargetGroup group;
            if (groupsByMachine.TryGetValue(machineId, out group)) {
                AdvanceToNextTarget(group);
            }
        }
    }
    /// <summary>
    /// Holds the state for one machine. TargetsByItem maps each item to its weapons by id, and
    /// Targets holds the current item's weapons in fill order. Left and Right are scratch lists
    /// used while ordering, Ordered is the firing rotation and NextIndex is the cursor into it.
    /// </summary>
    private sealed class TargetGroup {
        public int NextIndex;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ComponentNode7 currentNode;
        private ItemDescriptor currentItem;
        public Svelto.DataStructures.FasterList<ComponentNode7> Targets = new Svelto.DataStructures.FasterList<ComponentNode7>();
        public System.Collections.Generic.Dictionary<ItemDescriptor, System.Collections.Generic.Dictionary<int, ComponentNode7>> TargetsByItem = new System.Collections.Generic.Dictionary<ItemDescriptor, System.Collections.Generic.Dictionary<int, ComponentNode7>>();
        public Svelto.DataStructures.FasterList<ComponentNode7> Left = new Svelto.DataStructures.FasterList<ComponentNode7>();
        public Svelto.DataStructures.FasterList<ComponentNode7> Right = new Svelto.DataStructures.FasterList<ComponentNode7>();
        public Svelto.DataStructures.FasterList<ComponentNode7> Ordered = new Svelto.DataStructures.FasterList<ComponentNode7>();
        public TargetGroup() {
        }
        public ComponentNode7 GetCurrentNode() {
            return currentNode;
        }
        public void SetCurrentNode(ComponentNode7 node) {
            currentNode = node;
        }
        public ItemDescriptor GetCurrentItem() {
            return currentItem;
        }
        public void SetCurrentItem(ItemDescriptor item) {
            currentItem = item;
        }
    }
}
