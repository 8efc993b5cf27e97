/*
 * Fires a player-targeted weapon shot from an injected payload. Execute applies the shot modifiers
 * and checks the destroyed totals. It then fires through the shooter and dispatches a grid
 * position built from the slot, the owner and the item key. Each command creates one item
 * descriptor, and every execution overwrites its size from the payload.
 */
using Simulation.Hardware.Weapons;
using Svelto.Command.Dispatcher;
using         Svelto.ECS;
using Svelto.IoC;

sealed class NanoBeamFireCommand : IDispatchableCommandWithDependency
{
    private readonly ItemDescriptor item;

    public NanoBeamFireCommand()
    {
        item = new DefaultItemDescriptor(ItemCategory.NanoBeam, ItemSize.Huge);
    }

    [Inject]
    internal EntityGroupWriter Inventory { private get; set; }
    [Inject]
    public ModifierScheduler WeaponState { private get; set; }
    [Inject]
    public WeaponShooter SlotService { private get; set; }
    [Inject]
    public ChatObservable ItemDispatch { private get; set; }

    private WeaponShotData desc;

    public IDispatchableCommand Inject(object o)
    {
        desc = o as WeaponShotData;
        return this;
    }

    public void Execute()
    {
        // A payload with no entries does nothing. A payload that failed the cast is null and
        // throws here.
        if (desc.Entries.Count > 0)
        {
            WeaponState.ApplyShotModifiers(desc, TargetType.Player);

            // The size is written before both Fire and ToItemKey read the descriptor.
            item.itemSize = desc.Size;
            bool total = Inventory.DoCheckTotalAmountDestroyed(desc.Entries, desc.Slot, desc.Cooldown, TargetType.Player);

            // Only the first entry is passed to Fire, together with the destroyed-total result.
            SlotService.Fire(TargetType.Player, desc.Entries[0], total, item, desc.Slot, desc.Origin, desc.Direction, 0);

            GridPosition position = new GridPosition(desc.Slot, desc.Owner, ItemKeys.ToItemKey(item));
            ItemDispatch.Dispatch(ref position);
        }
    }
}
