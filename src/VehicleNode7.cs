/*
 * Node holding nine component references for one entity with an ID, as plain public fields.
 */
using Svelto.ECS;

sealed class VehicleNode7 : NodeWithID
{
    public WeaponConfig Position;
    public IItemHolder Health;
    public ModuleEquipEvent Radar;
    public AmmoData Owner;
    public HealthData2 Weapon;
    public IFloatSetting Hull;
    public IItemEvents Pilot;
    public InventoryComponent2 Inventory;
    public IItemBlockedState Loadout;
}
