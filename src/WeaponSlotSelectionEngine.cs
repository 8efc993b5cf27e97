using Services.Simulation;
using Simulation.Hardware.Weapons;
using Svelto.Command;
using Svelto.Context;
using Svelto.ES.Legacy;
using Svelto.IoC;

/// <summary>
/// The local player's weapon selection: the first item of the player's weapon order from the frame
/// after its machine loads (its items' entities, built at the load, are submitted at the end of
/// that frame), then the slot of each loadout key held (the axes SELECT_LOADOUT_SLOT_1 to _5 that
/// CharacterInputMapper fills). A selection is raised as the player's item on the inventory events
/// and sent to the server with WeaponSelectCommand, as the bots' first item is with
/// ApplyTargetCommand. A slot holding a module activates it instead, once a press: its category goes
/// to the item dispatch engine, which fires the first usable module of that category.
/// </summary>
internal sealed class WeaponSlotSelectionEngine : IEngine, IInitialize, IWaitForFrameworkDestruction
{
    WeaponOrderSimulation _order;
    int _selected, _held = -1;
    int _firstSelectionFrame;

    [Inject] internal PlayerEventHub LoadEvents { private get; set; }
    [Inject] internal TargetLockTracker Players { private get; set; }
    [Inject] internal CubeCatalog Items { private get; set; }
    [Inject] internal InventoryEvents ItemEvents { private get; set; }
    [Inject] internal ICommandFactory CommandFactory { private get; set; }
    [Inject] internal ItemCategoryObservable Activations { private get; set; }

    public System.Type[] AcceptedComponents()
    {
        return new System.Type[] { typeof(EntityComponentBase) };
    }

    public void Add(IComponent component)
    {
        ((EntityComponentBase)component).AddInputListener(OnInput);
    }

    public void Remove(IComponent component)
    {
        ((EntityComponentBase)component).RemoveInputListener(OnInput);
    }

    void IInitialize.OnDependenciesInjected()
    {
        LoadEvents.AddRefreshed(OnLoaded);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        LoadEvents.RemoveRefreshed(OnLoaded);
    }

    void OnLoaded(LoadRequest request)
    {
        if (Players.IsLocalTarget(TargetType.Player, request.Id))
        {
            _order = request.Descriptor.OrderSimulation;
            _selected = -1;
            _firstSelectionFrame = UnityEngine.Time.frameCount + 1;
        }
    }

    void OnInput(CharacterInputState input)
    {
        if (_firstSelectionFrame > 0 && UnityEngine.Time.frameCount >= _firstSelectionFrame)
        {
            _firstSelectionFrame = 0;
            Select(0);
        }
        int held = -1;
        for (int slot = 0; slot < WeaponOrderSimulation.MAX_WEAPON_CATEGORY_PER_MACHINE; slot++)
            if (input[CharacterInputAxis.SELECT_LOADOUT_SLOT_1 + slot] != 0f)
            {
                if (slot != _held)
                    Select(slot);
                held = slot;
            }
        _held = held;
    }

    void Select(int slot)
    {
        // An empty slot, or the one already selected, changes nothing.
        if (_order == null || slot == _selected || slot >= _order.Count() || _order.GetItemDescriptorKeyByIndex(slot) == 0)
            return;
        ItemDescriptor item = Items.GetItemDescriptor(_order.GetItemDescriptorKeyByIndex(slot));
        if (item is ModuleItemDescriptor)
        {
            ItemCategory category = item.itemCategory;
            Activations.Dispatch(ref category);
            return;
        }
        _selected = slot;
        ItemSlotData selection = new ItemSlotData();
        selection.SetItem(Players.GetLocalTargetId(), item);
        ItemEvents.RaiseItemAdded(selection.SlotIndex, selection.Item);
        CommandFactory.Build<WeaponSelectCommand>().Inject(selection).Execute();
    }
}
