/// <summary>
/// Drives the crosshair from locally controlled entities: each tick it gives CrosshairState the
/// largest crosshairAccuracyModifier among the local PlayerComponents nodes filed under the
/// currently selected item descriptor. It also forwards every non-melee hit reported by the hit
/// events it has subscribed to CrosshairState.RegisterHit. Nodes are filed by descriptor in
/// nodesByItem as they are added, and the item-added event from ItemEvents chooses which inner
/// dictionary activeNodes points at. OnFrameworkDestroyed removes the handler with a freshly built
/// delegate, which matches the one added because both bind the same method and instance.
/// </summary>
internal sealed class CrosshairAccuracyEngine : Svelto.IoC.IInitialize, Svelto.Ticker.Legacy.ITickable, Svelto.ECS.Internal.INodesEngine, Svelto.Context.IWaitForFrameworkDestruction, Svelto.Ticker.Legacy.ITickableBase, Svelto.ECS.Internal.INodeEngine, Svelto.ECS.IEngine
{
    [Svelto.IoC.Inject]
    internal CrosshairContext CrosshairState
    {
        private get
        {
            return this.crosshairState;
        }
        set
        {
            this.crosshairState = value;
        }
    }

    [Svelto.IoC.Inject]
    internal TargetLockTracker TargetLookup
    {
        private get
        {
            return this.targetLookup;
        }
        set
        {
            this.targetLookup = value;
        }
    }

    [Svelto.IoC.Inject]
    internal InventoryEvents ItemEvents
    {
        private get
        {
            return this.itemEvents;
        }
        set
        {
            this.itemEvents = value;
        }
    }

