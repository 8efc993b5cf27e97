/*
 * Extends VehicleNode3 with a stats block and a weapon buff stats reference.
 */
using Simulation;
using Simulation.Hardware.Weapons;


internal sealed class ModuleLink : VehicleNode3
{
    public IStatsBlock Descriptor;

    public WeaponBuffStats Source;
}
