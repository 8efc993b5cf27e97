/// <summary>
/// Node grouping a weapon's config, ammo holder and equip event for engines.
/// </summary>
internal sealed class WeaponNode : Svelto.ECS.NodeWithID {
    public WeaponConfig WeaponDescriptor;
    public IItemHolder AmmoSet;
    public ModuleEquipEvent PhysicsBody;
    public WeaponNode() {
    }
}
