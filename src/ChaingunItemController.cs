/*
 * Decides on each tick whether the local player may fire the selected item, and pushes the result
 * to the injected CrosshairContext. The selected item comes from an InventoryEvents subscription
 * made after injection. Fired, ready, blocked and unblocked observer callbacks, hooked in the
 * constructor and unhooked on framework destruction, keep two sets of item keys. Tick calls
 * CanFire, which checks reload, then the blocked set, then the fired set, then heat charge against
 * the ship node's cost. Callbacks also set the fire block directly, but the next Tick overwrites
 * it with CanFire's result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.Observer;
using Svelto.Observer.IntraNamespace;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Observer.InterNamespace;
using Svelto.Ticker.Legacy;

internal class ChaingunItemController : INodesEngine, IQueryableNodeEngine, IWaitForFrameworkDestruction, ITickable, IInitialize
{
    [Inject]
    internal CrosshairContext PauseGate
    {
        private get
        {
            return this.pauseGate;
        }

        set
        {
            this.pauseGate = value;
        }
    }

    [Inject]
    internal InventoryEvents ItemSelector
    {
        private get
        {
            return this.itemSelector;
        }

        set
        {
            this.itemSelector = value;
        }
    }

    /// <summary>
    /// Runs once dependencies are injected, since ItemSelector does not exist in the constructor.
    /// Each added item becomes the selection and clears the block until the next Tick recomputes
    /// it.
    /// </summary>
    void IInitialize.OnDependenciesInjected()
    {
        this.ItemSelector.SubscribeItemAdded(delegate(int index, ItemDescriptor item)
        {
            this.selectedItem = item;
            this.PauseGate.SetFireBlocked(false);
        });
    }

    /// <summary>
    /// Removes the four handlers added in the constructor, using new delegates of the same methods
    /// on this instance.
    /// </summary>
    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        this.firedObserver.RemoveAction(new ObserverAction<int>(this.OnWeaponFired));
        this.blockedObserver.RemoveAction(new ObserverAction<ItemDescriptor>(this.OnItemBlocked));
        this.unblockedObserver.RemoveAction(new ObserverAction<ItemDescriptor>(this.OnItemUnblocked));
        this.readyObserver.RemoveAction(new ObserverAction<ItemDescriptor>(this.OnWeaponReady));
    }

    Type[] INodesEngine.AcceptedNodes()
    {
        return new Type[]
        {
            typeof(ShipNode),
            typeof(EngineNode2)
        };
    }

    /// <summary>
    /// The latest EngineNode2 wins. A ShipNode only sets playerId when it belongs to the local
    /// player; until then playerId is 0.
    /// </summary>
    public void Add(INode node)
    {
        if (node is EngineNode2)
        {
            this.engineNode = (node as EngineNode2);
            return;
        }

        if (node is ShipNode)
        {
            ShipNode shipNode = node as ShipNode;
            if (shipNode.EntityId.IsLocalPlayer())
            {
                this.playerId = shipNode.EntityId.GetPlayerId();
            }
        }
    }

    /// <summary>
    /// Only the engine node is cleared; removing a ShipNode keeps playerId.
    /// </summary>
    public void Remove(INode node)
    {
        if (node is EngineNode2)
        {
            this.engineNode = null;
        }
    }

    private void OnItemUnblocked(ref ItemDescriptor item)
    {
        // The item's key leaves the blocked set whichever item is selected; only events for the
        // currently selected item change the fire block.
        this.blockedItems.Remove(ItemKeys.ToItemKey(item));
        if (this.selectedItem != null && item is DefaultItemDescriptor && this.selectedItem.Equals(item))
        {
            this.PauseGate.SetFireBlocked(false);
        }
    }

    /// <summary>
    /// Events for items other than the current selection are ignored entirely, so their keys are
    /// never added.
    /// </summary>
    private void OnItemBlocked(ref ItemDescriptor item)
    {
        if (this.selectedItem != null && item is DefaultItemDescriptor && this.selectedItem.Equals(item))
        {
            this.PauseGate.SetFireBlocked(true);
            this.blockedItems.Add(ItemKeys.ToItemKey(item));
        }
    }

    /// <summary>
    /// Records the key of a non-chaingun item the local player just fired. This happens only when
    /// that player's ship node holds the selected item with a setting value above 0.45, and only
    /// for the first match. CanFire then blocks that item until OnWeaponReady removes its key.
    /// </summary>
    private void OnWeaponFired(ref int firingPlayerId)
    {
        if (firingPlayerId != this.playerId || this.selectedItem.itemCategory == ItemCategory.Chaingun)
        {
            return;
        }
        FasterReadOnlyListCast<INode, ShipNode> readOnlyNodesList = this.GetNodesDB().QueryNodes<ShipNode>();
        for (int i = 0; i < readOnlyNodesList.Count; i++)
        {
            ShipNode shipNode = readOnlyNodesList[i];
            if (shipNode.EntityId.GetPlayerId() == firingPlayerId && shipNode.Input.itemDescriptor.Equals(this.selectedItem) && shipNode.Health.GetSettingValue() > 0.45f)
            {
                int key = ItemKeys.ToItemKey(this.selectedItem);
                this.firedItems.Add(key);
                this.PauseGate.SetFireBlocked(true);
                break;
            }
        }
    }

    /// <summary>
    /// Clears the key of the reported item and unblocks firing whatever is selected.
    /// </summary>
    private void OnWeaponReady(ref ItemDescriptor item)
    {
        int key = ItemKeys.ToItemKey(item);
        this.firedItems.Remove(key);
        this.PauseGate.SetFireBlocked(false);
    }

    public void Tick(float deltaSec)
    {
        bool blockFire = !this.CanFire();
        this.PauseGate.SetFireBlocked(blockFire);
    }

    /// <summary>
    /// Returns true, so nothing is blocked, when no item is selected or no engine node is present.
    /// While a PlayerReloadNode exists for playerId, the crosshair's reload progress is updated on
    /// every call, even if a later check fails.
    /// </summary>
    private bool CanFire()
    {
        if (this.selectedItem == null || this.engineNode == null)
        {
            return true;
        }
        int key = ItemKeys.ToItemKey(this.selectedItem);
        PlayerReloadNode playerNode;
        if (this.GetNodesDB().TryQueryNode<PlayerReloadNode>(this.playerId, out playerNode))
        {
            bool isReloading = playerNode.Reload.IsReloading();
            this.PauseGate.SetReloadProgress(playerNode.Reload.GetReloadProgress());
            if (isReloading)
            {
                return false;
            }
        }
        if (this.blockedItems.Contains(key))
        {
            return false;
        }
        if (this.firedItems.Contains(key) && this.selectedItem.itemCategory != ItemCategory.Chaingun)
        {
            return false;
        }
        FasterReadOnlyListCast<INode, ShipNode> readOnlyNodesList = this.GetNodesDB().QueryNodes<ShipNode>();
        IHeatSource heatSource = this.engineNode.HeatSource;
        for (int i = 0; i < readOnlyNodesList.Count; i++)
        {
            ShipNode shipNode = readOnlyNodesList[i];
            // Only the first ship node holding the selected item is checked. A setting below 0.45
            // breaks out without a heat check, so firing is allowed.
            if (shipNode.Input.itemDescriptor.Equals(this.selectedItem))
            {
                if (shipNode.Health.GetSettingValue() < 0.45f)
                {
                    break;
                }
                float cost = shipNode.Inventory.GetValue();
                if (this.selectedItem.itemCategory == ItemCategory.Chaingun)
                {
                    // For a chaingun, the cost is a per-second rate scaled to this frame. For
                    // example, a cost of 20 at a 0.02 s frame needs 0.4 charge; other items need
                    // their full cost at once.
                    cost *= UnityEngine.Time.deltaTime;
                }
                if (heatSource.GetCharge() < cost)
                {
                    return false;
                }
                break;
            }
        }
        return true;
    }

    private IEngineNodeDB GetNodesDB()
    {
        return this.nodesDb;
    }

    public IEngineNodeDB nodesDB
    {
        set
        {
            this.nodesDb = value;
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CrosshairContext pauseGate;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private InventoryEvents itemSelector;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IEngineNodeDB nodesDb;

    /// <summary>
    /// Keys of fired items that await OnWeaponReady, and keys of blocked items that await
    /// OnItemUnblocked.
    /// </summary>
    private HashSet<int> firedItems = new HashSet<int>();

    private HashSet<int> blockedItems = new HashSet<int>();

    private IntObserver firedObserver;

    private ItemDescriptorObserver2 readyObserver;

    private ItemDescriptorObserver3 blockedObserver;

    private ItemDescriptorObserver unblockedObserver;

    private ItemDescriptor selectedItem;

    private int playerId;

    private EngineNode2 engineNode;

    /// <summary>
    /// Subscribes the four handlers through method groups; the observers are kept so
    /// OnFrameworkDestroyed can unsubscribe them.
    /// </summary>
    public ChaingunItemController(IntObserver firedObserver, ItemDescriptorObserver3 blockedObserver, ItemDescriptorObserver unblockedObserver, ItemDescriptorObserver2 readyObserver)
    {
        this.firedObserver = firedObserver;
        this.firedObserver.AddAction(OnWeaponFired);
        this.blockedObserver = blockedObserver;
        this.blockedObserver.AddAction(OnItemBlocked);
        this.unblockedObserver = unblockedObserver;
        this.unblockedObserver.AddAction(OnItemUnblocked);
        this.readyObserver = readyObserver;
        this.readyObserver.AddAction(OnWeaponReady);
    }
}
