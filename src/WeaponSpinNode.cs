/*
 * Entity node that groups a weapon's spin stats and spin events with its config, emitter, ammo,
 * health and item holder components.
 */
using Simulation.Hardware.Weapons;
using Svelto.ECS;

internal sealed class WeaponSpinNode : NodeWithID

{

    public IWeaponSpinStatsComponent SpinStats;

    public IWeaponSpinEventComponent SpinEvents;

    public WeaponConfig aim;

    public Emitter cooldown;

    public IFloatSetting ammo;

    public AmmoData owner;

    public HealthData2 target;

    public IItemHolder team;
}
