using Simulation.Hardware.Weapons;

/// <summary>
/// The data that all weapons of one kind on one machine share: the item, its spin timings and its
/// spin state. ItemEntityBuilder makes one for each machine and item and hands it to the weapons'
/// entities and to their meta entity, so the spin engines read and change one state for them all.
/// </summary>
internal sealed class SharedWeaponData : IItemHolder, IWeaponSpinStateComponent, IWeaponSpinStatsComponent
{
    private readonly ItemDescriptor descriptor;

    private readonly SpinState spinState = new SpinState();

    public SharedWeaponData(ItemDescriptor itemDescriptor)
    {
        descriptor = itemDescriptor;
    }

    public ItemDescriptor itemDescriptor
    {
        get { return descriptor; }
    }

    public float spinUpTime { get; set; }

    public float spinDownTime { get; set; }

    public float spinInitialCooldown { get; set; }

    public SpinState GetSpinState()
    {
        return spinState;
    }
}
