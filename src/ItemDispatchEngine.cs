/// <summary>
/// Handles the selection of an item category by checking the local player's matching vehicle node
/// against its session cooldown and the current heat source, then firing one of three events. It
/// subscribes to the category observer in its constructor and unsubscribes when the framework is
/// destroyed. The heat source comes from the EngineNode2 added through Add, and nodesDB must be set
/// before any category is selected.
/// </summary>
internal sealed class ItemDispatchEngine : Svelto.ECS.Internal.INodesEngine, Svelto.Context.IWaitForFrameworkDestruction, Svelto.ECS.IQueryableNodeEngine, Svelto.ECS.Internal.INodeEngine, Svelto.ECS.IEngine {
    private Svelto.ECS.IEngineNodeDB _nodesDB;
    private readonly ItemCategoryObserver _categoryObserver;
    private IHeatSource _heatSource;
    public ItemDispatchEngine(ItemCategoryObserver categoryObserver) {
        _categoryObserver = categoryObserver;
        _categoryObserver.AddAction(new Svelto.Observer.ObserverAction<ItemCategory>(OnItemCategorySelected));
    }
    [Svelto.IoC.Inject]
    internal Svelto.ServiceLayer.IServiceRequestFactory ServiceRequestFactory { private get; set; }
    System.Type[] Svelto.ECS.Internal.INodesEngine.AcceptedNodes() {
        return new System.Type[]{typeof(VehicleNode7), typeof(EngineNode2)};
    }
    public void Add(Svelto.ECS.INode node) {
        if (node is EngineNode2) {
            EngineNode2 engineNode = node as EngineNode2;
            // The last EngineNode2 added replaces any earlier heat source.
            _heatSource = engineNode.HeatSource;
        }
    }
    public void Remove(Svelto.ECS.INode node) {
        if (node is EngineNode2) {
            // Removing any EngineNode2 clears the heat source, even when a different one was added
            // after it.
            _heatSource = null;
        }
    }
    private Svelto.ECS.IEngineNodeDB GetNodesDB() {
        return _nodesDB;
    }
    public Svelto.ECS.IEngineNodeDB nodesDB {
        set {
            _nodesDB = value;
        }
    }
    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed() {
        _categoryObserver.RemoveAction(new Svelto.Observer.ObserverAction<ItemCategory>(OnItemCategorySelected));
    }
    private void OnItemCategorySelected(ref ItemCategory category) {
        VehicleNode7 node;
        int i;
        ItemDescriptor descriptor;
        SessionNode session;
        bool inRange;
        int itemKey;
        // Walks every vehicle node but returns after the first dispatch, so at most one event
        // fires for each selection.
        Svelto.DataStructures.FasterReadOnlyListCast<Svelto.ECS.INode, VehicleNode7> nodes = GetNodesDB().QueryNodes<VehicleNode7>();
        for (i = 0; i < nodes.Count; i++) {
            node = nodes[i];
            if (node.Health.itemDescriptor.itemCategory == category && node.Position.IsLocalPlayer()) {
                descriptor = node.Health.itemDescriptor;
                // The session node is looked up by the item's category and size combined into one
                // key.
                itemKey = ItemKeys.ToItemKey(descriptor.itemCategory, descriptor.itemSize);
                if (GetNodesDB().TryQueryNode<SessionNode>(itemKey, out session)) {
                    // In range means one of two things: a non-negative value no greater than the
                    // current charge, or a negative value while the charge ratio is below 1.
                    inRange = node.Weapon.GetValue() >= 0f && node.Weapon.GetValue() <= _heatSource.GetCharge() || node.Weapon.GetValue() < 0f && _heatSource.GetChargeRatio() < 1f;
                    // A scalar of 0 counts as ready. Otherwise the item is ready once Time.time
                    // reaches the scalar plus the hull setting. Example: scalar 10 and setting 2
                    // are ready from time 12.
                    if (session.sessionInfo.GetScalar() == 0f || UnityEngine.Time.time >= session.sessionInfo.GetScalar() + node.Hull.GetSettingValue()) {
                        if (!node.Owner.disabled && inRange && !node.Loadout.IsBlocked()) {
                            int nodeId = node.ID;
                            node.Radar.GetActivationEvent().Dispatch(ref nodeId);
                            return;
                        }
                    }
                    // Still cooling down, for example at time 11 with the values above, so the
                    // category-changed event fires instead.
                    if (UnityEngine.Time.time < session.sessionInfo.GetScalar() + node.Hull.GetSettingValue()) {
                        node.Pilot.GetItemCategoryChangedDispatcher().Dispatch(ref category);
                        return;
                    }
                    // Reached when the item is ready but out of range. If it is ready and in range
                    // but the owner is disabled or the loadout is blocked, no branch matches and
                    // the loop moves on to the next node.
                    if (!inRange) {
                        node.Pilot.GetItemCategoryRemovedDispatcher().Dispatch(ref category);
                        return;
                    }
                }
            }
        }
    }
}
