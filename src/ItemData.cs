/// <summary>
/// What a robot save sends: the machine and the order of its weapons.
/// </summary>
internal sealed class ItemData
{
    public readonly MachineModel machine;
    public readonly MachineWeaponOrder weaponOrder;

    public ItemData(MachineModel machine, MachineWeaponOrder weaponOrder)
    {
        this.machine = machine;
        this.weaponOrder = weaponOrder;
    }
}