    void Svelto.IoC.IInitialize.OnDependenciesInjected()
    {
        // Selection reaches this engine only through this item-added subscription; until the first
        // one arrives, selectedItem holds its default value and activeNodes is the empty
        // dictionary created with the field.
        this.ItemEvents.SubscribeItemAdded(new System.Action<int, ItemDescriptor>(this.OnItemSelected));
    }

    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        this.ItemEvents.UnsubscribeItemAdded(new System.Action<int, ItemDescriptor>(this.OnItemSelected));
    }

    /// <summary>
    /// These are the node types this engine declares it accepts; Add and Remove still test each
    /// incoming node against specific types themselves.
    /// </summary>
    public System.Type[] AcceptedNodes()
    {
        return new System.Type[]
        {
            typeof(PlayerEntityNode),
            typeof(MechNode),
            typeof(EquipmentNode2),
            typeof(SlotNode),
            typeof(MatchNode),
            typeof(WeaponNode5),
            typeof(PlayerComponents),
            typeof(ShieldNode),
            typeof(PlayerNode11),
            typeof(SlotRecord2),
            typeof(ModuleLink),
            typeof(SpawnInfo),
            typeof(ClanViewContext)
        };
    }

    public void Add(Svelto.ECS.INode node)
    {
        // Only nodes whose movement component reports local control are filed here; the
        // hit-subscription checks below are a separate if, so a node skipped here can still match
        // them.
        if ((node as PlayerComponents) is PlayerComponents && (node as PlayerComponents).movement.IsLocal())
        {
            PlayerComponents components = node as PlayerComponents;
            ItemDescriptor itemDescriptor = components.health.itemDescriptor;
            // Creates the per-descriptor dictionary on first use; inner keys are node IDs, so
            // adding the same ID twice under one descriptor throws from Dictionary.Add.
            if (!this.nodesByItem.ContainsKey(itemDescriptor))
            {
                this.nodesByItem.Add(itemDescriptor, new System.Collections.Generic.Dictionary<int, PlayerComponents>());
            }
            this.nodesByItem[itemDescriptor].Add(components.ID, components);
            // If this node belongs to the item already selected, OnItemSelected runs again so
            // activeNodes points at this descriptor's dictionary, which may have just been created
            // above; OnItemSelected does not read the player id, hence 0.
            if (itemDescriptor.Equals(this.selectedItem))
            {
                this.OnItemSelected(0, this.selectedItem);
            }
        }
        // Subscriptions depend on the node's concrete type: SlotRecord2 nodes get only hitAlly,
        // other VehicleNode3 nodes get the four channels through SubscribeHits; the EngineNode
        // branch does the same for WeaponNode5 and tag, and is tried only when the VehicleNode3
        // test fails.
        if ((node as VehicleNode3) is VehicleNode3 && (node as VehicleNode3).AiControl.IsLocal())
        {
            if ((node as SlotRecord2) is SlotRecord2)
            {
                SlotRecord2 slotRecord = node as SlotRecord2;
                slotRecord.Effects.hitAlly.subscribers += new System.Action<HitEvents, SpawnDescriptor>(this.OnHit);
            }
            else
            {
                this.SubscribeHits((node as VehicleNode3).Effects);
            }
        }
        else if ((node as EngineNode) is EngineNode && (node as EngineNode).shield.IsLocal())
        {
            if ((node as WeaponNode5) is WeaponNode5)
            {
                WeaponNode5 weaponNode = node as WeaponNode5;
                weaponNode.weaponHitEvents.hitAlly.subscribers += new System.Action<HitEvents, SpawnDescriptor>(this.OnHit);
            }
            else
            {
                this.SubscribeHits((node as EngineNode).tag);
            }
        }
    }

    /// <summary>
    /// Wires OnHit to the hitEnemy, hitEnemySplash, hitProtonium and hitEqualizer channels;
    /// UnsubscribeHits removes the same four, and callers handle hitAlly on its own.
    /// </summary>
    private void SubscribeHits(HitEvents hitEvents)
    {
        hitEvents.hitEnemy.subscribers += new System.Action<HitEvents, SpawnDescriptor>(this.OnHit);
        hitEvents.hitEnemySplash.subscribers += new System.Action<HitEvents, SpawnDescriptor>(this.OnHit);
        hitEvents.hitProtonium.subscribers += new System.Action<HitEvents, SpawnDescriptor>(this.OnHit);
        hitEvents.hitEqualizer.subscribers += new System.Action<HitEvents, SpawnDescriptor>(this.OnHit);
    }

    /// <summary>
    /// Convenience overloads that pick the HitEvents object out of a node and defer to the
    /// HitEvents version.
    /// </summary>
    private void SubscribeHits(VehicleNode3 node)
    {
        this.SubscribeHits(node.Effects);
    }

    private void SubscribeHits(EngineNode node)
    {
        this.SubscribeHits(node.tag);
    }

    /// <summary>
    /// Each type test is independent, so a node matching several types goes through every matching
    /// branch.
    /// </summary>
    public void Remove(Svelto.ECS.INode node)
    {
        if ((node as PlayerComponents) is PlayerComponents && (node as PlayerComponents).movement.IsLocal())
        {
            PlayerComponents value = node as PlayerComponents;
            ItemDescriptor itemDescriptor = value.health.itemDescriptor;
            // Assumes Add already filed this node; the indexer throws if no dictionary exists for
            // the descriptor. Because activeNodes may be this same dictionary, the removal also
            // drops the node from the next Tick's scan.
            this.nodesByItem[itemDescriptor].Remove(value.ID);
        }
        if ((node as ShieldNode) is ShieldNode)
        {
            ShieldNode shieldNode = node as ShieldNode;
            this.UnsubscribeHits(shieldNode.Effects);
        }
        if ((node as PlayerNode11) is PlayerNode11)
        {
            PlayerNode11 playerNode = node as PlayerNode11;
            this.UnsubscribeHits(playerNode.Effects);
        }
        if ((node as SlotRecord2) is SlotRecord2)
        {
            SlotRecord2 slotRecord = node as SlotRecord2;
            slotRecord.Effects.hitAlly.subscribers -= new System.Action<HitEvents, SpawnDescriptor>(this.OnHit);
        }
        if ((node as ModuleLink) is ModuleLink)
        {
            ModuleLink moduleLink = node as ModuleLink;
            this.UnsubscribeHits(moduleLink.Effects);
        }
        if ((node as SpawnInfo) is SpawnInfo)
        {
            SpawnInfo spawnInfo = node as SpawnInfo;
            this.UnsubscribeHits(spawnInfo.Effects);
        }
        if ((node as PlayerEntityNode) is PlayerEntityNode)
        {
            PlayerEntityNode playerEntity = node as PlayerEntityNode;
            this.UnsubscribeHits(playerEntity.HitEvents);
        }
        if ((node as EngineNode) is EngineNode)
        {
            EngineNode engineNode = node as EngineNode;
            this.UnsubscribeHits(engineNode.tag);
        }
        if ((node as SlotNode) is SlotNode)
        {
            SlotNode slotNode = node as SlotNode;
            this.UnsubscribeHits(slotNode.Effects);
        }
        if ((node as MatchNode) is MatchNode)
        {
            MatchNode matchNode = node as MatchNode;
            this.UnsubscribeHits(matchNode.eventLog);
        }
        if ((node as WeaponNode5) is WeaponNode5)
        {
            WeaponNode5 weaponNode = node as WeaponNode5;
            weaponNode.weaponHitEvents.hitAlly.subscribers -= new System.Action<HitEvents, SpawnDescriptor>(this.OnHit);
        }
    }

    private void UnsubscribeHits(HitEvents hitEvents)
    {
        hitEvents.hitEnemy.subscribers -= new System.Action<HitEvents, SpawnDescriptor>(this.OnHit);
        hitEvents.hitEnemySplash.subscribers -= new System.Action<HitEvents, SpawnDescriptor>(this.OnHit);
        hitEvents.hitProtonium.subscribers -= new System.Action<HitEvents, SpawnDescriptor>(this.OnHit);
        hitEvents.hitEqualizer.subscribers -= new System.Action<HitEvents, SpawnDescriptor>(this.OnHit);
    }

    /// <summary>
    /// Melee hits are ignored; every other hit passes only its target ID on to CrosshairState.
    /// </summary>
    private void OnHit(HitEvents source, SpawnDescriptor hit)
    {
        if (!hit.IsMelee)
        {
            this.CrosshairState.RegisterHit(hit.TargetId);
        }
    }

    /// <summary>
    /// Stores the descriptor even when no node is filed under it; activeNodes then keeps its
    /// previous dictionary, and Add calls back here once a matching local node arrives.
    /// </summary>
    private void OnItemSelected(int playerId, ItemDescriptor itemDescriptor)
    {
        this.selectedItem = itemDescriptor;
        if (this.nodesByItem.ContainsKey(itemDescriptor))
        {
            this.activeNodes = this.nodesByItem[itemDescriptor];
        }
    }

    /// <summary>
    /// The maximum starts from 0, so an empty activeNodes or only negative modifiers yield 0;
    /// modifiers 0.2 and 0.5, for example, yield 0.5.
    /// </summary>
    public void Tick(float deltaSec)
    {
        float maxModifier = 0f;
        System.Collections.Generic.Dictionary<int, PlayerComponents>.Enumerator enumerator = this.activeNodes.GetEnumerator();
        while (enumerator.MoveNext())
        {
            PlayerComponents components = enumerator.Current.Value;
            if (components != null)
            {
                maxModifier = UnityEngine.Mathf.Max(components.inventory.crosshairAccuracyModifier, maxModifier);
            }
        }
        this.CrosshairState.SetAccuracyModifier(maxModifier);
    }

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CrosshairContext crosshairState;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private TargetLockTracker targetLookup;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private InventoryEvents itemEvents;

    /// <summary>
    /// Last descriptor passed to OnItemSelected; Add compares against it to catch nodes that arrive
    /// after their item was selected.
    /// </summary>
    private ItemDescriptor selectedItem;

    /// <summary>
    /// Local PlayerComponents nodes keyed first by item descriptor, then by node ID.
    /// </summary>
    private System.Collections.Generic.Dictionary<ItemDescriptor, System.Collections.Generic.Dictionary<int, PlayerComponents>> nodesByItem = new System.Collections.Generic.Dictionary<ItemDescriptor, System.Collections.Generic.Dictionary<int, PlayerComponents>>();

    /// <summary>
    /// After a selection this refers to the same instance as one inner dictionary of nodesByItem
    /// rather than a copy, so adds and removes there show up in Tick.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, PlayerComponents> activeNodes = new System.Collections.Generic.Dictionary<int, PlayerComponents>();
}
