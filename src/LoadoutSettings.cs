/*
 * Plain data holder for a loadout's cost, label, capacity, slots, layout, allowed categories and
 * controls.
 */
using Svelto.DataStructures;

internal sealed class LoadoutSettings
{
    public uint Cost;
    public string Label;
    public uint Capacity;
    public uint Slots;
    public MachineWeaponOrder Layout;
    public FasterList<ItemCategory> AllowedCategories;
    public ControlSettings Controls = default(ControlSettings);
}
