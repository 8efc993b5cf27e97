/*
 * Controls CameraData activation for item views owned by non-local players. Views are grouped per
 * owner ID in viewsByOwner; when an owner's weapon order loads, the first key resolving to a
 * DefaultItemDescriptor goes into defaultWeaponByOwner, and views added afterwards are activated
 * only if their item key matches it. When InventoryEvents raises its item-removed event for an
 * owner, each of that owner's views is activated only if its descriptor equals the event's. An
 * owner's entries in both maps are dropped together once its last view is removed.
 */
using Simulation;
using System;
using System.Collections.Generic;

internal sealed class WeaponOrderEngine : Svelto.ECS.Internal.INodesEngine, Svelto.IoC.IInitialize, Svelto.Context.IWaitForFrameworkDestruction, Svelto.ECS.Internal.INodeEngine, Svelto.ECS.IEngine
{
    [Svelto.IoC.Inject]
    internal InventoryEvents SelectionEvents
    {
        private get
        {
            return this.selectionEvents;
        }
        set
        {
            this.selectionEvents = value;
        }
    }

    [Svelto.IoC.Inject]
    internal PlayerEventHub SimulationEvents
    {
        private get
        {
            return this.simulationEvents;
        }
        set
        {
            this.simulationEvents = value;
        }
    }

    [Svelto.IoC.Inject]
    internal CubeCatalog ItemDescriptorLookup
    {
        private get
        {
            return this.itemDescriptorLookup;
        }
        set
        {
            this.itemDescriptorLookup = value;
        }
    }

    public System.Type[] AcceptedNodes()
    {
        return new System.Type[]
        {
            typeof(ViewNode)
        };
    }

    public void Add(Svelto.ECS.INode node)
    {
        ViewNode view = node as ViewNode;
        int num = view.Layout.GetOwnerId();
        // Local views are never tracked, so neither OnSelectionChanged nor Remove touches them.
        if (!view.Layout.IsLocal())
        {
            HashSet<ViewNode> hashSet;
            if (!this.viewsByOwner.TryGetValue(num, out hashSet))
            {
                HashSet<ViewNode> hashSet2 = new HashSet<ViewNode>();
                this.viewsByOwner[num] = hashSet2;
                hashSet = hashSet2;
            }
            hashSet.Add(view);
            // Views added before the owner's order loads keep their current camera state, because
            // OnWeaponOrderLoaded does not revisit existing views.
            int defaultKey;
            if (this.defaultWeaponByOwner.TryGetValue(num, out defaultKey))
            {
                // Compares integer item keys here, whereas OnSelectionChanged compares descriptors
                // with Equals.
                int key = ItemKeys.ToItemKey(view.ItemHolder.itemDescriptor);
                view.CameraData.SetActive(key == defaultKey);
            }
        }
    }

    public void Remove(Svelto.ECS.INode node)
    {
        ViewNode view = node as ViewNode;
        int num = view.Layout.GetOwnerId();
        HashSet<ViewNode> hashSet;
        if (!view.Layout.IsLocal() && this.viewsByOwner.TryGetValue(num, out hashSet))
        {
            hashSet.Remove(view);
            // The stored default goes with the last view, so an owner whose views all leave needs
            // another order load before new views get a default again.
            if (hashSet.Count == 0)
            {
                this.viewsByOwner.Remove(num);
                this.defaultWeaponByOwner.Remove(num);
            }
        }
    }

    void Svelto.IoC.IInitialize.OnDependenciesInjected()
    {
        this.SelectionEvents.SubscribeItemRemoved(new Action<int, ItemDescriptor>(this.OnSelectionChanged));
        this.SimulationEvents.AddRefreshed(new Action<LoadRequest>(this.OnWeaponOrderLoaded));
    }

    /// <summary>
    /// Scans from index 0, skips keys of 0 or less and keeps the first whose descriptor is a
    /// DefaultItemDescriptor: for keys 0, 12, 5 with 12 a default, 12 is stored for request.Id and
    /// 5 is never looked up. If none matches, any earlier value stays.
    /// </summary>
    private void OnWeaponOrderLoaded(LoadRequest request)
    {
        Services.Simulation.WeaponOrderSimulation weaponOrder = request.Descriptor.OrderSimulation;
        for (int i = 0; i < weaponOrder.Count(); i++)
        {
            int itemDescriptorKeyByIndex = weaponOrder.GetItemDescriptorKeyByIndex(i);
            if (itemDescriptorKeyByIndex > 0)
            {
                ItemDescriptor itemDescriptor = this.ItemDescriptorLookup.GetItemDescriptor(itemDescriptorKeyByIndex);
                if (itemDescriptor is DefaultItemDescriptor)
                {
                    this.defaultWeaponByOwner[request.Id] = itemDescriptorKeyByIndex;
                    break;
                }
            }
        }
    }

    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        this.SelectionEvents.UnsubscribeItemRemoved(new Action<int, ItemDescriptor>(this.OnSelectionChanged));
        this.SimulationEvents.RemoveRefreshed(new Action<LoadRequest>(this.OnWeaponOrderLoaded));
    }

    /// <summary>
    /// Owners without tracked views are ignored; for a tracked owner exactly the views whose
    /// descriptor equals the event's are switched on and all others off.
    /// </summary>
    private void OnSelectionChanged(int ownerId, ItemDescriptor itemDescriptor)
    {
        HashSet<ViewNode> hashSet;
        if (this.viewsByOwner.TryGetValue(ownerId, out hashSet))
        {
            HashSet<ViewNode>.Enumerator enumerator = hashSet.GetEnumerator();
            while (enumerator.MoveNext())
            {
                ViewNode view = enumerator.Current;
                view.CameraData.SetActive(view.ItemHolder.itemDescriptor.Equals(itemDescriptor));
            }
        }
    }

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private InventoryEvents selectionEvents;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private PlayerEventHub simulationEvents;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CubeCatalog itemDescriptorLookup;

    /// <summary>
    /// Both maps start with room for 30 owners and share the same owner-ID keys.
    /// </summary>
    private Dictionary<int, HashSet<ViewNode>> viewsByOwner = new Dictionary<int, HashSet<ViewNode>>(30);

    private Dictionary<int, int> defaultWeaponByOwner = new Dictionary<int, int>(30);
}
