/// <summary>
/// ECS node pairing an entity ID with its spin config and spin stats components.
/// </summary>
internal sealed class WeaponSpinNode3 : global::Svelto.ECS.NodeWithID
{
    public IItemHolder SpinConfig;
    public global::Simulation.Hardware.Weapons.IWeaponSpinStatsComponent SpinStats;
}
